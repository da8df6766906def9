/// <summary>
/// The drawing modes None, Paint and Cross, valued 0, 1 and 2.
/// </summary>
public enum DrawingType
{
    None,
    Paint,
    Cross
}
