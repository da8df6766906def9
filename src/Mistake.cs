using UnityEngine;

/// <summary>
/// Shows or hides the cross that marks a mistake.
/// </summary>
public class Mistake : MonoBehaviour
{
    [SerializeField]
    private GameObject crossObject;

    // Свойства
    public GameObject CrossObject
    {
        get
        {
            return crossObject;
        }
        set
        {
            crossObject = value;
        }
    }

    // Методы
    /// <summary>
    /// Метод включения ошибки(крестика на ней самой)
    /// </summary>
    public void Enable()
    {
        // CrossObject must be assigned; only its active state changes.
        CrossObject.SetActive(true);
    }
    /// <summary>
    /// Метод отключения ошибки(крестика на ней самой)
    /// </summary>
    public void Disable()
    {
        CrossObject.SetActive(false);
    }
}
