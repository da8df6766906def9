/*
 * Swaps one button Image between normal, hover, pressed and disabled sprites in response to
 * EventSystem pointer events, and plays the click sound on a press. The flags OnHover, OnPressed
 * and OnDisabled carry state between the handlers: a release reads OnHover and an enter reads
 * OnPressed, so the sprite matches where the pointer is and whether it is held. Enabled and
 * Disabled are called from outside to switch the disabled state together with the Button's
 * interactable flag, and while disabled every pointer handler does nothing. Pulsate is a coroutine
 * the caller must start with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    #region Variables

    [SerializeField]
    private Image buttonImage;

    [SerializeField]
    private Button currentButton;

	[Header("Sprites")]
	[SerializeField]
	private Sprite normal;

    [SerializeField]
    private Sprite hover;

    [SerializeField]
    private Sprite pressed;

    [SerializeField]
    private Sprite disable;

    [HideInInspector]
    private bool onNormal;

    [HideInInspector]
    private bool onHover;

    [HideInInspector]
    private bool onPressed;

    [HideInInspector]
    private bool onDisabled;

    #endregion

    #region Properties

    public Image ButtonImage { get { return buttonImage; } set { buttonImage = value; } }

    public Button CurrentButton { get { return currentButton; } set { currentButton = value; } }

    public Sprite Normal { get { return normal; } set { normal = value; } }

    public Sprite Hover { get { return hover; } set { hover = value; } }

    public Sprite Pressed { get { return pressed; } set { pressed = value; } }

    public Sprite Disable { get { return disable; } set { disable = value; } }

    public bool OnNormal { get { return onNormal; } set { onNormal = value; } }

    public bool OnHover { get { return onHover; } set { onHover = value; } }

    public bool OnPressed { get { return onPressed; } set { onPressed = value; } }

    public bool OnDisabled { get { return onDisabled; } set { onDisabled = value; } }

    #endregion

    #region Methods

    /// <summary>
    /// Falls back to components on the same GameObject when the inspector fields are empty;
    /// OnEnable and Disabled use ButtonImage without a null check, so an Image must be found one
    /// way or the other.
    /// </summary>
    private void Awake()
    {
        if(this.ButtonImage == null)
        {
            this.ButtonImage = this.GetComponent<Image>();
        }

        if (this.CurrentButton == null)
        {
            this.CurrentButton = this.GetComponent<Button>();
        }
    }

    /// <summary>
    /// Keeps the disabled sprite if Disabled was called earlier; OnHover is cleared so a hover left
    /// over from before deactivation does not make the next release show the hover sprite.
    /// </summary>
    private void OnEnable()
    {
        this.ButtonImage.sprite = this.OnDisabled ? this.Disable : this.Normal;

        this.OnHover = false;
    }

    /// <summary>
    /// OnPressed lets OnPointerEnter show the pressed sprite again if the pointer leaves and
    /// returns while still held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            this.ButtonImage.sprite = this.Pressed;

            this.OnPressed = true;

            AudioController.PlaySound(AudioKey.Click);
        }
    }

    /// <summary>
    /// Example: press, drag out (exit shows normal and clears OnHover), release: the sprite stays
    /// normal; releasing without leaving shows hover instead.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if(!this.OnDisabled)
        {
            if (this.OnHover)
            {
                this.ButtonImage.sprite = this.Hover;
            }

            else
            {
                this.ButtonImage.sprite = this.Normal;
            }

            this.OnPressed = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            if (this.OnPressed)
            {
                this.ButtonImage.sprite = this.Pressed;
            }

            else
            {
                this.ButtonImage.sprite = this.Hover;
            }

            this.OnHover = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            this.ButtonImage.sprite = this.Normal;

            this.OnHover = false;
        }
    }

	/// <summary>
	/// Clears all three flags before restoring the normal sprite, so a button disabled in the
	/// middle of a press starts from a clean state; both references are null-checked here.
	/// </summary>
	public void Enabled()
	{
		this.OnPressed = false;

        this.OnHover = false;

        this.OnDisabled = false;

        if (this.ButtonImage != null)
        {
            this.ButtonImage.sprite = normal;
        }

        if (this.CurrentButton != null)
        {
            this.CurrentButton.interactable = true;
        }
    }
		
    /// <summary>
    /// Once OnDisabled is set, every pointer handler is skipped and OnEnable shows the disabled
    /// sprite until Enabled is called.
    /// </summary>
    public void Disabled()
    {
        this.ButtonImage.sprite = this.Disable;

        this.OnDisabled = true;

        if (this.CurrentButton != null)
        {
            this.CurrentButton.interactable = false;
        }
    }

	/// <summary>
	/// MoveTowards moves the whole scale vector at most 0.01 per frame, so going between 1 and 1.1
	/// on all three axes (a distance of about 0.173) takes 18 frames each way; the loop has no
	/// exit, so it runs until the coroutine is stopped or the object is deactivated.
	/// </summary>
	public IEnumerator Pulsate()
    {
        bool growing = true;

        while (true)
		{
            if(growing)
            {
                if (this.gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                {
                    this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                }

                else
                {
                    growing = false;
                }
            }

            else
            {
                if (this.gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
                {
                    this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.01f);
                }

                else
                {
                    growing = true;
                }
            }


            yield return null;
        }
    }

    #endregion
}
