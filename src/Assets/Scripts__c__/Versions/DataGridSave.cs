using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable grid snapshot. cellsColors holds a list of colours per line, and lineCount and
/// columnCount give the grid size.
/// </summary>
[System.Serializable()]
public class DataGridSave
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    /// <summary>
    /// Кол-во линий
    /// </summary>
    [SerializeField] public int lineCount;
    /// <summary>
    /// Кол-во столбцов
    /// </summary>
    [SerializeField] public int columnCount;
    /// <summary>
    /// Имя пакета
    /// </summary>
    [SerializeField] public string packName = "";
    /// <summary>
    /// Имя уровня
    /// </summary>
    [SerializeField] public string levelName = "";
    /// <summary>
    /// Цвет ячеек
    /// </summary>
    [SerializeField] public List<List<Color>> cellsColors = new List<List<Color>>();

    #endregion
}
