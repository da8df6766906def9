/*
 * Chooses which tutorial page to show when its scene starts and reports the current page's
 * progress. In Awake it activates the first page in Pages that matches one of two cases. Either
 * the page matches the current level in world 1, or it has PageLevel 0 and the profile's one-time
 * general tutorial is still pending. Reset and Skip act on that chosen page.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    private static TutorialController instance;
    [SerializeField]
    private List<TutorialPage> pages;
    [SerializeField]
    private TutorialPage currentPage;

    #region GETTERS AND SETTERS
    public static TutorialController Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    public List<TutorialPage> Pages
    {
        get
        {
            return pages;
        }

        set
        {
            pages = value;
        }
    }

    public TutorialPage CurrentPage
    {
        get
        {
            return currentPage;
        }

        set
        {
            currentPage = value;
        }
    }
    #endregion

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < Pages.Count; i++)
        {
            // Pages are checked in list order and the first match wins. A PageLevel 0 page clears
            // IsTutorialActive and saves, so a profile sees it only once.
            if (Pages[i].PageLevel == PlayerController.Instance.CurrentPlayerData.CurrentLevel && PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1)
            {
                Pages[i].gameObject.SetActive(true);
                CurrentPage = Pages[i];
                break;
            }
            else if (Pages[i].PageLevel == 0 && PlayerController.Instance.CurrentPlayerData.IsTutorialActive)
            {
                Pages[i].gameObject.SetActive(true);
                CurrentPage = Pages[i];
                PlayerController.Instance.CurrentPlayerData.IsTutorialActive = false;
                PlayerController.Instance.SaveData();
                break;
            }
        }
    }

    public void Reset()
    {
        if (CurrentPage != null)
        {
            CurrentPage.Reset();
        }
    }

    /// <summary>
    /// Returns true while the page still has steps left. Any exception, including no page having
    /// been chosen in Awake, gives false.
    /// </summary>
    public bool TutorialIsActive()
    {
        try
        {
            return Instance.CurrentPage.CurrentStep < Instance.CurrentPage.PageSteps.Count;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the step to the count, then NextStep moves one past it, so ActivateStep hides every
    /// step and the page itself. With 4 steps, the index ends at 5.
    /// </summary>
    public void Skip()
    {
        CurrentPage.CurrentStep = CurrentPage.PageSteps.Count;
        CurrentPage.NextStep();
    }
}
