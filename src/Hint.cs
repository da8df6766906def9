using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint button with a cooldown. Front is a cover image whose fillAmount runs from 1 down to 0, and
/// the component stays enabled only while it runs.
/// </summary>
public class Hint : MonoBehaviour
{
    [SerializeField]
    private HintType type;
    [SerializeField]
    private float cooldownTime;
    [SerializeField]
    private Image front;
    [SerializeField]
    GameObject hintWindow;
    [SerializeField]
    GameObject hintObjectPrefab;
    [SerializeField]
    GameObject hintObjectParent;
    [SerializeField]
    Vector3 creatPosition;

    // Свойства
    public HintType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }
    public float CooldownTime
    {
        get
        {
            return cooldownTime;
        }
        set
        {
            cooldownTime = value;
        }
    }
    public Image Front
    {
        get
        {
            return front;
        }
        set
        {
            front = value;
        }
    }
    /// <summary>
    /// Окно подстказки выбора объекта
    /// </summary>
    public GameObject HintWindow
    {
        get
        {
            return hintWindow;
        }
        set
        {
            hintWindow = value;
        }
    }
    /// <summary>
    /// Объект подсказки
    /// </summary>
    public GameObject HintObjectPrefab
    {
        get
        {
            return hintObjectPrefab;
        }
        set
        {
            hintObjectPrefab = value;
        }
    }
    /// <summary>
    /// Объект, в котором лежат окно и все подсказки
    /// </summary>
    public GameObject HintObjectParent
    {
        get
        {
            return hintObjectParent;
        }
        set
        {
            hintObjectParent = value;
        }
    }
    /// <summary>
    /// Позиция создания подсказки, открываающейся под окном
    /// </summary>
    public Vector3 CreatPosition
    {
        get
        {
            return creatPosition;
        }
        set
        {
            creatPosition = value;
        }
    }

    // Методы
    private void Update()
    {
        if (this.enabled)
        {
            // A full bar empties in CooldownTime seconds. With 10 seconds the fill drops by 0.1
            // per second.
            Front.fillAmount -= Time.deltaTime / (CooldownTime);

            // The exact comparison works because Image clamps fillAmount to 0..1, so the last step
            // lands on exactly 0.
            if (Front.fillAmount == 0)
            {
                Front.gameObject.SetActive(false);
                // Turning the component off stops Update, so the ready sound plays once per
                // cooldown.
                this.enabled = false;
                AudioController.PlaySound(AudioKey.HintReady);
            }
        }
    }
    /// <summary>
    /// Метод использования подсказки. Первый тип подсказки - подсказка ячеек, второй тип - подсказка окошка
    /// </summary>
    public void Use()
    {
        // Указывем использование подсказки
        GameplayController.Instance.UseHint = true;
        // Указывем какая подсказка используется сейчас
        GameplayController.Instance.CurrentHint = this;
        // Если это подсказка к ячейке
        if (Type == HintType.Type_1)
        {
            // Собираем все ячейки подходяшего цвета
            var cells = new System.Collections.Generic.List<Cell>();

            // Cells is indexed [line][column]. Only unfinished cells of the current color can be
            // picked.
            for (int y = 0; y < GameplayController.Instance.LinesCount; y++)
            {
                for (int x = 0; x < GameplayController.Instance.ColomnsCount; x++)
                {
                    if (GameplayController.Instance.Cells[y][x].MyColor == GameplayController.Instance.CurrentColor && GameplayController.Instance.Cells[y][x].IsDone == false)
                    {
                        cells.Add(GameplayController.Instance.Cells[y][x]);
                    }
                }
            }
            // Создаем подсказку и отключаем ее
            if (cells.Count > 0)
                CreateHintObject(cells[Random.Range(0, cells.Count)]);
            // The cooldown starts even when no cell matched and no hint object was created.
            Disable();
        }
        // Иначе окошка
        else if (Type == HintType.Type_2)
        {
            // The window hint leaves UseHint set until Cancel or Disable is called.
            HintWindow.SetActive(true);
        }
    }
    /// <summary>
    /// Метод создания префаба подсказки. Создает подсказку, устанавливает ей родительский объект, начльный х, у
    /// </summary>
    public void CreateHintObject(Cell cell)
    {
        // Создаем префаб подсказки
        var hintObject = Instantiate(HintObjectPrefab);
        // SetParent keeps world values, so scale and position are set afterwards in the parent's
        // local space.
        hintObject.transform.SetParent(HintObjectParent.transform);
        hintObject.transform.localScale = new Vector3(1, 1, 1);
        hintObject.transform.localPosition = CreatPosition;
        // Инициализируем подсказку
        hintObject.GetComponent<HintObject>().Initialize(cell.gameObject.transform.position, cell);
    }
    /// <summary>
    /// Метод отмены подсказки окошка
    /// </summary>
    public void Cancel()
    {
        HintWindow.SetActive(false);
        GameplayController.Instance.UseHint = false;
    }
    /// <summary>
    /// Метод отключения кнопки подсказки
    /// </summary>
    public void Disable()
    {
        // Выключаем окно
        HintWindow.SetActive(false);
        // Запускаем ожидание до следующего использования подсказки
        Front.fillAmount = 1f;
        Front.gameObject.SetActive(true);
        this.enabled = true;
        GameplayController.Instance.UseHint = false;
    }
    /// <summary>
    /// Уменьшка того сколько нужно ждать, чтобы использовать подсказку в два раза
    /// </summary>
    public void ReduceCooldownTime()
    {
        // Halving the remaining fill halves the remaining wait. At 0.6 of a 10 second cooldown, 6
        // seconds left becomes 3. This does nothing when no cooldown is running.
        if(this.enabled == true)
            Front.fillAmount = Front.fillAmount / 2;
    }
}
