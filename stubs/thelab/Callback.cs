// Stand-in for the callback type of the thelab.core library.
namespace thelab.core
{
    public delegate void Callback<T>(T arg);
}
