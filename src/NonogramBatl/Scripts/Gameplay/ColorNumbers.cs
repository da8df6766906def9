/*
 * Holds the clue numbers of one color, grouped by line. Each inner list is the clue sequence for
 * one row (left clues) or one column (top clues). CheckNumbersLeft and CheckNumbersUp recompute
 * which numbers stay enabled according to the Options difficulty. When this is the current color
 * and all of a line's numbers are disabled, they block that line's cells of other colors on the
 * shared GameplayController board. EnableNumbers and DisableNumbers show or hide every number
 * object; ColorButton calls them when a color is selected.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ColorNumbers : MonoBehaviour
{
    /// <summary>
    /// The outer index is a row or column of the board, and the inner index is a clue's position
    /// within that line.
    /// </summary>
    [HideInInspector] List<List<Number>> numbers = new List<List<Number>>();
    [SerializeField] private Color myColor = Color.white;

    [SerializeField] private bool isDone = false;

    public Color MyColor { get => myColor; set => myColor = value; }
    public List<List<Number>> Numbers { get => numbers; set => numbers = value; }
    public bool IsDone { get => isDone; set => isDone = value; }

    public ColorNumbers(Color color, List<List<Number>> numbers)
    {
        MyColor = color;
        Numbers = numbers;
    }

    /// <summary>
    /// Treats Numbers as rows, since the outer index i is used as Cells[i][...]. Each row first
    /// re-enables all its numbers, so the state is rebuilt from Done() on every call instead of
    /// carrying over.
    /// </summary>
    public void CheckNumbersLeft()
    {
        for (int i = 0; i < Numbers.Count; i++)
        {
            for (int j = 0; j < Numbers[i].Count; j++)
            {
                Numbers[i][j].EnableNumber();
            }

            #region Difficulty Mode
            // Casual disables each finished number on its own, so partial progress is visible.
            if (Options.Instance.DifficultyMode == Difficulty.Casual)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].Done() == true)
                    {
                        Numbers[i][j].DisableNumber();
                    }
                    else
                    {
                        Numbers[i][j].EnableNumber();
                    }
                }
            }
            else if (Options.Instance.DifficultyMode == Difficulty.Advenced)
            {
                // Advenced disables the numbers only when every number in the row is done. With
                // clues 2 and 3 where only the 2 is done, doneCount is 1 of 2 and both stay
                // enabled. An empty row gives 0 == 0, but the loop then disables nothing.
                int doneCount = 0;

                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].Done() == true)
                    {
                        doneCount += 1;
                    }
                }

                if (doneCount == Numbers[i].Count)
                {
                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        Numbers[i][j].DisableNumber();
                    }
                }
            }
            #endregion

            if (myColor == GameplayController.Instance.CurrentColor)
            {
                int disabledCount = 0;

                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].IsEnable == false)
                    {
                        disabledCount += 1;
                    }
                }

                // The Count > 0 check keeps a row without clues of this color from being blocked,
                // because 0 disabled would otherwise equal 0 numbers. When all clues are disabled,
                // only cells not of the current color are blocked, so cells of this color are left
                // alone.
                if (disabledCount == Numbers[i].Count && Numbers[i].Count > 0)
                {
                    for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
                    {
                        if (GameplayController.Instance.Cells[i][j].MyColor != GameplayController.Instance.CurrentColor)
                        {
                            GameplayController.Instance.Cells[i][j].EnableBlockCell();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same steps as CheckNumbersLeft, but the outer index is a column. Cells are therefore read as
    /// Cells[j][i], over LinesCount.
    /// </summary>
    public void CheckNumbersUp()
    {
        for (int i = 0; i < Numbers.Count; i++)
        {
            for (int j = 0; j < Numbers[i].Count; j++)
            {
                Numbers[i][j].EnableNumber();
            }

            #region Difficulty Mode
            if (Options.Instance.DifficultyMode == Difficulty.Casual)
            {
                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].Done() == true)
                    {
                        Numbers[i][j].DisableNumber();
                    }
                    else
                    {
                        Numbers[i][j].EnableNumber();
                    }
                }
            }
            else if (Options.Instance.DifficultyMode == Difficulty.Advenced)
            {
                int doneCount = 0;

                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].Done() == true)
                    {
                        doneCount += 1;
                    }
                }

                if (doneCount == Numbers[i].Count)
                {
                    for (int j = 0; j < Numbers[i].Count; j++)
                    {
                        Numbers[i][j].DisableNumber();
                    }
                }
            }
            #endregion

            if (myColor == GameplayController.Instance.CurrentColor)
            {
                int disabledCount = 0;

                for (int j = 0; j < Numbers[i].Count; j++)
                {
                    if (Numbers[i][j].IsEnable == false)
                    {
                        disabledCount += 1;
                    }
                }

                if (disabledCount == Numbers[i].Count && Numbers[i].Count > 0)
                {
                    for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
                    {
                        if (GameplayController.Instance.Cells[j][i].MyColor != GameplayController.Instance.CurrentColor)
                        {
                            GameplayController.Instance.Cells[j][i].EnableBlockCell();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A null object is logged and skipped, and the loop carries on with the remaining numbers.
    /// </summary>
    public void EnableNumbers()
    {
        for (int i = 0; i < Numbers.Count; i++)
        {
            for (int j = 0; j < Numbers[i].Count; j++)
            {
                if (Numbers[i][j].gameObject != null)
                {
                    Numbers[i][j].gameObject.SetActive(true);
                }
                else
                {
                    Debug.Log("Missing game object");
                }
            }
        }
    }

    public void DisableNumbers()
    {
        for (int i = 0; i < Numbers.Count; i++)
        {
            for (int j = 0; j < Numbers[i].Count; j++)
            {
                if (Numbers[i][j].gameObject != null)
                {
                    Numbers[i][j].gameObject.SetActive(false);
                }
                else
                {
                    Debug.Log("Missing game object");
                }
            }
        }
    }
}
