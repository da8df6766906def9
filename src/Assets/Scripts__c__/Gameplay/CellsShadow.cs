using UnityEngine;

public class CellsShadow : MonoBehaviour
{
    // ============================= ### Other Methods ### =============================  

    /// <summary>
    /// Устанавливает тень сетки
    /// </summary>
    /// <param name="size"></param>
    /// <param name="position"></param>
    public void Initialize(Vector2 size, Vector3 position)
    {
        // Requires a RectTransform on this object. Otherwise GetComponent returns null and this
        // line throws.
        gameObject.GetComponent<RectTransform>().sizeDelta = size;
        gameObject.transform.localPosition = position;
    }
}
