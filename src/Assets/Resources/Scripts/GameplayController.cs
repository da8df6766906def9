/*
 * Runs one colour-grid puzzle level whose clues are the lengths of same-coloured runs in each row
 * and column. The level's colour grid comes from a .lvl JSON file or a Resources text asset. From
 * it the code builds the cells, the run-length clue numbers, the header panels, the border pieces
 * and the colour buttons, in that order. Drawing goes through AddToPaintStack and
 * RemoveFromPaintStack, which hold a straight line of cells from CurrentIndex. Update then either
 * starts the DrawingStack coroutine on mouse release or cancels the stroke. IncreaseCellsDone and
 * AddMistake hand out coins, bonuses and game over, while CheckGrid moves to the next colour or
 * runs FinishLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene component that owns the whole level state; most public properties are plain wrappers over
/// the serialized fields at the end of the class, so inspector values and runtime code share one
/// store.
/// </summary>
public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the instance that last woke; other components reach the grid through it, so
    /// it is null before that.
    /// </summary>
    public static GameplayController Instance { get => instance; set => instance = value; }
    public GameObject GridMainObject { get => gridMainObject; set => gridMainObject = value; }
    public GameObject GuiPanelObject { get => guiPanelObject; set => guiPanelObject = value; }
    public GameObject WindowsObject { get => windowsObject; set => windowsObject = value; }
    public GameObject BackToGameplayTextObject { get => backToGameplayTextObject; set => backToGameplayTextObject = value; }
    /// <summary>
    /// Dark backdrop behind the cells; CalculateSettings sizes and shows it, FinishLevel hides it.
    /// </summary>
    RectTransform BlackPanel { get => blackPanel; set => blackPanel = value; }
    public GameObject CellPrefab { get => cellPrefab; set => cellPrefab = value; }
    public GameObject CellParent { get => cellParent; set => cellParent = value; }
    public GameObject NumberPrefab { get => numberPrefab; set => numberPrefab = value; }
    public GameObject NumberParentLeft { get => numberParentLeft; set => numberParentLeft = value; }
    public GameObject NumberParentUp { get => numberParentUp; set => numberParentUp = value; }
    public GameObject LeftUpAngleBorderPrefab { get => leftUpAngleBorderPrefab; set => leftUpAngleBorderPrefab = value; }
    public GameObject LeftDownAngleBorderPrefab { get => leftDownAngleBorderPrefab; set => leftDownAngleBorderPrefab = value; }
    public GameObject RightUpAngleBorderPrefab { get => rightUpAngleBorderPrefab; set => rightUpAngleBorderPrefab = value; }
    public GameObject RightDownAngleBorderPrefab { get => rightDownAngleBorderPrefab; set => rightDownAngleBorderPrefab = value; }
    public GameObject LeftBorderPrefab { get => leftBorderPrefab; set => leftBorderPrefab = value; }
    public GameObject RightBorderPrefab { get => rightBorderPrefab; set => rightBorderPrefab = value; }
    public GameObject UpBorderPrefab { get => upBorderPrefab; set => upBorderPrefab = value; }
    public GameObject DownBorderPrefab { get => downBorderPrefab; set => downBorderPrefab = value; }
    public GameObject BordersParent { get => bordersParent; set => bordersParent = value; }
    public GameObject NumbersPanelUpPrefab { get => numbersPanelUpPrefab; set => numbersPanelUpPrefab = value; }
    public GameObject NumbersPanelLeftPrefab { get => numbersPanelLeftPrefab; set => numbersPanelLeftPrefab = value; }
    public GameObject NumbersPanelsParent { get => numbersPanelsParent; set => numbersPanelsParent = value; }
    public List<GameObject> SelectUpPanels { get => selectUpPanels; set => selectUpPanels = value; }
    public List<GameObject> SelectLeftPanels { get => selectLeftPanels; set => selectLeftPanels = value; }
    /// <summary>
    /// Used twice: as each cell's local scale in CreateCell and as the step between neighbouring
    /// cell centres in BuildLevel and the clue layout.
    /// </summary>
    public Vector2 CellSize { get => cellSize; set => cellSize = value; }
    public Vector2 BorderSize { get => borderSize; set => borderSize = value; }
    /// <summary>
    /// Overwritten by CalculateSettings from the grid rect's size, so the inspector value is
    /// replaced before any cell is placed.
    /// </summary>
    public Vector2 StartPosition { get => startPosition; set => startPosition = value; }
    public Vector2 StartNumbersUpPanelPosition { get => startNumbersUpPanelPosition; set => startNumbersUpPanelPosition = value; }
    public Vector2 NumbersUpPanelStep { get => numbersUpPanelStep; set => numbersUpPanelStep = value; }
    public Vector3 OffsetLeftUpPanelPosition { get => offsetLeftUpPanelPosition; set => offsetLeftUpPanelPosition = value; } 
    public Vector3 OffsetRightUpPanelPosition { get => offsetRightUpPanelPosition; set => offsetRightUpPanelPosition = value; }
    public Vector3 OffsetMidUpPanelPosition { get => offsetMidUpPanelPosition; set => offsetMidUpPanelPosition = value; }
    public Vector2 StartNumbersLeftPanelPosition { get => startNumbersLeftPanelPosition; set => startNumbersLeftPanelPosition = value; }
    public Vector2 NumbersLeftPanelStep { get => numbersLeftPanelStep; set => numbersLeftPanelStep = value; }
    public GameObject ModeChangerObject { get => modeChangerObject; set => modeChangerObject = value; }
    public GameObject BonusObjectPrefab { get => bonusObjectPrefab; set => bonusObjectPrefab = value; }
    public GameObject BonusObjectParent { get => bonusObjectParent; set => bonusObjectParent = value; }
    public GameObject AnimationTextObjectPrefab { get => animationTextObjectPrefab; set => animationTextObjectPrefab = value; }
    public GameObject AnimationTextObjectParent { get => animationTextObjectParent; set => animationTextObjectParent = value; }
    public GameObject LevelCompleteWindow { get => levelCompleteWindow; set => levelCompleteWindow = value; }
    public GameObject GameoverWindowObject { get => gameoverWindowObject; set => gameoverWindowObject = value; }
    public GameObject DarkGridBack { get => darkGridBack; set => darkGridBack = value; }
    public Vector3 FinishPosition { get => finishPosition; set => finishPosition = value; }
    public Vector3 FinishSize { get => finishSize; set => finishSize = value; }
    /// <summary>
    /// Backed by the field named finis; ShowFinishWindow calls Show on it once the grid has reached
    /// its finish pose.
    /// </summary>
    public Finish Finish { get => finis; set => finis = value; }
    /// <summary>
    /// Indexed as Cells[row][column], matching Cell.Index, whose x is the row and y the column as
    /// set in CreateCell.
    /// </summary>
    public List<List<Cell>> Cells { get => cells; set => cells = value; }
    public List<ColorButton> ColorButtons { get => colorButtons; set => colorButtons = value; }
    public List<ColorNumbers> ColorsNumbersLeft { get => colorsNumbersLeft; set => colorsNumbersLeft = value; }
    public List<ColorNumbers> ColorsNumbersUp { get => colorsNumbersUp; set => colorsNumbersUp = value; }
    public List<Number> Numbers { get => numbers; set => numbers = value; }
    public List<Sprite> CellTextures { get => cellTextures; set => cellTextures = value; }
    /// <summary>
    /// Both counts are taken from the level data in LoadLevel, replacing the serialized values.
    /// </summary>
    public int LinesCount { get => linesCount; set => linesCount = value; }
    public int ColomnsCount { get => colomnsCount; set => colomnsCount = value; }
    public bool Drawing { get => drawing; set => drawing = value; }
    /// <summary>
    /// Distinct target colours. LoadLevel fills it with every colour, NormalColor included;
    /// CreateColorButtons later replaces it with the other colours only, one per button.
    /// </summary>
    public List<Color> CurrentColors { get => currentColors; set => currentColors = value; }
    public Color NormalColor { get => normalColor; set => normalColor = value; }
    public Color CurrentColor { get => currentColor; set => currentColor = value; }
    /// <summary>
    /// Anchor of the line being drawn; AddToPaintStack builds its line from this index to the cell
    /// passed in.
    /// </summary>
    public Vector2 CurrentIndex { get => currentIndex; set => currentIndex = value; }
    /// <summary>
    /// Row and column last passed to SelectLines, kept so DeselectLines can undo exactly that
    /// cross.
    /// </summary>
    public Vector2 LastSelectIndex { get => lastSelectIndex; set => lastSelectIndex = value; }

    /// <summary>
    /// In cross mode every assignment, None and Paint included, stores Cross; DrawingStack's reset
    /// to None therefore leaves Cross while CrossMode is true.
    /// </summary>
    public DrawingType CurrentDrawingType
    {
        get => currentDrawingType;
        set
        {
            currentDrawingType = value;

            if (CrossMode)
            {
                currentDrawingType = DrawingType.Cross;
            }
        }
    }

    public bool CrossMode { get => crossMode; set => crossMode = value; }
    /// <summary>
    /// Ordered line of cells waiting to be painted; index 0 is the anchor at CurrentIndex.
    /// </summary>
    public List<Cell> CellsMustPainted { get => cellsMustPainted; set => cellsMustPainted = value; }
    public bool DrawingCoroutineActive { get => drawingCoroutineActive; set => drawingCoroutineActive = value; }
    public int CellsDone { get => cellsDone; set => cellsDone = value; }
    public int CellCombo { get => cellCombo; set => cellCombo = value; }

    /// <summary>
    /// Setting it also writes the number into CoinsOnLevelText, so that text has to be assigned
    /// before any coins are added.
    /// </summary>
    public int CoinsOnLevel
    {
        get => coinsOnLevel;
        set
        {
            coinsOnLevel = value;
            CoinsOnLevelText.text = coinsOnLevel.ToString();
        }
    }

    public TextMeshProUGUI CoinsOnLevelText { get => coinsOnLevelText; set => coinsOnLevelText = value; }
    public int CoinsAmount { get => coinsAmount; set => coinsAmount = value; }
    public bool UseHint { get => useHint; set => useHint = value; }
    public Hint CurrentHint { get => currentHint; set => currentHint = value; }
    public List<Hint> Hints { get => hints; set => hints = value; }
    public int MistakesCount { get => mistakesCount; set => mistakesCount = value; }
    public List<Mistake> Mistakes { get => mistakes; set => mistakes = value; }
    public bool ShowBackground { get => showBackground; set => showBackground = value; }
    public bool IsFinish { get => isFinish; set => isFinish = value; }
    /// <summary>
    /// Publishes this component in Awake, before any Start runs, so other objects can use Instance
    /// from their own Start.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// NormalColor is set before LoadLevel because every build step compares cell colours with it.
    /// Level colours also get alpha 255, so a saved cell whose r, g and b are each 255 equals
    /// NormalColor and counts as empty: it gets no clue number and no colour button.
    /// </summary>
    void Start()
    {
        NormalColor = new Color(255f, 255f, 255f, 255f);
        LoadLevel();
    }

    /// <summary>
    /// Polls the mouse each frame for three separate jobs: ending or cancelling a drawing stroke,
    /// cancelling an armed hint, and leaving the background view.
    /// </summary>
    void Update()
    {
        if (Drawing)
        {
            // Releasing either button ends the stroke. The coroutine is started only if one is not
            // already running, and the return skips the hint and background checks for this frame.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                if (!DrawingCoroutineActive)
                {
                    StartCoroutine(DrawingStack());
                }
                return;
            }
            else
            {
                // Outside cross mode the other button cancels: the right one while painting, the
                // left one while crossing out.
                if (!CrossMode)
                {
                    if (CurrentDrawingType == DrawingType.Paint)
                    {
                        if (Input.GetMouseButtonDown(1))
                        {
                            CancelDrawing();
                        }
                    }
                    else if (CurrentDrawingType == DrawingType.Cross)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            CancelDrawing();
                        }
                    }
                }
                else
                {
                    // In cross mode only a right-button press cancels the stroke.
                    if (Input.GetMouseButtonDown(1))
                    {
                        CancelDrawing();
                    }
                }
            }
        }

        // While a hint is armed any click cancels it, except while TutorialController reports an
        // active tutorial.
        if (UseHint && !TutorialController.Instance.TutorialIsActive())
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                CurrentHint.Cancel();
                return;
            }
        }

        // In background view a left press or a right release restores the grid through
        // EnableBackground(false).
        if (ShowBackground)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(1))
            {
                EnableBackground(false);
            }
        }
    }

    /// <summary>
    /// Uses the first source that exists. For world 1 level 3 it tries Resources/Levels/World
    /// 1/03.lvl under Application.dataPath, then World 1/3.lvl, then the text asset Levels/World
    /// 1/Level 3. The zero prefix is added for every level number, so level 12 tries 012.lvl first.
    /// </summary>
    public void LoadLevel()
    {
        DataGridSave tempData = new DataGridSave();
        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(DataGridSave));

        if (System.IO.File.Exists(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/0" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl"))
        {
            using (MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/0" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl"))))
            {
                tempData = (DataGridSave)serializer.ReadObject(stream);
            }             
        }
        else if (System.IO.File.Exists(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl"))
        {
            using (MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.dataPath + "/Resources/Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld.ToString() + "/" + PlayerController.Instance.CurrentPlayerData.CurrentLevel + ".lvl"))))
            {
                tempData = (DataGridSave)serializer.ReadObject(stream);
            }
        }
        else
        {           
            // Fallback through Resources.Load with no extension; if no such asset exists the load
            // returns null and the ToString call on it throws.
            using (MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes((Resources.Load<TextAsset>("Levels/World " + PlayerController.Instance.CurrentPlayerData.CurrentWorld + "/Level " + PlayerController.Instance.CurrentPlayerData.CurrentLevel)).ToString())))
            {
                tempData = (DataGridSave)serializer.ReadObject(stream);
            }
        }

        // The saved size drives every later loop; cellsColors must hold at least lineCount rows of
        // columnCount entries or the loop below throws.
        LinesCount = tempData.lineCount;
        ColomnsCount = tempData.columnCount;

        List<List<Color>> tempColors = new List<List<Color>>();
        for (int i = 0; i < LinesCount; i++)
        {
            List<Color> tempList = new List<Color>();

            for (int j = 0; j < ColomnsCount; j++)
            {
                // Channels are copied as stored and alpha is fixed at 255, the same alpha as
                // NormalColor, so equality with NormalColor depends only on r, g and b.
                Color tempColor = new Color(tempData.cellsColors[i][j].r, tempData.cellsColors[i][j].g, tempData.cellsColors[i][j].b, 255f);
                tempList.Add(tempColor);

                // Collects distinct colours in row-major order; Contains compares Color values, so
                // cells with identical channels share one entry.
                if (!CurrentColors.Contains(tempColor))
                {
                    CurrentColors.Add(tempColor);
                }
            }
            tempColors.Add(tempList);
        }

        // The colour grid is passed on as [row][column].
        BuildLevel(tempColors);
    }

    /// <summary>
    /// Picks zoom, grid position and finish pose from the exact size string; 10 lines by 20 columns
    /// gives "10x20": scale 0.8, grid at (-50, -100), finish size 0.16. A size not listed keeps
    /// scale 1 at the origin and leaves FinishPosition and FinishSize as they were.
    /// </summary>
    public void CalculateSettings()
    {
        float scale = 1f;
        Vector3 position = new Vector3(0, 0, 0);

        switch (LinesCount.ToString() + "x" + ColomnsCount)
        {
            case "10x10":
                scale = 0.95f;
                position = new Vector3(0, -105);
                FinishPosition = new Vector3(0, 120f,0f);
                FinishSize = new Vector3(0.2f, 0.2f, 0.2f);
                break;
            case "10x15":
                scale = 0.95f;
                position = new Vector3(-5, -100);
                FinishPosition = new Vector3(0, 120f, 0f);
                FinishSize = new Vector3(0.2f, 0.2f, 0.2f);
                break;
            case "10x20":
                scale = 0.8f;
                position = new Vector3(-50, -100);
                FinishPosition = new Vector3(0, 120f, 0f);
                FinishSize = new Vector3(0.16f, 0.16f, 0.16f);
                break;
            case "15x10":
                scale = 0.72f;
                position = new Vector3(0, -75);
                FinishPosition = new Vector3(0, 120f, 0f);
                FinishSize = new Vector3(0.13f, 0.13f, 0.13f);
                break;
            case "15x15":
                scale = 0.72f;
                position = new Vector3(0, -75);
                FinishPosition = new Vector3(0, 120f, 0f);
                FinishSize = new Vector3(0.13f, 0.13f, 0.13f);
                break;
            case "15x20":
                scale = 0.72f;
                position = new Vector3(-50, -75);
                FinishPosition = new Vector3(0, 120f, 0f);
                FinishSize = new Vector3(0.13f, 0.13f, 0.13f);
                break;
        }

        GridMainObject.transform.localScale = new Vector3(scale, scale, scale);
        GridMainObject.transform.localPosition = position;

        BlackPanel.gameObject.SetActive(true);
        // Width is 50 units per column plus one CellsOffset per block of five and one more: 10
        // columns give 500 + 3 × CellsOffset, 15 give 750 + 4 × CellsOffset. The anchored position
        // then moves the panel half its size right and down.
        BlackPanel.sizeDelta = new Vector2(ColomnsCount * 5 * 10 + (ColomnsCount / 5 + 1) * Constants.CellsOffset, LinesCount * 5 * 10 + (LinesCount / 5 + 1) * Constants.CellsOffset);
        BlackPanel.anchoredPosition = new Vector3(BlackPanel.sizeDelta.x / 2, -1f * (BlackPanel.sizeDelta.y / 2));

        // Centre of the top-left cell, half a cell in from the grid rect's top-left corner. It
        // uses the rect's current size, which BuildLevel only overwrites after every cell is
        // placed.
        startPosition = new Vector2(-1f * (GridMainObject.GetComponent<RectTransform>().sizeDelta.x / 2 - CellSize.x / 2), GridMainObject.GetComponent<RectTransform>().sizeDelta.y / 2 - CellSize.y / 2);
    }

    /// <summary>
    /// CalculateSettings must run first because the gap sizes below divide by the scale it sets.
    /// Rows are appended to Cells in order, so Cells[i] is row i only when the list starts empty.
    /// </summary>
    public void BuildLevel(List<List<Color>> colors)
    {
        CalculateSettings();

        Vector2 startPositions = startPosition;

        int countLines = 0;
        int additionalCount = 0;

        while (countLines < LinesCount)
        {
            List<Cell> cellsLine = new List<Cell>();

            // A gap is added before row 0 and before every fifth row after it, and the y shift
            // carries over to later rows: rows 0–4 sit one gap down, rows 5–9 two gaps down.
            if (additionalCount % 5 == 0)
            {
                startPositions = new Vector2(startPositions.x, startPositions.y - Constants.CellsOffset / GridMainObject.transform.localScale.y);
            }

            int countColomns = 0;
            int additionalCountColomns = 0;
            while (countColomns < ColomnsCount)
            {
                // Columns get the same gaps on x, starting again for every row: columns 0–4 shift
                // one gap right, 5–9 two. The gap is divided by the grid scale, so at scale 0.8 it
                // is 1.25 × CellsOffset.
                if (additionalCountColomns % 5 == 0)
                {
                    startPositions = new Vector2(startPositions.x + Constants.CellsOffset / GridMainObject.transform.localScale.x, startPositions.y);
                }

                // Cell centre is the shifted start plus whole cell steps, less one unit on each
                // axis; row 6, column 7 uses two gaps on each axis, 7 steps right and 6 steps
                // down.
                cellsLine.Add(CreateCell(new Vector2(startPositions.x + cellSize.x * countColomns - 1f, startPositions.y - cellSize.y * countLines - 1f), countLines, countColomns, colors[countLines][countColomns]));
                countColomns++;
                additionalCountColomns++;
            }
            // Only x returns to the start; y keeps the gaps gathered so far.
            startPositions = new Vector2(startPosition.x, startPositions.y);
            cells.Add(cellsLine);
            countLines++;
            additionalCount++;
        }

        // Order matters: clue numbers and panels read Cells, borders read the edge cells'
        // positions, and CreateColorButtons replaces CurrentColors only after the cells were
        // initialised with the LoadLevel list.
        CreateNumbers();
        CreateNumbersPanels();
        CreateBorder();
        CreateColorButtons();

        // The grid rect is resized last, after startPosition was derived from its old size. Width
        // is 50 per column plus 5 × (LinesCount % 5); a 10 by 15 grid gives 750 × 500, and a
        // 12-line grid would add 10 to both sides.
        GridMainObject.GetComponent<RectTransform>().sizeDelta = new Vector2(ColomnsCount * 50 + 5 * (LinesCount%5), LinesCount * 50 + 5*(LinesCount % 5));
    }

    /// <summary>
    /// Spawns one cell under cellParent at a local position. It starts out showing NormalColor with
    /// the sprite picked in Options, while MyColor keeps the target colour that clues and colour
    /// buttons are built from.
    /// </summary>
    public Cell CreateCell(Vector2 value, int i, int j, Color color)
    {
        GameObject cell = Instantiate(cellPrefab);
        cell.transform.SetParent(cellParent.transform);
        cell.transform.localPosition = value;
        cell.transform.localScale = new Vector3(CellSize.x, CellSize.y, 1);
        cell.gameObject.GetComponent<Cell>().Index = new Vector2(i, j);
        cell.gameObject.GetComponent<Cell>().ColorImage.color = NormalColor;
        cell.gameObject.GetComponent<Cell>().ColorImage.sprite = CellTextures[Options.Instance.TextureSelect];
        cell.gameObject.GetComponent<Cell>().MyColor = color;
        // Initialize receives the list as LoadLevel left it, NormalColor included, because
        // CreateColorButtons only rebuilds CurrentColors after all cells exist.
        cell.gameObject.GetComponent<Cell>().Initialize(CurrentColors);

        return cell.gameObject.GetComponent<Cell>();
    }

    /// <summary>
    /// Rebuilds CurrentColors from the cells' target colours, skipping NormalColor, and assigns
    /// them to buttons in row-major order of first appearance.
    /// </summary>
    public void CreateColorButtons()
    {
        CurrentColors = new List<Color>();

        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                if (Cells[i][j].MyColor != NormalColor && !CurrentColors.Contains(Cells[i][j].MyColor))
                {
                    CurrentColors.Add(Cells[i][j].MyColor);
                }
            }
        }

        // ColorButtons needs at least one entry per colour or indexing throws; extra buttons are
        // left untouched. Button 0 is enabled at the end, which needs at least one button even
        // when the level has no colours.
        for (int i = 0; i < CurrentColors.Count; i++)
        {
            ColorButtons[i].ActivateColor();
            ColorButtons[i].MyColor = CurrentColors[i];
        }

        ColorButtons[0].EnableColor();
    }

    /// <summary>
    /// Column clues are built first, then row clues; both append to Numbers.
    /// </summary>
    public void CreateNumbers()
    {
        CreateColorNumbersUp();
        CreateColorNumbersLeft();
    }

    /// <summary>
    /// Builds the clue numbers above each column. Colours are gathered column by column, so
    /// ColorsNumbersUp follows that order, and each colour gets a child object named after the
    /// colour that holds its Number objects.
    /// </summary>
    public void CreateColorNumbersUp()
    {
        List<Color> activeColors = new List<Color>();

        for (int j = 0; j < ColomnsCount; j++)
        {
            for (int i = 0; i < LinesCount; i++)
            {
                if (Cells[i][j].MyColor != NormalColor && !activeColors.Contains(Cells[i][j].MyColor))
                {
                    activeColors.Add(Cells[i][j].MyColor);
                }
            }
        }

        ColorsNumbersUp = new List<ColorNumbers>();

        // Destroy only takes effect at the end of the frame, so old children still exist while the
        // new ones are added.
        foreach (Transform child in numberParentUp.transform)
        {
            Destroy(child.gameObject);
        }

        for (int k = 0; k < activeColors.Count; k++)
        {
            GameObject colorNumbersObject = new GameObject();
            colorNumbersObject.transform.SetParent(numberParentUp.transform);
            colorNumbersObject.transform.localScale = new Vector3(1, 1, 1);
            colorNumbersObject.transform.localPosition = new Vector3(0, 0, 0);
            colorNumbersObject.name = activeColors[k].ToString();

            // One list per column, empty for columns without this colour, so the outer index stays
            // equal to the column index.
            List <List<Number>> tempForColorsNumberList = new List<List<Number>>();

            for (int j = 0; j < ColomnsCount; j++)
            {
                List <Number> tempLineNumber = new List<Number>();

                List<Cell> tempCells = new List<Cell>();
                int numberCount = 0;

                // Counts runs of consecutive cells of this colour from top to bottom. A column
                // reading A A B A gives runs 2 and 1 for colour A, and each Number holds its own
                // list of run cells.
                for (int i = 0; i < LinesCount; i++)
                {
                    if (Cells[i][j].MyColor == activeColors[k])
                    {
                        numberCount++;
                        tempCells.Add(cells[i][j]);
                    }
                    else
                    {
                        if (numberCount > 0)
                        {
                            GameObject numberObject = Instantiate(numberPrefab);
                            numberObject.transform.SetParent(colorNumbersObject.transform);
                            numberObject.transform.localScale = new Vector3(1, 1, 1);

                            numberObject.GetComponent<Number>().MyValue = numberCount.ToString();
                            numberObject.GetComponent<Number>().MyColor = activeColors[k];
                            numberObject.GetComponent<Number>().Cells = tempCells;
                            numberObject.GetComponent<Number>().ResetNumber();

                            Numbers.Add(numberObject.GetComponent<Number>());
                            tempLineNumber.Add(numberObject.GetComponent<Number>());
                            numberCount = 0;
                            tempCells = new List<Cell>();
                        }
                    }
                }

                // A run that reaches the bottom row is never closed inside the loop, so it is
                // flushed here.
                if (numberCount > 0)
                {
                    GameObject numberObject = Instantiate(numberPrefab);
                    numberObject.transform.SetParent(colorNumbersObject.transform);
                    numberObject.transform.localScale = new Vector3(1, 1, 1);

                    numberObject.GetComponent<Number>().MyValue = numberCount.ToString();
                    numberObject.GetComponent<Number>().MyColor = activeColors[k];
                    numberObject.GetComponent<Number>().Cells = tempCells;
                    numberObject.GetComponent<Number>().ResetNumber();

                    Numbers.Add(numberObject.GetComponent<Number>());
                    tempLineNumber.Add(numberObject.GetComponent<Number>());
                    numberCount = 0;
                    tempCells = new List<Cell>();
                }

                // Earlier runs go higher: with N runs, run k sits 35 × (N − 1 − k) above
                // StartPosition.y + CellSize.y. For runs 2 and 1 the 2 is at +35 and the 1 next to
                // the grid; x is one unit right of the column's top cell.
                int count = tempLineNumber.Count - 1;
                int additionalCount = 0;

                while(count >= 0)
                {
                    tempLineNumber[additionalCount].gameObject.transform.localPosition = new Vector3(Cells[0][j].transform.localPosition.x + 1, StartPosition.y + CellSize.y + 35 * count);
                    count--;
                    additionalCount++;
                }

                tempForColorsNumberList.Add(tempLineNumber);                              
            }

            ColorsNumbersUp.Add(new ColorNumbers(activeColors[k], tempForColorsNumberList));
        }


    }

    /// <summary>
    /// Row counterpart of CreateColorNumbersUp, scanning each row left to right. Colours are
    /// gathered row by row, and each colour's list holds one entry per row.
    /// </summary>
    public void CreateColorNumbersLeft()
    {
        List<Color> activeColors = new List<Color>();

        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                if (Cells[i][j].MyColor != NormalColor && !activeColors.Contains(Cells[i][j].MyColor))
                {
                    activeColors.Add(Cells[i][j].MyColor);
                }
            }
        }

        ColorsNumbersLeft = new List<ColorNumbers>();

        foreach (Transform child in numberParentLeft.transform)
        {
            Destroy(child.gameObject);
        }

        for (int k = 0; k < activeColors.Count; k++)
        {
            GameObject colorNumbersObject = new GameObject();
            colorNumbersObject.transform.SetParent(numberParentLeft.transform);
            colorNumbersObject.transform.localScale = new Vector3(1, 1, 1);
            colorNumbersObject.transform.localPosition = new Vector3(0, 0, 0);
            colorNumbersObject.name = activeColors[k].ToString();

            List<List<Number>> tempForColorsNumberList = new List<List<Number>>();

            float additionalPanelOffset = 0f;

            for (int j = 0; j < LinesCount; j++)
            {

                // Follows BuildLevel's row gaps: rows 0–4 are lowered by one CellsOffset, rows 5–9
                // by two.
                if (j % 5 == 0)
                {
                    additionalPanelOffset += Constants.CellsOffset;
                }

                List <Number> tempLineNumber = new List<Number>();

                List<Cell> tempCells = new List<Cell>();
                int numberCount = 0;

                for (int i = 0; i < ColomnsCount; i++)
                {
                    if (Cells[j][i].MyColor == activeColors[k])
                    {
                        numberCount++;
                        tempCells.Add(cells[j][i]);
                    }
                    else
                    {
                        if (numberCount > 0)
                        {

                            GameObject numberObject = Instantiate(numberPrefab);
                            numberObject.transform.SetParent(colorNumbersObject.transform);
                            numberObject.transform.localScale = new Vector3(1, 1, 1);

                            numberObject.GetComponent <Number>().MyValue = numberCount.ToString();
                            numberObject.GetComponent <Number>().MyColor = activeColors[k];
                            numberObject.GetComponent <Number>().Cells = tempCells;
                            numberObject.GetComponent <Number>().ResetNumber();

                            Numbers.Add(numberObject.GetComponent<Number>());
                            tempLineNumber.Add(numberObject.GetComponent<Number>());
                            numberCount = 0;
                            tempCells = new List<Cell>();
                        }
                    }
                }

                if (numberCount > 0)
                {
                    GameObject numberObject = Instantiate(numberPrefab);
                    numberObject.transform.SetParent(colorNumbersObject.transform);
                    numberObject.transform.localScale = new Vector3(1, 1, 1);

                    numberObject.GetComponent <Number>().MyValue = numberCount.ToString();
                    numberObject.GetComponent <Number>().MyColor = activeColors[k];
                    numberObject.GetComponent<Number>().Cells = tempCells;
                    numberObject.GetComponent<Number>().ResetNumber();

                    Numbers.Add(numberObject.GetComponent<Number>());
                    tempLineNumber.Add(numberObject.GetComponent<Number>());
                    numberCount = 0;
                    tempCells = new List<Cell>();
                }

                // Earlier runs go further left: run k of N sits 35 × (N − 1 − k) left of
                // StartPosition.x − CellSize.x, so the last run in the row is closest to the grid.
                int count = tempLineNumber.Count - 1;
                int additionalCount = 0;

                while (count >= 0)
                {
                    tempLineNumber[additionalCount].gameObject.transform.localPosition = new Vector3(StartPosition.x - CellSize.x - 35 * count, StartPosition.y - cellSize.y * j - additionalPanelOffset);
                    count--;
                    additionalCount++;
                }

                tempForColorsNumberList.Add(tempLineNumber);
            }

            ColorsNumbersLeft.Add(new ColorNumbers(activeColors[k], tempForColorsNumberList));
        }
    }

    /// <summary>
    /// Header panels are built after the clues; their SelectPanels lists feed SelectUpPanels and
    /// SelectLeftPanels, which SelectLines indexes.
    /// </summary>
    public void CreateNumbersPanels()
    {
        CreateNumbersPanelsUp();
        CreateNumberPanelsLeft();
    }

    /// <summary>
    /// One panel per full block of five columns; integer division drops any remainder, so 12
    /// columns give two panels.
    /// </summary>
    public void CreateNumbersPanelsUp()
    {
        for (int i = 0; i < ColomnsCount / 5; i++)
        {
            GameObject panelObj = Instantiate(NumbersPanelUpPrefab);          
            NumbersPanel panel = panelObj.GetComponent<NumbersPanel>();

            panelObj.transform.SetParent(NumbersPanelsParent.transform);
            panelObj.transform.localScale = new Vector3(1, 1, 1);

            // The first and last panels are widened by 2 and placed from the outer top cells with
            // their own offsets. Only x of the cell-based vector is kept, while y comes from
            // StartNumbersUpPanelPosition. With a single block only the first-panel branch runs.
            if (i == 0)
            {
                panel.RectTransform.sizeDelta = panel.RectTransform.sizeDelta + Vector2.right * 2;
                panelObj.transform.localPosition = new Vector3((Cells[0][0].gameObject.transform.localPosition - new Vector3(-1f*(CellSize.x * 2 - BorderSize.y / 2),CellSize.y * 2 - BorderSize.x / 2, 0)).x, StartNumbersUpPanelPosition.y,0) + OffsetLeftUpPanelPosition;
            }
            else if(i == (ColomnsCount / 5) - 1)
            {
                panel.RectTransform.sizeDelta = panel.RectTransform.sizeDelta + Vector2.right * 2;
                panelObj.transform.localPosition = new Vector3((Cells[0][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, CellSize.y * 2 - BorderSize.x / 2, 0)).x, StartNumbersUpPanelPosition.y, 0) + OffsetRightUpPanelPosition;
            }
            else
            {
                // Middle panels start at column i × 5 and move two cells right, over the block's
                // centre column, since there are no gaps inside a block.
                panelObj.transform.localPosition = new Vector3((Cells[0][i * 5].gameObject.transform.localPosition - new Vector3(-1f * (CellSize.x * 2), -1f*(CellSize.x/2+BorderSize.x/2 + 0.5f), 0)).x, StartNumbersUpPanelPosition.y, 0) + OffsetMidUpPanelPosition;
            }

            // Select panels are appended panel by panel; SelectLines reads SelectUpPanels[column],
            // so the entries are used as one per column from left to right.
            for(int j = 0; j < panel.SelectPanels.Count; j++)
            {
                SelectUpPanels.Add(panel.SelectPanels[j]);
            }
        }
    }

    /// <summary>
    /// One panel per full block of five rows, placed from StartNumbersLeftPanelPosition by a fixed
    /// step rather than from cell positions; select panels are appended in order for
    /// SelectLeftPanels[row].
    /// </summary>
    public void CreateNumberPanelsLeft()
    {
        for (int i = 0; i < LinesCount / 5; i++)
        {
            GameObject panel = Instantiate(NumbersPanelLeftPrefab);
            panel.transform.SetParent(NumbersPanelsParent.transform);
            panel.transform.localScale = new Vector3(1, 1, 1);
            panel.transform.localPosition = StartNumbersLeftPanelPosition + NumbersLeftPanelStep * i;
            NumbersPanel tempPanel = panel.GetComponent<NumbersPanel>();
            for (int j = 0; j < tempPanel.SelectPanels.Count; j++)
            {
                SelectLeftPanels.Add(tempPanel.SelectPanels[j]);
            }
        }
    }

    /// <summary>
    /// Places the frame from the corner cells' positions, so Cells must already be filled. Each
    /// corner piece sits about two cells in from its corner cell on both axes, level with the
    /// centre row and column of the corner block.
    /// </summary>
    private void CreateBorder()
    {
        Vector3 LUPosition = Cells[0][0].gameObject.transform.localPosition - new Vector3(-1f *(CellSize.x * 2 - BorderSize.y / 2), CellSize.y * 2 - BorderSize.x / 2, 0);
        Vector3 LDPosition = Cells[LinesCount - 1][0].gameObject.transform.localPosition - new Vector3(-1f * (CellSize.x * 2 - BorderSize.y / 2),-1f* (CellSize.y * 2 - BorderSize.x / 2), 0);
        Vector3 RUPosition = Cells[0][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, CellSize.y * 2 - BorderSize.x / 2, 0);
        Vector3 RDPosition = Cells[LinesCount - 1][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(CellSize.x * 2 - BorderSize.y / 2, -1f * (CellSize.y * 2 - BorderSize.x / 2), 0);

        GameObject LV = Instantiate(LeftUpAngleBorderPrefab);
        LV.transform.SetParent(BordersParent.transform);
        LV.transform.localScale = new Vector3(1, 1, 1);
        LV.transform.localPosition = LUPosition;

        GameObject LD = Instantiate(LeftDownAngleBorderPrefab);
        LD.transform.SetParent(BordersParent.transform);
        LD.transform.localScale = new Vector3(1, 1, 1);
        LD.transform.localPosition = LDPosition;

        GameObject RV= Instantiate(RightUpAngleBorderPrefab);
        RV.transform.SetParent(BordersParent.transform); 
        RV.transform.localScale = new Vector3(1, 1, 1);
        RV.transform.localPosition = RUPosition;

        GameObject RD = Instantiate(RightDownAngleBorderPrefab);
        RD.transform.SetParent(BordersParent.transform);
        RD.transform.localScale = new Vector3(1, 1, 1);
        RD.transform.localPosition = RDPosition;

        // Side pieces cover only the inner blocks of five, because the outer blocks belong to the
        // corner pieces. 15 lines give three blocks and one pair at row 5; 10 lines give none.
        if (LinesCount / 5 > 2)
        {
            for (int i = 1; i < LinesCount / 5 - 1; i++)
            {
                // Placed half a cell, plus half a border, plus 0.5 outside the edge cell, and two
                // cells down, level with the block's centre row.
                Vector3 LPosition = Cells[i * 5][0].gameObject.transform.localPosition - new Vector3(CellSize.x / 2 + BorderSize.x / 2 + 0.5f , CellSize.y * 2, 0);
                Vector3 RPosition = Cells[i * 5][ColomnsCount - 1].gameObject.transform.localPosition - new Vector3(-1f*(CellSize.x / 2 + BorderSize.x / 2 + 0.5f), CellSize.y * 2, 0);

                GameObject L = Instantiate(LeftBorderPrefab);
                L.transform.SetParent(BordersParent.transform);
                L.transform.localScale = new Vector3(1, 1, 1);
                L.transform.localPosition = LPosition;

                GameObject R = Instantiate(RightBorderPrefab);
                R.transform.SetParent(BordersParent.transform);
                R.transform.localScale = new Vector3(1, 1, 1);
                R.transform.localPosition = RPosition;
            }
        }

        // Top and bottom pieces follow the same rule for inner column blocks; 20 columns give
        // pairs at columns 5 and 10.
        if (ColomnsCount / 5 > 2)
        {
            for (int i = 1; i < ColomnsCount / 5 - 1; i++)
            {
                Vector3 UPosition = Cells[0][i * 5].gameObject.transform.localPosition - new Vector3(-1f * (CellSize.x * 2), -1f*(CellSize.x / 2 + BorderSize.x / 2 + 0.5f), 0);
                Vector3 DPosition = Cells[LinesCount - 1][i * 5].gameObject.transform.localPosition - new Vector3(-1f * (CellSize.x * 2), (CellSize.x / 2 + BorderSize.x / 2 + 0.5f), 0);

                GameObject U = Instantiate(UpBorderPrefab);
                U.transform.SetParent(BordersParent.transform);
                U.transform.localScale = new Vector3(1, 1, 1);
                U.transform.localPosition = UPosition;

                GameObject D = Instantiate(DownBorderPrefab);
                D.transform.SetParent(BordersParent.transform);
                D.transform.localScale = new Vector3(1, 1, 1);
                D.transform.localPosition = DPosition;
            }
        }
    }

    /// <summary>
    /// x is the row and y the column, as in Cell.Index. It lights both header highlights and
    /// shadows the whole column and row, and the crossing cell gets EnableSelectShadow twice. A
    /// second call without DeselectLines leaves the first cross lit, since only the last index is
    /// kept.
    /// </summary>
    public void SelectLines(int x, int y)
    {
        LastSelectIndex = new Vector2(x, y);

        SelectUpPanels[y].SetActive(true);
        SelectLeftPanels[x].SetActive(true);

        for (int i = 0; i < LinesCount; i++)
        {
            Cells[i][y].EnableSelectShadow();            
        }

        for (int i = 0; i < ColomnsCount; i++)
        {          
            Cells[x][i].EnableSelectShadow();
        }

    }

    /// <summary>
    /// Undoes the cross stored by the last SelectLines call, with the same row and column order.
    /// </summary>
    public void DeselectLines()
    {
        int x = (int)LastSelectIndex.x;
        int y = (int)LastSelectIndex.y;

        SelectUpPanels[y].SetActive(false);
        SelectLeftPanels[x].SetActive(false);

        for (int i = 0; i < LinesCount; i++)
        {
            Cells[i][y].DisableSelectShadow();       
        }

        for (int i = 0; i < ColomnsCount; i++)
        {
            Cells[x][i].DisableSelectShadow();
        }
    }

    /// <summary>
    /// Shadows the direct neighbours that are not blocks. At an edge the missing neighbour's index
    /// is out of range, the list indexer throws, and the empty catch skips it; any other exception
    /// from these calls is swallowed the same way.
    /// </summary>
    public void SelectActiveHintsCells(Cell value)
    {
        try
        {
            if (!Cells[(int)value.Index.x + 1][(int)value.Index.y].IsBlock)
            {
                Cells[(int)value.Index.x + 1][(int)value.Index.y].EnableMouseEnterShadow();
            }
        }
        catch { }

        try
        {
            if (!Cells[(int)value.Index.x - 1][(int)value.Index.y].IsBlock)
            {
                Cells[(int)value.Index.x - 1][(int)value.Index.y].EnableMouseEnterShadow();
            }
        }
        catch { }

        try
        {
            if (!Cells[(int)value.Index.x][(int)value.Index.y + 1].IsBlock)
            {
                Cells[(int)value.Index.x][(int)value.Index.y + 1].EnableMouseEnterShadow();
            }
        }
        catch { }

        try
        {
            if (!Cells[(int)value.Index.x][(int)value.Index.y - 1].IsBlock)
            {
                Cells[(int)value.Index.x][(int)value.Index.y - 1].EnableMouseEnterShadow();
            }
        }
        catch { }
    }

    /// <summary>
    /// Clears the same four neighbours without the IsBlock test, so block neighbours are cleared
    /// too; neighbours outside the grid are skipped through the catches.
    /// </summary>
    public void DeselectActiveHintsCells(Cell value)
    {
        try
        {
            Cells[(int)value.Index.x + 1][(int)value.Index.y].DisableMouseEnterShadow();
        }
        catch { }

        try
        {
            Cells[(int)value.Index.x - 1][(int)value.Index.y].DisableMouseEnterShadow();
        }
        catch { }

        try
        {
            Cells[(int)value.Index.x][(int)value.Index.y + 1].DisableMouseEnterShadow();
        }
        catch { }

        try
        {
            Cells[(int)value.Index.x][(int)value.Index.y - 1].DisableMouseEnterShadow();
        }
        catch { }
    }

    /// <summary>
    /// Takes the cell now under the stroke. If a line of two or more is held, its cells are cleaned
    /// first, but the list stays until a new line replaces it. With one cell or none and a hint
    /// armed, the call applies the hint instead of drawing.
    /// </summary>
    public void AddToPaintStack(Cell value)
    {
        if (CellsMustPainted.Count > 1)
        {
            for (int i = 0; i < CellsMustPainted.Count; i++)
            {
                CellsMustPainted[i].CleanCell(true);
            }
        }
        else
        {
            // The hint covers the cell and its four neighbours in a plus shape; neighbours outside
            // the grid are skipped through the catches.
            if (UseHint)
            {
                value.Hint();

                try
                {
                    Cells[(int)value.Index.x + 1][(int)value.Index.y].Hint();
                }
                catch { }

                try
                {
                    Cells[(int)value.Index.x - 1][(int)value.Index.y].Hint();
                }
                catch { }

                try
                {
                    Cells[(int)value.Index.x][(int)value.Index.y + 1].Hint();
                }
                catch { }

                try
                {
                    Cells[(int)value.Index.x][(int)value.Index.y - 1].Hint();
                }
                catch { }

                // On level 2 an active tutorial moves on one step; the world is not checked here.
                if (PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2)
                {
                    if (TutorialController.Instance.TutorialIsActive())
                    {
                        TutorialController.Instance.CurrentPage.NextStep();
                    }
                }

                AudioController.PlaySound(AudioKey.Hint2);

                // The hint is used up: hint mode is turned off, the stack is emptied, and no
                // drawing starts.
                DisableHint();
                ResetPaintStack();
                return;
            }
        }

        // Builds a straight line from CurrentIndex to value along the shared row or column, listed
        // from the anchor outwards; anchor (2, 5) and value (2, 2) give (2,5), (2,4), (2,3),
        // (2,2). If value shares neither row nor column, the list stays as it was.
        Drawing = true;

        if (CurrentIndex.x == value.Index.x)
        {
            if (CurrentIndex.y > value.Index.y)
            {
                CellsMustPainted = new List<Cell>();

                for (int i = (int)CurrentIndex.y; i >= value.Index.y; i--)
                {
                    Cells[(int)CurrentIndex.x][i].IsDrawing = true;
                    CellsMustPainted.Add(Cells[(int)CurrentIndex.x][i]);
                }
            }
            else
            {
                CellsMustPainted = new List<Cell>();

                for (int i = (int)CurrentIndex.y; i <= value.Index.y; i++)
                {
                    Cells[(int)CurrentIndex.x][i].IsDrawing = true;
                    CellsMustPainted.Add(Cells[(int)CurrentIndex.x][i]);
                }
            }
        }
        else if (CurrentIndex.y == value.Index.y)
        {
            if (CurrentIndex.x > value.Index.x)
            {
                CellsMustPainted = new List<Cell>();

                for (int i = (int)CurrentIndex.x; i >= value.Index.x; i--)
                {
                    Cells[i][(int)CurrentIndex.y].IsDrawing = true;
                    CellsMustPainted.Add(Cells[i][(int)CurrentIndex.y]);
                }
            }
            else
            {
                CellsMustPainted = new List<Cell>();

                for (int i = (int)CurrentIndex.x; i <= value.Index.x; i++)
                {
                    Cells[i][(int)CurrentIndex.y].IsDrawing = true;
                    CellsMustPainted.Add(Cells[i][(int)CurrentIndex.y]);
                }
            }
        }

        // Lines of two or more cells show their positions 1..n in the current colour lightened by
        // adding 0.5 to each channel; a single cell gets no number.
        if (CellsMustPainted.Count > 1)
        {
            for (int i = 0; i < CellsMustPainted.Count; i++)
            {
                CellsMustPainted[i].SetNumber(i + 1, new Color(CurrentColor.r + 0.5f, CurrentColor.g + 0.5f, CurrentColor.b + 0.5f));
            }
        }
    }

    /// <summary>
    /// Backtracking: when the pointer returns to the second-to-last cell, the last one is dropped
    /// and cleaned, so [a, b, c] with value b becomes [a, b]. Any other cell, or a list of one,
    /// changes nothing.
    /// </summary>
    public void RemoveFromPaintStack(Cell value)
    {
        if (CellsMustPainted.Count > 1)
        {
            if (CellsMustPainted[CellsMustPainted.Count - 2] == value)
            {
                CellsMustPainted[CellsMustPainted.Count-1].IsDrawing = false;
                CellsMustPainted[CellsMustPainted.Count - 1].CleanCell(true);
                CellsMustPainted.Remove(CellsMustPainted[CellsMustPainted.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Applies the held line one cell at a time, about 0.005 s of real time apart, so
    /// Time.timeScale does not slow it. The colour is captured at the start: if CurrentColor
    /// changes mid-way, each remaining cell is cleaned instead of painted, without waiting.
    /// </summary>
    public IEnumerator DrawingStack()
    {
        DrawingCoroutineActive = true;
        Color tempColor = CurrentColor;

        for (int i = 0; i < CellsMustPainted.Count; i++)
        {
            if (tempColor == CurrentColor) 
            {
                yield return new WaitForSecondsRealtime(0.005f);

                // The drawing type is read again for each cell, so a change during a wait affects
                // the rest of the line.
                if (CurrentDrawingType == DrawingType.Paint)
                {
                    CellsMustPainted[i].PaintCell();
                }
                else if (CurrentDrawingType == DrawingType.Cross)
                {
                    CellsMustPainted[i].CrossoutCell();
                }
            }
            else
            {
                CellsMustPainted[i].CleanCell(false);
            }
        }

        // Resets the stroke state so Update can start the next stroke.
        DrawingCoroutineActive = false;
        Drawing = false;
        CurrentDrawingType = DrawingType.None;
        ResetPaintStack();
    }

    /// <summary>
    /// Cleans every held cell and ends the stroke without painting; Update calls it when the other
    /// mouse button is pressed mid-stroke.
    /// </summary>
    public void CancelDrawing()
    {
        for (int i = 0; i < CellsMustPainted.Count; i++)
        {
            CellsMustPainted[i].CleanCell(true);
        }

        Drawing = false;
        CurrentDrawingType = DrawingType.None;
        ResetPaintStack();
    }

    public void ResetPaintStack()
    {
        CellsMustPainted = new List<Cell>();
    }

    /// <summary>
    /// Refreshes every clue, then checks whether all clues of the current colour are done. If so,
    /// SwapColor moves to the next unfinished colour and the colour animation plays, or, with no
    /// colour left, the finish coroutine starts.
    /// </summary>
    public void CheckGrid()
    {
        CheckNumbers();

        if (CheckCells())
        {
            if (!SwapColor())
            {
                StartCoroutine(FinishLevel());
            }
            else
            {
                GameplayAnimationController.Instance.ColorCompleteAnimation();
            }
        }
    }

    public void CheckNumbers()
    {
        for (int j = 0; j < ColorsNumbersLeft.Count; j++)
        {
            ColorsNumbersLeft[j].CheckNumbersLeft();
        }

        for (int j = 0; j < ColorsNumbersUp.Count; j++)
        {
            ColorsNumbersUp[j].CheckNumbersUp();
        }
    }

    /// <summary>
    /// Counts the Number objects of the current colour in both the row and the column sets and
    /// reports whether all are done. A colour with no clues gives 0 of 0 and counts as complete.
    /// </summary>
    public bool CheckCells()
    {
        int count = 0;
        int done = 0;

        for (int i = 0; i < ColorsNumbersLeft.Count; i++)
        {
            if (ColorsNumbersLeft[i].MyColor == CurrentColor)
            {
                for (int j = 0; j < ColorsNumbersLeft[i].Numbers.Count; j++)
                {
                    for (int k = 0; k < ColorsNumbersLeft[i].Numbers[j].Count; k++)
                    {
                        count++;

                        if (ColorsNumbersLeft[i].Numbers[j][k].Done())
                        {
                            done++;
                        }
                    }
                }
            }
        }

        for (int i = 0; i < ColorsNumbersUp.Count; i++)
        {
            if (ColorsNumbersUp[i].MyColor == CurrentColor)
            {
                for (int j = 0; j < ColorsNumbersUp[i].Numbers.Count; j++)
                {
                    for (int k = 0; k < ColorsNumbersUp[i].Numbers[j].Count; k++)
                    {
                        count++;

                        if (ColorsNumbersUp[i].Numbers[j][k].Done())
                        {
                            done++;
                        }
                    }
                }
            }
        }

        return count == done;
    }

    /// <summary>
    /// Handles one finished cell. CellsDone drives the rewards and CellCombo the praise text. A
    /// streak above 12 shows the text and restarts the combo, except in world 1 levels 1 and 2
    /// while a tutorial runs, where neither happens and the combo keeps growing.
    /// </summary>
    public void IncreaseCellsDone(Cell cell)
    {
        CellsDone++;

        CellCombo++;

        if (CellCombo > 12)
        {
            if (PlayerController.Instance.CurrentPlayerData.CurrentLevel == 1 || PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2)
            {
                if (PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1)
                {
                    if (!TutorialController.Instance.TutorialIsActive())
                    {
                        CreateAnimationText(cell.transform.position);
                        CellCombo = 0;
                    }
                }
                else
                {
                    CreateAnimationText(cell.transform.position);
                    CellCombo = 0;
                }
            }
            else
            {
                CreateAnimationText(cell.transform.position);
                CellCombo = 0;
            }
        }

        

        // Rewards follow CellsDone: odd values give nothing, and 2, 6, 10 … and 4, 12, 20 … give a
        // coin. Multiples of 8 give a coin one time in three, since RandomRange(0, 3) returns 0, 1
        // or 2, and otherwise a bonus that shortens every hint's cooldown. World 1 levels 1 and 2
        // give nothing while a tutorial runs.
        if ((PlayerController.Instance.CurrentPlayerData.CurrentLevel == 1 || PlayerController.Instance.CurrentPlayerData.CurrentLevel == 2) && PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1)
        {
            if (!TutorialController.Instance.TutorialIsActive())
            {
                if (CellsDone % 2 == 0 && CellsDone % 4 != 0 && CellsDone % 8 != 0)
                {
                    AudioController.PlaySound(AudioKey.Coin);
                    AddCoins();
                    CreateBonus(2, cell.transform.position);
                }
                else if (CellsDone % 4 == 0 && CellsDone % 8 != 0)
                {
                    AudioController.PlaySound(AudioKey.Coin);
                    AddCoins();
                    CreateBonus(2, cell.transform.position);
                }
                else if (CellsDone % 8 == 0)
                {
                    if (UnityEngine.Random.RandomRange(0, 3) == 0)
                    {
                        AudioController.PlaySound(AudioKey.Coin);
                        AddCoins();
                        CreateBonus(2, cell.transform.position);
                    }
                    else
                    {
                        AudioController.PlaySound(AudioKey.Bonus);
                        ReduceHintsCooldownTime();
                        CreateBonus(1, cell.transform.position);
                    }
                }
            }
        }
        else
        {
            if (CellsDone % 2 == 0 && CellsDone % 4 != 0 && CellsDone % 8 != 0)
            {
                AudioController.PlaySound(AudioKey.Coin);
                AddCoins();
                CreateBonus(2, cell.transform.position);
            }
            else if (CellsDone % 4 == 0 && CellsDone % 8 != 0)
            {
                AudioController.PlaySound(AudioKey.Coin);
                AddCoins();
                CreateBonus(2, cell.transform.position);
            }
            else if (CellsDone % 8 == 0)
            {
                if (UnityEngine.Random.RandomRange(0, 3) == 0)
                {
                    AudioController.PlaySound(AudioKey.Coin);
                    AddCoins();
                    CreateBonus(2, cell.transform.position);
                }
                else
                {
                    AudioController.PlaySound(AudioKey.Bonus);
                    ReduceHintsCooldownTime();
                    CreateBonus(1, cell.transform.position);
                }
            }
        }   
    }

    /// <summary>
    /// Adds one reward through the CoinsOnLevel setter, which also refreshes the label.
    /// </summary>
    public void AddCoins()
    {
        CoinsOnLevel += CoinsAmount;
    }

    /// <summary>
    /// Each cooldown bonus reduces every hint once.
    /// </summary>
    public void ReduceHintsCooldownTime()
    {
        for (int i = 0; i < Hints.Count; i++)
        {
            Hints[i].ReduceCooldownTime();
        }
    }

    /// <summary>
    /// Each mistake breaks the combo. While marker slots remain, the next Mistake marker is
    /// enabled; once MistakesCount equals Mistakes.Count the next mistake opens the game-over
    /// window. With three markers, mistakes 1–3 light them and the fourth ends the game.
    /// </summary>
    public void AddMistake()
    {
        CellCombo = 0;

        AudioController.PlaySound(AudioKey.Mistake);

        if (MistakesCount < Mistakes.Count)
        {
            Mistakes[MistakesCount].Enable();
            MistakesCount++;

            if (MistakesCount > Mistakes.Count)
            {
                Gameover();
            }
        }
        else
        {
            Gameover();
        }
    }

    /// <summary>
    /// Position is set in world space after parenting, so the bonus appears over the cell whatever
    /// the parent's transform is. IncreaseCellsDone passes type 2 with coin rewards and type 1 with
    /// the cooldown bonus.
    /// </summary>
    public void CreateBonus(int type, Vector3 position)
    {
        GameObject bonus = Instantiate(BonusObjectPrefab);
        bonus.transform.SetParent(BonusObjectParent.transform);
        bonus.transform.localScale = new Vector3(1, 1, 1);
        bonus.transform.position = position;
        bonus.GetComponent<BonusObject>().Initialize(type, CoinsAmount);
    }

    /// <summary>
    /// Praise text spawns one world unit above the cell; its localisation key is built from a
    /// number returned by GameplayAnimationController.
    /// </summary>
    public void CreateAnimationText(Vector3 position)
    {
        GameObject txt = Instantiate(AnimationTextObjectPrefab);
        txt.transform.SetParent(AnimationTextObjectParent.transform);
        txt.transform.localScale = new Vector3(1, 1, 1);
        txt.transform.position = position + new Vector3(0, 1, 0);
        txt.GetComponent<GameplayAnimationText>().Initialize(Localizator.GetText("game_animation_" + GameplayAnimationController.Instance.GetRandom().ToString()+"_txt"));
    }

    /// <summary>
    /// Marks the current colour's button done, then enables the first button not yet done, in
    /// CurrentColors order, and returns true. It returns false once every colour is done, which
    /// CheckGrid takes as the end of the level.
    /// </summary>
    public bool SwapColor()
    {
        for (int i = 0; i < ColorButtons.Count; i++)
        {
            if (ColorButtons[i].MyColor == CurrentColor)
            {
                ColorButtons[i].IsDone = true;
            }
        }

        for (int i = 0; i < CurrentColors.Count; i++)
        {
            if (!ColorButtons[i].IsDone)
            {
                AudioController.PlaySound(AudioKey.ColorComplete);
                ColorButtons[i].EnableColor();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Turns hint mode off; Disable is called only on a hint that was set, and the reference is
    /// cleared so the same hint is not disabled twice.
    /// </summary>
    public void DisableHint()
    {
        UseHint = false;

        if(CurrentHint != null)
        {
            CurrentHint.Disable();
            CurrentHint = null;
        }
    }

    /// <summary>
    /// CrossMode is set before CurrentDrawingType so that leaving cross mode can reset the type to
    /// None, which the setter would otherwise turn into Cross. The cursor texture is swapped only
    /// when Options enables the game cursor.
    /// </summary>
    public void EnableCrossMode(bool value)
    {
        CrossMode = value;

        AudioController.PlaySound(AudioKey.Click);

        if (!value)
        {
            CurrentDrawingType = DrawingType.None;
            if (Options.Instance.EnableGameCursor)
            {
                Cursor.SetCursor((Texture2D)Resources.Load("Cursor"), Vector2.zero, CursorMode.ForceSoftware);
            }
        }
        else
        {
            if (Options.Instance.EnableGameCursor)
            {
                Cursor.SetCursor((Texture2D)Resources.Load("Cursor Cross Mode"), Vector2.zero, CursorMode.ForceSoftware);
            }
        }
    }

    /// <summary>
    /// Shows the picture behind the grid by hiding the grid, GUI and windows; Update leaves this
    /// view on the next left press or right release.
    /// </summary>
    public void EnableBackground(bool value)
    {
        GridMainObject.SetActive(!value);
        GuiPanelObject.SetActive(!value);
        WindowsObject.SetActive(!value);
        BackToGameplayTextObject.SetActive(value);

        ShowBackground = value;
    }

    /// <summary>
    /// Re-applies the texture picked in Options to every cell's image without touching its colour.
    /// </summary>
    public void SetCellTexture()
    {
        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                Cells[i][j].ColorImage.sprite = CellTextures[Options.Instance.TextureSelect]; 
            }
        }
    }

    /// <summary>
    /// Plays the sound and shows the game-over window; the level state is left as it is.
    /// </summary>
    public void Gameover()
    {
        AudioController.PlaySound(AudioKey.Gameover);
        GameoverWindowObject.SetActive(true);
    }

    /// <summary>
    /// Skipped once the level is finishing. It calls Pass on every cell, then SwapColor once per
    /// colour button, then CheckGrid, which starts FinishLevel when the current colour's clues are
    /// done and SwapColor finds no colour left.
    /// </summary>
    public void PassLevel()
    {
        if (!isFinish)
        {
            for (int i = 0; i < LinesCount; i++)
            {
                for (int j = 0; j < ColomnsCount; j++)
                {
                    Cells[i][j].Pass();
                }
            }

            for (int i = 0; i < ColorButtons.Count; i++)
            {
                SwapColor();
            }

            CheckGrid();
        }
    }

    /// <summary>
    /// Turns every cell's collider back on; the two methods below switch off all but one row or one
    /// column.
    /// </summary>
    public void EnableCellColider()
    {
        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                Cells[i][j].Collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// rows is a single row index: every other row's colliders are switched off, and that row's are
    /// left as they were.
    /// </summary>
    public void DisableCellColiderByRows(int rows)
    {
        for (int i = 0; i < LinesCount; i++)
        {
            if (i != rows)
            {
                for (int j = 0; j < ColomnsCount; j++)
                {
                    Cells[i][j].Collider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Column counterpart: the colliders of all cells outside column colomn are switched off.
    /// </summary>
    public void DisableCellColiderByColomns(int colomn)
    {
        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                if (j != colomn)
                {
                    Cells[i][j].Collider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// isFinish blocks PassLevel, and enabled = false stops Update. Coroutines keep running on a
    /// disabled component, so this one and those it starts still run.
    /// </summary>
    public IEnumerator FinishLevel()
    {
        isFinish = true;
        enabled = false;
        GameplayAnimationController.Instance.LevelCompleteAnimation();

        for (int i = 0; i < LinesCount; i++)
        {
            for (int j = 0; j < ColomnsCount; j++)
            {
                Cells[i][j].Finish();
            }
        }

        for (int i = 0; i < ColorsNumbersLeft.Count; i++)
        {
            ColorsNumbersLeft[i].DisableNumbers();
        }

        for (int i = 0; i < ColorsNumbersUp.Count; i++)
        {
            ColorsNumbersUp[i].DisableNumbers();
        }

        GuiPanelObject.SetActive(false);
        NumbersPanelsParent.SetActive(false);
        BlackPanel.gameObject.SetActive(false);
        BordersParent.SetActive(false);
        ModeChangerObject.SetActive(false);
        DarkGridBack.SetActive(true);

        AudioController.PlaySound(AudioKey.LevelComplete);
        // After one second the grid moves and scales to its finish pose while ShowFinishWindow
        // waits for both. The rewards are committed right away: coins, the level marked passed
        // with a rating of 3 for no mistakes, 2 for one and 1 otherwise, and the next level
        // opened.
        yield return new WaitForSeconds(1f);

        StartCoroutine(MoveToFinish());
        StartCoroutine(ScaleToFinish());
        StartCoroutine(ShowFinishWindow(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel));

        PlayerController.Instance.AddCurrency(CoinsOnLevel);
        PlayerController.Instance.SetLevelState(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel, true, MistakesCount <= 0 ? 3 : MistakesCount <= 1 ? 2 : MistakesCount <= 2 ? 1 : 1);
        PlayerController.Instance.OpenNextLevel();
    }

    /// <summary>
    /// Moves the grid a fixed step of one hundredth of the starting distance per frame, so it
    /// arrives in about 100 frames whatever the distance. MoveTowards lands exactly on the target,
    /// which ends the != loop; a zero distance skips the loop.
    /// </summary>
    private IEnumerator MoveToFinish()
    {
        double distance =  Math.Sqrt(Math.Pow(FinishPosition.x - GridMainObject.transform.localPosition.x, 2) + Math.Pow(FinishPosition.y - GridMainObject.transform.localPosition.y, 2));

        float speed = (float)distance / 100;

        while (GridMainObject.transform.localPosition != FinishPosition)
        {
            GridMainObject.transform.localPosition = Vector3.MoveTowards(GridMainObject.transform.localPosition, FinishPosition, speed);
            yield return null;
        }
    }

    /// <summary>
    /// Same scheme for scale, with the step measured from x and y only and spread over about 82
    /// frames.
    /// </summary>
    private IEnumerator ScaleToFinish()
    {
        double distance = Math.Sqrt(Math.Pow(FinishSize.x - GridMainObject.transform.localScale.x, 2) + Math.Pow(FinishSize.y - GridMainObject.transform.localScale.y, 2));

        float speed = (float)distance / 82;

        while (GridMainObject.transform.localScale != FinishSize)
        {
            GridMainObject.transform.localScale = Vector3.MoveTowards(GridMainObject.transform.localScale, FinishSize, speed);
            yield return null;
        }
    }

    /// <summary>
    /// Waits until both coroutines above have reached their exact targets, then removes the dark
    /// backdrop and shows the result with mistakes, coins, world and level.
    /// </summary>
    private IEnumerator ShowFinishWindow(int world, int level)
    {
        while (GridMainObject.transform.localPosition != FinishPosition || GridMainObject.transform.localScale != FinishSize)
        {
            yield return null;
        }

        DarkGridBack.SetActive(false);
        Finish.Show(MistakesCount, CoinsOnLevel, world, level);
    }

    private static GameplayController instance;
    /// <summary>
    /// Scene objects and prefabs assigned in the inspector; the grid builders parent every spawned
    /// object under one of these.
    /// </summary>
    [Header("Create Settings")]
    [SerializeField] private GameObject gridMainObject;
    [SerializeField] private GameObject guiPanelObject;
    [SerializeField] private GameObject windowsObject;
    [SerializeField] private GameObject backToGameplayTextObject;
    [SerializeField] private RectTransform blackPanel;

    [Space]
    [SerializeField] private GameObject cellPrefab;
    [SerializeField] private GameObject cellParent;

    [Space]
    [SerializeField] private GameObject numberPrefab;
    [SerializeField] private GameObject numberParentLeft;
    [SerializeField] private GameObject numberParentUp;

    [Space]
    [SerializeField] private GameObject leftUpAngleBorderPrefab;
    [SerializeField] private GameObject leftDownAngleBorderPrefab;
    [SerializeField] private GameObject rightUpAngleBorderPrefab;
    [SerializeField] private GameObject rightDownAngleBorderPrefab;
    [SerializeField] private GameObject leftBorderPrefab;
    [SerializeField] private GameObject rightBorderPrefab;
    [SerializeField] private GameObject upBorderPrefab;
    [SerializeField] private GameObject downBorderPrefab;
    [SerializeField] private GameObject bordersParent;

    [Space]
    [SerializeField] private GameObject numbersPanelUpPrefab;
    [SerializeField] private GameObject numbersPanelLeftPrefab;
    [SerializeField] private GameObject numbersPanelsParent;
    /// <summary>
    /// Filled at runtime by the panel builders; SelectLines indexes them by column and by row.
    /// </summary>
    [Space]
    [SerializeField] private List<GameObject> selectUpPanels = new List<GameObject>();
    [SerializeField] private List<GameObject> selectLeftPanels = new List<GameObject>();

    [Space]
    [SerializeField] private Vector2 cellSize;
    [Space]
    [SerializeField] private Vector2 borderSize;
    [Space]
    [SerializeField] private Vector2 startPosition;
    /// <summary>
    /// Only y of startNumbersUpPanelPosition is used, as the height of every top panel; x comes
    /// from the cells.
    /// </summary>
    [Space]
    [SerializeField] private Vector2 startNumbersUpPanelPosition;
    [SerializeField] private Vector2 numbersUpPanelStep;
    [SerializeField] private Vector3 offsetLeftUpPanelPosition;
    [SerializeField] private Vector3 offsetRightUpPanelPosition;
    [SerializeField] private Vector3 offsetMidUpPanelPosition;
    [Space]
    [SerializeField] private Vector2 startNumbersLeftPanelPosition;
    [SerializeField] private Vector2 numbersLeftPanelStep;

    [Space]
    [SerializeField] private GameObject modeChangerObject;

    [Space]
    [SerializeField] private GameObject bonusObjectPrefab;
    [SerializeField] private GameObject bonusObjectParent;

    [Space]
    [SerializeField] private GameObject animationTextObjectPrefab;
    [SerializeField] private GameObject animationTextObjectParent;

    [Space]
    [SerializeField] private GameObject levelCompleteWindow;
    [SerializeField] private GameObject gameoverWindowObject;

    [Space]
    [SerializeField] private GameObject darkGridBack;
    [Space]
    [SerializeField] private Vector3 finishPosition;
    [SerializeField] private Vector3 finishSize;
    [Space]
    [SerializeField] private Finish finis;

    [Space]
    [SerializeField] private List<ColorButton> colorButtons;

    /// <summary>
    /// Runtime-built grid and clue objects; numbers gathers every Number from both clue directions
    /// and is only appended to here.
    /// </summary>
    [Space]
    [Header("Cells")]
    [HideInInspector] private List<List<Cell>> cells = new List<List<Cell>>(); 
    [HideInInspector] private List<ColorNumbers> colorsNumbersLeft = new List<ColorNumbers>();
    [HideInInspector] private List<ColorNumbers> colorsNumbersUp = new List<ColorNumbers>();
    [HideInInspector] private List<Number> numbers = new List<Number>();

    [Header("Level Parameters")]
    [SerializeField] private List<Sprite> cellTextures;
    [SerializeField] private int linesCount;
    [SerializeField] private int colomnsCount;

    [SerializeField] private bool drawing;
    [HideInInspector] private List<Color> currentColors = new List<Color>();
    /// <summary>
    /// Replaced in Start, so the inspector colour does not reach the level.
    /// </summary>
    [SerializeField] private Color normalColor;
    [SerializeField] private Color currentColor;
    [SerializeField] private Vector2 currentIndex;
    [SerializeField] private Vector2 lastSelectIndex;
    [SerializeField] private DrawingType currentDrawingType;
    [SerializeField] private bool crossMode;

    [HideInInspector] private List<Cell> cellsMustPainted = new List<Cell>();
    [HideInInspector] private bool drawingCoroutineActive;

    /// <summary>
    /// cellsDone counts finished cells for the reward pattern; cellCombo counts a streak that
    /// AddMistake resets.
    /// </summary>
    [SerializeField] private int cellsDone;
    [SerializeField] private int cellCombo;

    /// <summary>
    /// coinsOnLevel is paid to PlayerController in FinishLevel; coinsAmount is the size of each
    /// coin reward and is also passed to every bonus object.
    /// </summary>
    [SerializeField] private int coinsOnLevel;
    [SerializeField] private TextMeshProUGUI coinsOnLevelText;
    [SerializeField] private int coinsAmount;

    [SerializeField] private bool useHint;
    [HideInInspector] private Hint currentHint;
    [SerializeField] private List<Hint> hints;

    /// <summary>
    /// mistakesCount also sets the rating saved in FinishLevel and the result passed to
    /// Finish.Show.
    /// </summary>
    [SerializeField] private int mistakesCount;
    [SerializeField] private List<Mistake> mistakes;

    [SerializeField] private bool showBackground;

    /// <summary>
    /// Set by FinishLevel and checked by PassLevel.
    /// </summary>
    [SerializeField] private bool isFinish = false;
}
