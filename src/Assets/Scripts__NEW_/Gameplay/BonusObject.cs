/*
 * Shows a short-lived bonus marker over a cell. Initialize picks a sprite from the type code and
 * shows or hides the coin count text. It then schedules the object's own destruction 1.5 seconds
 * later through Invoke. For type 1, one of two hint sprites is chosen at random; for type 2, the
 * coin sprite and the given amount are shown.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BonusObject : MonoBehaviour
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    [SerializeField] private Image objectImage; // изображение, появляющееся над ячейкой
    [SerializeField] private TextMeshProUGUI coinsAmountText; // текст с количеством монеток

    [SerializeField] private Sprite hint1Sprite; // спрайт 1-й подсказки
    [SerializeField] private Sprite hint2Sprite; // спрайт 2-й подсказки
    [SerializeField] private Sprite coinsSprite; // спрайт монеток

    [SerializeField] private Animator currentAnimator; // текущий аниматор

    #endregion

    #region Getting/Setting

    public Image ObjectImage
    {
        get { return objectImage; }
        set { objectImage = value; }
    }

    public TextMeshProUGUI CoinsAmountText
    {
        get { return coinsAmountText; }
        set { coinsAmountText = value; }
    }

    public Sprite Hint1Sprite
    {
        get { return hint1Sprite; }
        set { hint1Sprite = value; }
    }

    public Sprite Hint2Sprite
    {
        get { return hint2Sprite; }
        set { hint2Sprite = value; }
    }

    public Sprite CoinsSprite
    {
        get { return coinsSprite; }
        set { coinsSprite = value; }
    }

    public Animator CurrentAnimator
    {
        get { return currentAnimator; }
        set { currentAnimator = value; }
    }

    #endregion

    // ============================= ### Other Methods ### =============================

    /// <summary>
    /// Устанавливает изображение и текст объекта
    /// </summary>
    /// <param name="type">Тип объекта (1 - random, 2 - coins)</param>
    /// <param name="coinsAmount">Количество монет</param>
    public void Initialize(int type, int coinsAmount)
    {
        // Any type other than 1 or 2 changes nothing and schedules no destruction, so the object
        // stays in the scene until something else removes it.
        if (type == 1) // random
        {
            // The int overload of Random.Range excludes its upper bound, so this returns 1 or 2
            // with equal odds: 1 picks the first hint sprite and 2 the second.
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                ObjectImage.sprite = Hint1Sprite;
                CoinsAmountText.gameObject.SetActive(false);
                // Invoke finds the method by its name string, so renaming the private Destroy
                // method below would silently stop the self-destruction without a compile error.
                Invoke("Destroy", 1.5f);
            }
            else
            {
                ObjectImage.sprite = Hint2Sprite;
                CoinsAmountText.gameObject.SetActive(false);
                Invoke("Destroy", 1.5f);
            }
        }
        else if (type == 2) // coins
        {
            ObjectImage.sprite = CoinsSprite;
            CoinsAmountText.gameObject.SetActive(true);
            CoinsAmountText.text = coinsAmount.ToString();
            Invoke("Destroy", 1.5f);
        }
    }

    /// <summary>
    /// Уничтожает бонусный объект
    /// </summary>
    private void Destroy()
    {
        // Inside this parameterless method the call with a GameObject argument resolves to
        // UnityEngine.Object.Destroy, not back to this method, so it does not recurse.
        Destroy(gameObject);
    }
}
