/*
 * Shows a short localized text through the gameplay animator. It has fixed messages for color and
 * level completion, plus one of three random messages that never repeats twice in a row. Whichever
 * instance runs Awake last becomes the static Instance.
 */
using TMPro;
using UnityEngine;

public class GameplayAnimationController : MonoBehaviour
{
    [SerializeField] private Animator gameplayAnimator = null;
    [SerializeField] private TextMeshProUGUI animationText = null;

    private static GameplayAnimationController instance;
    [HideInInspector] private int lastRandomText = 0;

    public static GameplayAnimationController Instance { get => instance; set => instance = value; }
    public Animator GameplayAnimator { get => gameplayAnimator; set => gameplayAnimator = value; }
    public TextMeshProUGUI AnimationText { get => animationText; set => animationText = value; }
    public int LastRandomText { get => lastRandomText; set => lastRandomText = value; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The text is set before the state plays, so the animation starts with the new message. The
    /// default empty string clears the text.
    /// </summary>
    public void EnableAnimation(string text = "")
    {
        AnimationText.text = text;
        GameplayAnimator.Play("Gameplay Text Enable");
    }

    public void ColorCompleteAnimation()
    {
        EnableAnimation(Localizator.GetText("game_color_complete_txt"));
    }

    public void RandomAnimationText()
    {
        EnableAnimation(Localizator.GetText("game_animation_" + GetRandom().ToString()+ "_txt"));
    }

    public void LevelCompleteAnimation()
    {
        EnableAnimation(Localizator.GetText("game_level_complite_txt"));
    }

    public int GetRandom()
    {
        // Integer Random.Range excludes its upper bound, so the values are 1 to 3.
        int random = Random.Range(1, 4);
        // Rerolls recursively until the value differs from the previous pick. LastRandomText
        // starts at 0, so the first call accepts any value.
        if(random == LastRandomText)
        {
            return GetRandom();
        }

        LastRandomText = random;
        return random;
    }
}
