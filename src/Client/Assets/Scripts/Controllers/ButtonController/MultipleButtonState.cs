/*
 * Drives a list of DataButtonState entries from one set of pointer events, so every image of a
 * composite button changes sprite together. It follows the same state rules as ButtonState: the
 * handlers set and read OnPressed, OnHover and OnDisabled, a press plays the click sound, and
 * Enabled and Disabled switch both the flags and the Button's interactable flag. Each handler
 * walks the whole list and applies one state to every entry, so an empty list leaves only the
 * flags and the sound. Pulsate scales the whole GameObject and must be started by the caller as a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultipleButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    #region Variables

    [SerializeField]
    private Button button;

    /// <summary>
    /// Each entry owns its own Image and sprite set; the list must not be null, because OnEnable
    /// and every handler iterate it without a check.
    /// </summary>
    [Space]
    [SerializeField]
    private List<DataButtonState> dataButttonsState;

    [Space]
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

    public Button Button { get { return button; } set { button = value; } }

    public List<DataButtonState> DataButttonsState { get { return dataButttonsState; } set { dataButttonsState = value; } }

    public bool OnNormal { get { return onNormal; } set { onNormal = value; } }

    public bool OnHover { get { return onHover; } set { onHover = value; } }

    public bool OnPressed { get { return onPressed; } set { onPressed = value; } }

    public bool OnDisabled { get { return onDisabled; } set { onDisabled = value; } }

    #endregion

    #region Methods

    /// <summary>
    /// Only the Button is looked up here, because the images come solely from the DataButtonState
    /// entries.
    /// </summary>
    private void Awake()
    {
        if (this.Button == null)
        {
            this.Button = this.GetComponent<Button>();
        }
    }

    /// <summary>
    /// Re-enabling puts every entry back to normal, or to disabled if Disabled was called earlier,
    /// and clears OnHover so a hover from before deactivation does not carry over.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < this.DataButttonsState.Count; i++)
        {
            if (this.OnDisabled)
            {
                this.DataButttonsState[i].SetDisableState();
            }
            else
            {
                this.DataButttonsState[i].SetNormalState();
            }
        }

        this.OnHover = false;
    }

    /// <summary>
    /// Setting OnPressed lets OnPointerEnter restore the pressed look on every entry if the pointer
    /// leaves and returns while held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            for (int i = 0; i < this.DataButttonsState.Count; i++)
            {
                this.DataButttonsState[i].SetPressedState();
            }

            this.OnPressed = true;

            AudioController.PlaySound(AudioKey.Click);
        }
    }

    /// <summary>
    /// Releasing while still over the button shows hover on all entries; releasing after leaving
    /// shows normal.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            if (this.OnHover)
            {
                for (int i = 0; i < this.DataButttonsState.Count; i++)
                {
                    this.DataButttonsState[i].SetHoverState();
                }
            }

            else
            {
                for (int i = 0; i < this.DataButttonsState.Count; i++)
                {
                    this.DataButttonsState[i].SetNormalState();
                }
            }

            this.OnPressed = false;
        }
    }

    /// <summary>
    /// Example: press, drag out (all entries normal), drag back in while held: OnPressed is still
    /// true, so all entries show pressed again.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            if (this.OnPressed)
            {
                for (int i = 0; i < this.DataButttonsState.Count; i++)
                {
                    this.DataButttonsState[i].SetPressedState();
                }
            }

            else
            {
                for (int i = 0; i < this.DataButttonsState.Count; i++)
                {
                    this.DataButttonsState[i].SetHoverState();
                }
            }

            this.OnHover = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!this.OnDisabled)
        {
            for (int i = 0; i < this.DataButttonsState.Count; i++)
            {
                this.DataButttonsState[i].SetNormalState();
            }

            this.OnHover = false;
        }
    }

    /// <summary>
    /// Resets every entry and all three flags, so a button disabled mid-press starts clean; the
    /// Button is null-checked before it is made interactable.
    /// </summary>
    public void Enabled()
    {
        for (int i = 0; i < this.DataButttonsState.Count; i++)
        {
            this.DataButttonsState[i].SetNormalState();
        }

        this.OnPressed = false;

        this.OnHover = false;

        this.OnDisabled = false;

        if (this.Button != null)
        {
            this.Button.interactable = true;
        }
    }

    /// <summary>
    /// After this, every pointer handler is skipped until Enabled is called, and OnEnable shows the
    /// disabled look.
    /// </summary>
    public void Disabled()
    {
        for (int i = 0; i < this.DataButttonsState.Count; i++)
        {
            this.DataButttonsState[i].SetDisableState();
        }

        this.OnDisabled = true;

        if (this.Button != null)
        {
            this.Button.interactable = false;
        }
    }

    /// <summary>
    /// Moves the scale at most 0.01 per frame between 1 and 1.1 on all axes, about 18 frames each
    /// way, and never ends by itself.
    /// </summary>
    public IEnumerator Pulsate()
    {
        bool growing = true;

        while(true)
        {
            if (growing)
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
