/*
 * Floating text that removes itself: Initialize sets the text, plays the enable animation and
 * schedules the object's destruction.
 */
using TMPro;
using UnityEngine;

public class GameplayAnimationText : MonoBehaviour
{
    [SerializeField] private Animator gameplayAnimator = null;
    [SerializeField] private TextMeshProUGUI animationText = null;

    public Animator GameplayAnimator { get => gameplayAnimator; set => gameplayAnimator = value; }
    public TextMeshProUGUI AnimationText { get => animationText; set => animationText = value; }

    public void Initialize(string text)
    {
        AnimationText.text = text;
        GameplayAnimator.Play("Gameplay Text Enable");
        // Invoke calls the private Destroy method below by name after 2 seconds, and that method
        // destroys the whole game object.
        Invoke("Destroy", 2);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
