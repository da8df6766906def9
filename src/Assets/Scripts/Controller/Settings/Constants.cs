using UnityEngine;

/// <summary>
/// A const is compiled into every caller, so changing it means rebuilding those callers.
/// </summary>
public class Constants
{
    // game cells offset
    public const float CellsOffset = 2;
}
