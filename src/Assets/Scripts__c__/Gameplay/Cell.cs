/*
 * Handles one cell of the puzzle grid and turns mouse input into painting or crossing-out through
 * the shared GameplayController singleton. The mouse handlers only record the drawing type and
 * start index and queue the cell with AddToPaintStack. The public state methods compare the cell's
 * target colour MyColor with the controller's CurrentColor and NormalColor, switch the visible
 * child objects, and report back through AddMistake, IncreaseCellsDone and CheckGrid. WasBlocked
 * records, per palette colour, whether the cell was locked while that colour was active, so
 * CheckColorBlock can lock it again when that colour is reselected. Initialize must run before any
 * method that writes into WasBlocked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Cell : MonoBehaviour
{
    // ============================= ### Fields and Properties ### =============================    

    #region Inspector

    [SerializeField] private Collider2D collider; // коллайдер

    [SerializeField] private GameObject colorObject; // цветной квадрат
    [SerializeField] private SpriteRenderer colorImage; // изображение цвета
    [SerializeField] private GameObject mistakeObject; // крестик ошибки
    [SerializeField] private GameObject selectShadow; // тень выбранного
    [SerializeField] private GameObject mouseEnterShadow; // тень под мышкой
    [SerializeField] private GameObject blockObject; // крестик блока    

    [SerializeField] private TextMeshPro myNumber; // текст с моим номером

    [SerializeField] private Vector2 index; // координаты ячейки
    [SerializeField] private Color myColor = new Color(255, 255, 255); // реальный цвет ячейки
    [SerializeField] private bool isPainted; // закрашена ли ячейка
    [HideInInspector] private bool isDrawing; // рисуем ли на ней
    [HideInInspector] private bool isBlock; // заблокирована ли она

    public Collider2D Collider
    {
        get { return collider; }
        set { collider = value; }
    }

    public GameObject ColorObject
    {
        get { return colorObject; }
        set { colorObject = value; }
    }

    public SpriteRenderer ColorImage
    {
        get { return colorImage; }
        set { colorImage = value; }
    }

    public GameObject MistakeObject
    {
        get { return mistakeObject; }
        set { mistakeObject = value; }
    }

    public GameObject SelectShadow
    {
        get { return selectShadow; }
        set { selectShadow = value; }
    }

    public GameObject MouseEnterShadow
    {
        get { return mouseEnterShadow; }
        set { mouseEnterShadow = value; }
    }

    public GameObject BlockObject
    {
        get { return blockObject; }
        set { blockObject = value; }
    }

    public TextMeshPro MyNumber
    {
        get { return myNumber; }
        set { myNumber = value; }
    }
    
    public Vector2 Index
    {
        get { return index; }
        set { index = value; }
    }

    public bool IsPainted
    {
        get { return isPainted; }
        set { isPainted = value; }
    }

    public Color MyColor
    {
        get { return myColor; }
        set { myColor = value; }
    }

    public bool IsDrawing
    {
        get { return isDrawing; }
        set { isDrawing = value; }
    }

    /// <summary>
    /// IsDone is recomputed on every read by comparing the colour currently shown on ColorImage
    /// with MyColor; nothing stores it, so changing ColorImage.color changes IsDone at once.
    /// </summary>
    [HideInInspector] private bool isDone
    {
        get { return ColorImage.color == MyColor; }
    }

    public bool IsDone
    {
        get { return isDone; }
    }

    public bool IsBlock
    {
        get { return isBlock; }
        set { isBlock = value; }
    }

    public Dictionary<Color, bool> WasBlocked
    {
        get { return wasBlocked; }
        set { wasBlocked = value; }
    }

    /// <summary>
    /// Dictionary keys use Color's Equals and hash code, which compare components exactly, so
    /// lookups only find the exact colour values that were passed to Initialize.
    /// </summary>
    [HideInInspector] private Dictionary<Color, bool> wasBlocked = new Dictionary<Color, bool>();

    [HideInInspector] private bool isReady; // сторонний флаг для того, чтобы показать, что с ячейкой выполнены все операции

    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }

    #endregion
    // ============================= ### Other Methods ### =============================

    public void Initialize(List<Color> colors)
    {
        // Dictionary.Add throws ArgumentException on a key already present, so a repeated colour
        // in the list or a second Initialize call with the same colours fails.
        for (int i = 0; i < colors.Count; i++)
        {
            WasBlocked.Add(colors[i], false);
        }
    }

    /// <summary>
    /// Нажатие ЛКМ по ячейке
    /// </summary>
    private void OnMouseDown()
    {       
    }

    /// <summary>
    /// Нажатие ЛКМ или ПКМ по ячейке
    /// </summary>
    private void OnMouseOver()
    {
        // The early returns run in order: an open window, a locked cell, no button pressed this
        // frame, and then a running drawing coroutine. Any one of them stops the click from being
        // queued.
        if (Game.AnyWindowActive)
            return;
        if (IsBlock)
            return;
        // GetMouseButtonDown is true only in the frame the button went down, so holding a button
        // over the cell does not queue it again here; dragging across cells is handled by
        // OnMouseEnter.
        if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1)) // не нажаты ли
        {
            return;
        }
        if (GameplayController.Instance.DrawingCoroutineActive)
        {
            return;
        }                 

        if (GameplayController.Instance.CrossMode == false)
        {          
            // Outside cross mode, a right-button press is ignored while CurrentDrawingType is
            // Paint, and a held left button is ignored while it is Cross. Otherwise the left
            // button starts a Paint stroke and the right button starts a Cross stroke from this
            // cell.
            if (GameplayController.Instance.CurrentDrawingType == DrawingType.Paint) // рисуем
            {
                if (Input.GetMouseButtonDown(1)) // запрещаем нажимать на 2-ю кнопку
                    return;
            }
            else if (GameplayController.Instance.CurrentDrawingType == DrawingType.Cross) // зачеркиваем
            {
                if (Input.GetMouseButton(0)) // запрещаем нажимать на 1-ю кнопку
                    return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                GameplayController.Instance.CurrentDrawingType = DrawingType.Paint;
                GameplayController.Instance.CurrentIndex = Index;
                GameplayController.Instance.AddToPaintStack(this);
            }
            else if (Input.GetMouseButtonDown(1))
            {
                GameplayController.Instance.CurrentDrawingType = DrawingType.Cross;
                GameplayController.Instance.CurrentIndex = Index;
                GameplayController.Instance.AddToPaintStack(this);
            }
        }
        else
        {
            // In cross mode only the left button queues a cell, always as Cross; a press while the
            // right button is held during a Cross stroke is dropped.
            if (GameplayController.Instance.CurrentDrawingType == DrawingType.Cross) // зачеркиваем
            {
                if (Input.GetMouseButton(1)) // запрещаем нажимать на 2-ю кнопку
                    return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                GameplayController.Instance.CurrentDrawingType = DrawingType.Cross;
                GameplayController.Instance.CurrentIndex = Index;
                GameplayController.Instance.AddToPaintStack(this);
            }
        }
    }

    /// <summary>
    /// Отпускание кнопки мыши
    /// </summary>
    private void OnMouseUp()
    {
    }

    /// <summary>
    /// Вход в область ячейки
    /// </summary>
    private void OnMouseEnter()
    {
        if (Game.AnyWindowActive)
            return;

        EnableMouseEnterShadow();

        if (GameplayController.Instance.UseHint)
        {
            GameplayController.Instance.SelectActiveHintsCells(this);
        }

        // Highlighting the cell's lines runs on every enter, whether or not a stroke is in
        // progress.
        GameplayController.Instance.SelectLines((int)Index.x, (int)Index.y);

        // During a stroke with no coroutine running, an entered cell is queued only if its x or y
        // equals that of CurrentIndex, so a drag follows a straight line. For example, from a
        // start of (2,5), the cells (2,7) and (4,5) are queued but (3,6) is not.
        if (GameplayController.Instance.Drawing)
        {
            if (GameplayController.Instance.DrawingCoroutineActive == false)
            {
                if (Index.x == GameplayController.Instance.CurrentIndex.x || Index.y == GameplayController.Instance.CurrentIndex.y)
                {
                    GameplayController.Instance.AddToPaintStack(this);
                }
            }
        }
    }

    /// <summary>
    /// Выход из области ячейки
    /// </summary>
    private void OnMouseExit()
    {
        if (Game.AnyWindowActive)
            return;

        DisableMouseEnterShadow();

        if (GameplayController.Instance.UseHint)
        {
            GameplayController.Instance.DeselectActiveHintsCells(this);
        }

        GameplayController.Instance.DeselectLines();
    }

    /// <summary>
    /// Устанавливает текст ячейки
    /// </summary>
    /// <param name="value"></param>
    public void SetNumber(int value, Color color)
    {
        MyNumber.gameObject.SetActive(true);
        MyNumber.text = value.ToString();
        MyNumber.color = color;
    }

    /// <summary>
    /// Обрабатывает логику закрашивания ячейки
    /// </summary>
    public void PaintCell()
    {
        // Locked cells and cells already showing a coloured target only lose their number. The
        // number is cleared on every path before any other effect.
        if (IsBlock)
        {
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";
            return;
        }
        if (IsDone && MyColor != GameplayController.Instance.NormalColor)
        {
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";            
            return;
        }

        MyNumber.gameObject.SetActive(false);
        MyNumber.text = "";

        // Wrong colour: outside the tutorial this counts a mistake, shows the mistake mark and
        // locks the cell, recording the lock under the current colour only. During the tutorial a
        // wrong paint does nothing more.
        if (MyColor != GameplayController.Instance.CurrentColor)
        {
            if (TutorialController.Instance.TutorialIsActive())
                return;
            GameplayController.Instance.AddMistake();
            MistakeObject.SetActive(true);
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";
            IsPainted = false;
            IsBlock = true;
            WasBlocked[GameplayController.Instance.CurrentColor] = true;
            return;
        }

        // The first painted cell of a stroke becomes its anchor: it sets CurrentIndex and turns
        // Drawing on, so later cells are coloured only in its row or column.
        if (GameplayController.Instance.Drawing == false)
        {
            GameplayController.Instance.CurrentIndex = Index;
            GameplayController.Instance.Drawing = true;
        }          

        // A queued cell off that line keeps its state, but CheckGrid below still runs for it.
        if (Index.x == GameplayController.Instance.CurrentIndex.x || Index.y == GameplayController.Instance.CurrentIndex.y)
        {
            BlockObject.SetActive(false);
            ColorImage.gameObject.SetActive(true);
            ColorImage.color = GameplayController.Instance.CurrentColor;

            IsReady = true;

            IsPainted = true;

            GameplayController.Instance.IncreaseCellsDone(this);
        }

        GameplayController.Instance.CheckGrid();
    }

    /// <summary>
    /// Обрабатывает логику зачеркивания ячейки
    /// </summary>
    public void CrossoutCell()
    {
        if (IsBlock)
        {
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";
            return;
        }
        if (IsDone && MyColor != GameplayController.Instance.NormalColor)
        {
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";            
            return;
        }

        MyNumber.gameObject.SetActive(false);
        MyNumber.text = "";

        // Crossing a cell whose target is the current colour counts a mistake outside the tutorial
        // and then shows it painted in that colour instead, without calling IncreaseCellsDone.
        if (MyColor == GameplayController.Instance.CurrentColor)
        {
            if (TutorialController.Instance.TutorialIsActive())
                return;
            GameplayController.Instance.AddMistake();
            BlockObject.SetActive(false);
            ColorObject.SetActive(true);
            ColorImage.color = GameplayController.Instance.CurrentColor;

            IsReady = true;

            IsPainted = true;
            GameplayController.Instance.CheckGrid();
            return;
        }

        // Correct cross: shows the block mark, hides the colour and locks the cell, recording the
        // lock under the current colour before counting the cell as done.
        BlockObject.SetActive(true);
        ColorObject.SetActive(false);
        ColorImage.color = GameplayController.Instance.NormalColor;

        IsPainted = false;
        IsBlock = true;
        WasBlocked[GameplayController.Instance.CurrentColor] = true;

        GameplayController.Instance.IncreaseCellsDone(this);
        GameplayController.Instance.CheckGrid();
    }

    /// <summary>
    /// Очищает ячейку (наведение)
    /// </summary>
    public void CleanCell(bool enableMistake)
    {
        // When enableMistake is true an existing mistake mark stays visible; when false it is
        // hidden. A finished coloured cell keeps its colour image, while every other cell has it
        // hidden below.
        if (IsDone && MyColor != GameplayController.Instance.NormalColor)
        {
            MyNumber.gameObject.SetActive(false);
            MyNumber.text = "";

            if (!enableMistake)
                MistakeObject.SetActive(false);
            
            IsDrawing = false;
            return;
        }

        MyNumber.gameObject.SetActive(false);
        MyNumber.text = "";

        if (!enableMistake)
            MistakeObject.SetActive(false); 
        
        IsDrawing = false;
        ColorImage.gameObject.SetActive(false);
        // The block mark is hidden only when the target is the current colour, so crossed cells
        // with other targets keep their mark.
        if (MyColor == GameplayController.Instance.CurrentColor)
        {
            BlockObject.SetActive(false);
        }
    }

    /// <summary>
    /// Включает тень при выборе ячейки
    /// </summary>
    public void EnableSelectShadow()
    {
        SelectShadow.SetActive(true);
    }

    /// <summary>
    /// Выключает тень при выборе ячейки
    /// </summary>
    public void DisableSelectShadow()
    {
        SelectShadow.SetActive(false);
    }

    /// <summary>
    /// Устанавливает тень под мышкой
    /// </summary>
    public void EnableMouseEnterShadow()
    {
        MouseEnterShadow.SetActive(true);
    }

    /// <summary>
    /// Выключает тень под мышкой
    /// </summary>
    public void DisableMouseEnterShadow()
    {
        MouseEnterShadow.SetActive(false);
    }

    /// <summary>
    /// Блокирует ячейку
    /// </summary>
    public void EnableBlockCell()
    {
        // A cell already finished in a coloured target is never locked. Other cells lose their
        // number, show the block mark and are then ignored by OnMouseOver.
        if (IsDone && MyColor != GameplayController.Instance.NormalColor)
        {
            return;
        }
        MyNumber.gameObject.SetActive(false);
        MyNumber.text = "";
        BlockObject.SetActive(true);

        IsPainted = false;
        IsBlock = true;
    }

    /// <summary>
    /// Разблокирует ячейку
    /// </summary>
    public void DisableBlockCell()
    {
        // A ready cell whose target differs from the current colour stays locked. Otherwise both
        // marks are hidden and clicks are accepted again.
        if (IsReady && MyColor != GameplayController.Instance.CurrentColor)
        {
            return;
        }
        MyNumber.gameObject.SetActive(false);
        MyNumber.text = "";
        MistakeObject.SetActive(false);
        BlockObject.SetActive(false);

        IsPainted = false;
        IsBlock = false;
    }

    /// <summary>
    /// Если ячейка была заблокирована (из-за неверного выбора цвета), то блокирует на текущем палитре выбора цвета
    /// </summary>
    public void CheckColorBlock()
    {
        // The indexer throws KeyNotFoundException for a colour that was not passed to Initialize;
        // the empty catch turns that into "not blocked" and leaves the cell unchanged.
        try
        {
            if (WasBlocked[GameplayController.Instance.CurrentColor])
            {
                EnableBlockCell();
            }
        }
        catch
        { }
    }

    /// <summary>
    /// Сделать ячейку отгаданной
    /// </summary>
    public void Decide()
    {
        // Decide sets the fields directly. Unlike PaintCell and Pass, it neither counts the cell
        // with IncreaseCellsDone nor changes IsPainted or IsBlock.
        if (MyColor == GameplayController.Instance.NormalColor)
        {
            blockObject.SetActive(true);
            colorImage.color = GameplayController.Instance.NormalColor;
            isReady = true;
        }
        else
        {
            blockObject.SetActive(false);
            colorImage.gameObject.SetActive(true);
            colorImage.color = MyColor;
            isReady = true;
        }

        GameplayController.Instance.CheckGrid();
    }

    /// <summary>
    /// Делает ячейку отгаданной (хинт)
    /// </summary>
    public void Hint()
    {
        // A hint chooses the action that matches the current colour, so neither branch counts a
        // mistake. It still goes through the locked and finished checks, the stroke anchor logic
        // and CheckGrid.
        if (MyColor == GameplayController.Instance.CurrentColor)
        {
            PaintCell();
        }
        else
        {
            CrossoutCell();
        }
    }

    /// <summary>
    /// Делает отгаданной
    /// </summary>
    public void Pass()
    {
        // Pass reveals the answer and counts the cell with IncreaseCellsDone in both branches, but
        // unlike Decide it does not call CheckGrid.
        if (MyColor != GameplayController.Instance.NormalColor)
        {
            BlockObject.SetActive(false);
            colorImage.gameObject.SetActive(true);
            colorImage.color = MyColor;
            IsReady = true;
            IsPainted = true;

            GameplayController.Instance.IncreaseCellsDone(this);
        }
        else
        {
            BlockObject.SetActive(true);
            ColorObject.SetActive(false);
            ColorImage.color = GameplayController.Instance.NormalColor;
            IsPainted = false;
            IsBlock = true;

            GameplayController.Instance.IncreaseCellsDone(this);
        }
    }

    /// <summary>
    /// Закрывает и блокирует ячейку после схождения ленточек в ней
    /// </summary>
    public void Finish()
    {
        // Disabling the collider stops every mouse handler for this cell; cells whose target is
        // NormalColor are hidden entirely.
        Collider.enabled = false;
        blockObject.SetActive(false);     
        isPainted = false;
        isBlock = true;

        if(MyColor == GameplayController.Instance.NormalColor)
        {
            gameObject.SetActive(false);
        }
    }
}
