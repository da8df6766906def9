/*
 * Sets an orthographic camera's size once, at Awake, so the view keeps the width of a design
 * aspect ratio on any screen, by scaling OrthographicSize by the target aspect over the actual
 * screen aspect.
 */
using UnityEngine;

public class CameraNormolizer : MonoBehaviour
{
    [SerializeField]
    private Camera currentCamera;
    [SerializeField]
    private float orthographicSize;
    [SerializeField]
    private float widthAspectRatio;
    [SerializeField]
    private float heightAspectRatio;

    // Свойства
    public Camera CurrentCamera
    {
        get
        {
            return currentCamera;
        }
    }
    public float OrthographicSize
    {
        get
        {
            return orthographicSize;
        }
        set
        {
            orthographicSize = value;
        }
    }
    public float WidthAspectRatio
    {
        get
        {
            return widthAspectRatio;
        }
        set
        {
            widthAspectRatio = value;
        }
    }
    public float HeightAspectRatio
    {
        get
        {
            return heightAspectRatio;
        }
        set
        {
            heightAspectRatio = value;
        }
    }

    // Методы
    private void Awake()
    {
        // Получаем текущий аспект экрана и желаемый аспект
        float width = Screen.width;
        float height = Screen.height;
        var targetAspect = widthAspectRatio / heightAspectRatio;

        // Делим на ведомый, чтобы объект та же имел ширину и высоту
        CurrentCamera.orthographicSize = (targetAspect * OrthographicSize) / ((width) / (height));
    }
}
