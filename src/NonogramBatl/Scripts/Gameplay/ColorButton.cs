/*
 * Handles one palette color in a nonogram: the color is the tint of its image, and the button can
 * be unlocked, marked done and selected. Selecting it with EnableColor makes it the
 * GameplayController's current color. It then shows only the clue-number sets of that color and
 * resets cell blocking. Next it blocks every row and column that holds no cell of this color, and
 * finally asks the controller to recheck the clues. Update reads the shared current color every
 * frame, so the highlight follows whichever button was selected last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour
{
    [SerializeField] private Button currentButton = null;
    [SerializeField] private Image colorImage = null;

    [SerializeField] private GameObject activeImage = null;
    [SerializeField] private GameObject doneImage = null;
    [SerializeField] private GameObject lockImage = null;

    [SerializeField] private bool isDone = false;

    public Button CurrentButton { get => currentButton; set => currentButton = value; }
    public Image ColorImage { get => colorImage; set => colorImage = value; }
    GameObject ActiveImage { get => activeImage; set => activeImage = value; }
    public GameObject DoneImage { get => doneImage; set => doneImage = value; }
    public GameObject LockImage { get => lockImage; set => lockImage = value; }
    /// <summary>
    /// Setting IsDone also shows or hides the done marker. Assign through this property rather than
    /// the field, so that the flag and the marker stay in step.
    /// </summary>
    public bool IsDone { get => isDone; 
        set 
        { 
            isDone = value;
            doneImage.SetActive(isDone);
        } 
    }
    /// <summary>
    /// The color lives only in the image tint. Matching against the controller's CurrentColor and
    /// against clue or cell colors uses exact Color equality.
    /// </summary>
    public Color MyColor { get => colorImage.color; set => colorImage.color = value; }


    private void Update()
    {
        // The highlight is on only while this color is current and not done. A done color stays
        // unhighlighted even if it is still current.
        activeImage.SetActive(GameplayController.Instance.CurrentColor == MyColor && IsDone == false);
    }

    /// <summary>
    /// Unlocks the button by re-enabling the Button component and hiding the lock overlay. It does
    /// not change IsDone.
    /// </summary>
    public void ActivateColor()
    {
        currentButton.enabled = true;
        lockImage.SetActive(false);
    }

    public void EnableColor()
    {
        // A done color cannot be selected again. The early return leaves the current color and the
        // board untouched.
        if(IsDone == true)
        {
            return;
        }

        GameplayController.Instance.CurrentColor = MyColor;

        for (int i = 0; i < GameplayController.Instance.ColorsNumbersLeft.Count; i++)
        {
            if (GameplayController.Instance.ColorsNumbersLeft[i].MyColor != MyColor)
            {
                GameplayController.Instance.ColorsNumbersLeft[i].DisableNumbers();
            }
            else
            {
                GameplayController.Instance.ColorsNumbersLeft[i].EnableNumbers();
            }
        }

        for (int i = 0; i < GameplayController.Instance.ColorsNumbersUp.Count; i++)
        {
            if (GameplayController.Instance.ColorsNumbersUp[i].MyColor != MyColor)
            {
                GameplayController.Instance.ColorsNumbersUp[i].DisableNumbers();
            }
            else
            {
                GameplayController.Instance.ColorsNumbersUp[i].EnableNumbers();
            }
        }

        // Every cell is first unblocked and then re-evaluated by CheckColorBlock. The row and
        // column passes below build on that fresh state.
        for (int i = 0; i < GameplayController.Instance.LinesCount; i++)
        {
            for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
            {
                GameplayController.Instance.Cells[i][j].DisableBlockCell();
                GameplayController.Instance.Cells[i][j].CheckColorBlock();
            }
        }

        for (int i = 0; i < GameplayController.Instance.LinesCount; i++)
        {
            int targetColorCell = 0;

            for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
            {
                if (GameplayController.Instance.Cells[i][j].MyColor == MyColor)
                {
                    targetColorCell++;
                }
            }

            // A row with no cell of this color is cleaned with CleanCell(false) and blocked. For
            // example, choosing red on a row whose cells are all blue blocks the whole row.
            if (targetColorCell == 0)
            {
                for (int j = 0; j < GameplayController.Instance.ColomnsCount; j++)
                {
                    GameplayController.Instance.Cells[i][j].CleanCell(false);
                    GameplayController.Instance.Cells[i][j].EnableBlockCell();
                }
            }
        }

        // This pass works like the row pass, but on columns. Cells is indexed [line][column], so
        // the column index goes second here.
        for (int i = 0; i < GameplayController.Instance.ColomnsCount; i++)
        {
            int targetColorCell = 0;

            for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
            {
                if (GameplayController.Instance.Cells[j][i].MyColor == MyColor)
                {
                    targetColorCell++;
                }
            }

            if (targetColorCell == 0)
            {
                for (int j = 0; j < GameplayController.Instance.LinesCount; j++)
                {
                    GameplayController.Instance.Cells[j][i].CleanCell(false);
                    GameplayController.Instance.Cells[j][i].EnableBlockCell();
                }
            }
        }

        // This runs last, so the clue checks see the blocking that was just applied.
        GameplayController.Instance.CheckNumbers();
    }

    public void PlaySound()
    {
        AudioController.PlaySound(AudioKey.Hit);
    }
}
