/// <summary>
/// Pages the code shows by id; the name is the page's name.
/// </summary>
public enum PagesEnum
{
    LevelList
}
