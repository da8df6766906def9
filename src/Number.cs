/*
 * Holds one row label: its text, base color, strike image and the cells that belong to it.
 * EnableNumber shows lightened text with the strike hidden, and DisableNumber shows faded text
 * with the strike visible. Done reports whether every listed cell is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class Number : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textValue;
    [SerializeField]
    private string myValue;
    [SerializeField]
    private Color myColor;
    [SerializeField]
    private Image strikeImage;
    [SerializeField]
    private List<Cell> cells;
    [SerializeField]
    private bool isEnable;

    // Свойства
    public TextMeshProUGUI TextValue
    {
        get
        {
            return textValue;
        }
        set
        {
            textValue = value;
        }
    }
    /// <summary>
    /// Значение в строке
    /// </summary>
    public string MyValue
    {
        get
        {
            return myValue;
        }
        set
        {
            myValue = value;
        }
    }
    /// <summary>
    /// Цвет в строке
    /// </summary>
    public Color MyColor
    {
        get
        {
            return myColor;
        }
        set
        {
            myColor = value;
            // Setting MyColor also tints the strike image 0.25 lighter per channel at full alpha,
            // so StrikeImage must already be assigned when MyColor is set.
            StrikeImage.color = new Color(myColor.r + 0.25f, myColor.g + 0.25f, myColor.b + 0.25f, 1f);
        }
    }
    public Image StrikeImage
    {
        get
        {
            return strikeImage;
        }
        set
        {
            strikeImage = value;
        }
    }
    /// <summary>
    /// Список не закрашенных ячеек данной строки
    /// </summary>
    public List<Cell> Cells
    {
        get
        {
            return cells;
        }
        set
        {
            cells = value;
        }
    }
    /// <summary>
    /// Переменная Включена ли данная строка
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return isEnable;
        }
        set
        {
            isEnable = value;
        }
    }

    // Конструктор
    public Number(string value, Color color)
    {
        MyValue = value;
        MyColor = color;
    }
    public Number(string value, Color color, List<Cell> cells)
    {
        MyValue = value;
        MyColor = color;
        Cells = cells;
    }

    // Методы
    /// <summary>
    /// Включение строки
    /// </summary>
    public void EnableNumber()
    {
        // Example: a base color of (0.5, 0.2, 0.1) shows as (0.9, 0.6, 0.5), with the
        // constructor's default alpha of 1.
        this.TextValue.color = new Color(MyColor.r + 0.4f, MyColor.g + 0.4f, MyColor.b + 0.4f);
        this.IsEnable = true;
        StrikeImage.gameObject.SetActive(false);
    }
    /// <summary>
    /// Отключение строки
    /// </summary>
    public void DisableNumber()
    {
        // Faded state is 0.25 lighter at alpha 0.55. Invoke finds DisableAnimation by name one
        // second later to stop the strike's Animator, so renaming that method breaks the call.
        this.TextValue.color = new Color(MyColor.r + 0.25f, MyColor.g + 0.25f, MyColor.b + 0.25f, 0.55f);
        this.IsEnable = false;
        StrikeImage.gameObject.SetActive(true);
        Invoke("DisableAnimation", 1f);
    }
    /// <summary>
    /// Сброс строки к первоначальнгому варианту
    /// </summary>
    public void ResetNumber()
    {
        // Only text and color are restored; IsEnable and the strike image stay as they were.
        this.TextValue.text = this.MyValue;
        this.TextValue.color = MyColor;
    }
    public bool Done()
    {
        // Returns true only when the count of done cells equals the list size, so an empty list
        // counts as done (0 == 0).
        var doneCount = 0;
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].IsDone)
            {
                doneCount++;
            }
        }
        if (doneCount == Cells.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void DisableAnimation()
    {
        StrikeImage.gameObject.GetComponent<Animator>().enabled = false;
    }
}
