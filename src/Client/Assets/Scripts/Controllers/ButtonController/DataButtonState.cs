/*
 * Holds one Image and its four sprites for the normal, hover, pressed and disabled looks, and each
 * Set method swaps the Image to the matching sprite. Being Serializable, a list of these can be
 * edited inline on MultipleButtonState, which calls the same method on every entry so several
 * images change together.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DataButtonState
{
    #region Variables

    [SerializeField]
    private Image image;

    [Space]
    [Header("Sprites")]
    [SerializeField]
    private Sprite normal;

    [SerializeField]
    private Sprite hover;

    [SerializeField]
    private Sprite pressed;

    [SerializeField]
    private Sprite disable;

    #endregion

    #region Properties

    public Image Image { get { return image; } set { image = value; } }

    public Sprite Normal { get { return normal; } set { normal = value; } }

    public Sprite Hover { get { return hover; } set { hover = value; } }

    public Sprite Pressed { get { return pressed; } set { pressed = value; } }

    public Sprite Disable { get { return disable; } set { disable = value; } }

    #endregion

    #region Methods

    /// <summary>
    /// Image must be assigned, since none of these setters checks it for null.
    /// </summary>
    public void SetNormalState()
    {
        this.Image.sprite = this.Normal;
    }

    public void SetHoverState()
    {
        this.Image.sprite = this.Hover;
    }

    public void SetPressedState()
    {
        this.Image.sprite = this.Pressed;
    }

    public void SetDisableState()
    {
        this.Image.sprite = this.Disable;
    }
    #endregion
}
