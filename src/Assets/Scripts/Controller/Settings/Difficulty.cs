/// <summary>
/// The difficulty values None, Casual and Advenced, valued 0, 1 and 2.
/// </summary>
public enum Difficulty
{
    None,
    Casual,
    Advenced
}
