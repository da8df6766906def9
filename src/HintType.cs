/// <summary>
/// Two hint kinds, Type_1 and Type_2, valued 0 and 1.
/// </summary>
public enum HintType
{
    Type_1,
    Type_2
}
