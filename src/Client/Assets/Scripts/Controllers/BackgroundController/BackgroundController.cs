/*
 * Shows the background sprite for the player's current world on an Image, taking it from a list
 * indexed by world number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Image bakcgroundImage;

    [SerializeField]
    private List<Sprite> backgrounds;

    #endregion

    #region Properties

    public Image BackgroundImage { get { return bakcgroundImage; } set { bakcgroundImage = value; } }

    public List<Sprite> Backgrounds { get { return backgrounds; } set { backgrounds = value; } }
    
    #endregion

    #region Methods

    void Start()
    {
        // Worlds count from 1, so world 1 picks Backgrounds[0] and world 3 picks Backgrounds[2];
        // the list needs at least CurrentWorld entries.
        this.BackgroundImage.sprite = Backgrounds[PlayerController.Instance.CurrentPlayerData.CurrentWorld - 1];
    }

    /// <summary>
    /// Repeats the lookup on every re-activation, so the background follows a world change while
    /// the object was hidden.
    /// </summary>
    void OnEnable()
    {
        this.BackgroundImage.sprite = Backgrounds[PlayerController.Instance.CurrentPlayerData.CurrentWorld - 1];
    }
    #endregion
}
