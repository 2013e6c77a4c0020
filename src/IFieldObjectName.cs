/// <summary>
/// A field object's type name, as level data and goals name it.
/// </summary>
public interface IFieldObjectName
{
    string ObjectName { get; }
}
