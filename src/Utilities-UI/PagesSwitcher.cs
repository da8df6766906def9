/*
 * Scrolls a page container between evenly spaced local positions and keeps the next and previous
 * buttons in step with the current page. Page n sits at StartPagePosition plus StepPagePosition
 * times n, and MovePages slides there by Speed units per frame while MovingPage is true. NextPage
 * and PreviousPage are ignored during a slide, while LastPage and ResetPage stop it and jump at
 * once. The setters clamp CurrentPage and MaxPages at zero.
 */
using UnityEngine;
using System.Collections;

public class PagesSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject page;
    [SerializeField]
    private int currentPage;
    [SerializeField]
    private int maxPages;
    [SerializeField]
    private Vector3 startPagePosition;
    [SerializeField]
    private Vector3 stepPagePosition;
    [SerializeField]
    private float speed;
    /// <summary>
    /// Serves as a lock: true while MovePages runs, and checked by NextPage and PreviousPage before
    /// they change the page.
    /// </summary>
    [SerializeField]
    private bool movingPage;
    [SerializeField]
    private ButtonState nextPageButton;
    [SerializeField]
    private ButtonState previousPageButton;

    public GameObject Page
    {
        get
        {
            return page;
        }
        set
        {
            page = value;
        }
    }
    public int CurrentPage
    {
        get
        {
            return currentPage;
        }
        set
        {
            currentPage = value;
            // Only the lower bound is enforced here; the upper bound against MaxPages is left to
            // the callers.
            if (currentPage < 0)
                currentPage = 0;
        }
    }
    public int MaxPages
    {
        get
        {
            return maxPages;
        }
        set
        {
            maxPages = value;
            if (maxPages < 0)
                maxPages = 0;
        }
    }
    public Vector3 StartPagePosition
    {
        get
        {
            return startPagePosition;
        }
        set
        {
            startPagePosition = value;
        }
    }
    public Vector3 StepPagePosition
    {
        get
        {
            return stepPagePosition;
        }
        set
        {
            stepPagePosition = value;
        }
    }
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }
    public bool MovingPage
    {
        get
        {
            return movingPage;
        }
        set
        {
            movingPage = value;
        }
    }
    public ButtonState NextPageButton
    {
        get
        {
            return nextPageButton;
        }
        set
        {
            nextPageButton = value;
        }
    }
    public ButtonState PreviousPageButton
    {
        get
        {
            return previousPageButton;
        }
        set
        {
            previousPageButton = value;
        }
    }

    // Методы
    private void OnEnable()
    {
        // If a slide was cut off while MovingPage was still true, this restarts it toward the
        // current page so the flag is cleared on arrival.
        if (MovingPage)
            StartCoroutine(MovePages(StartPagePosition + (StepPagePosition * CurrentPage)));
        // Button rule shared with both SetPage overloads: previous is off on page 0, next is off
        // on the last page, and both are off with no pages. Example: MaxPages 3 and CurrentPage 1
        // enables both.
        if (MaxPages > 0)
        {
            if (CurrentPage == 0)
                PreviousPageButton.Disabled();
            else
                PreviousPageButton.Enabled();
            if (CurrentPage == (MaxPages - 1))
                NextPageButton.Disabled();
            else
                NextPageButton.Enabled();
        }
        else
        {
            PreviousPageButton.Disabled();
            NextPageButton.Disabled();
        }
    }
    /// <summary>
    /// Метод переключения на следующую страницу
    /// </summary>
    public void NextPage()
    {
        if (MovingPage == false)
        {
            CurrentPage++;
            // Example: MaxPages 3 on page 2 increments to 3, is pulled back to 2, and SetPage
            // reruns the slide to the same spot. With MaxPages 0 this branch sets -1, which the
            // CurrentPage setter turns into 0.
            if (CurrentPage > (MaxPages - 1) && MaxPages >= 0)
                CurrentPage = MaxPages - 1;
            else if (MaxPages == 0)
                CurrentPage = 0;
            SetPage(CurrentPage);
        }
    }
    /// <summary>
    /// Метод переключения на предыдущую страницу
    /// </summary>
    public void PreviousPage()
    {
        if (MovingPage == false)
        {
            CurrentPage--;
            if (CurrentPage < 0)
                CurrentPage = 0;
            SetPage(CurrentPage);
        }
    }
    /// <summary>
    /// Метод переключения на последнюю страницу
    /// </summary>
    public void LastPage()
    {
        StopAllCoroutines();
        MovingPage = false;
        // With MaxPages 0 this gives -1, which the setter turns into 0; the buttons are still set
        // as for a multi-page last page.
        CurrentPage = MaxPages - 1;
        PreviousPageButton.Enabled();
        NextPageButton.Disabled();
        // Jumps without animating; the slide was stopped above, so MovingPage had to be cleared by
        // hand.
        Page.transform.localPosition = StartPagePosition + (StepPagePosition * CurrentPage);
    }
    /// <summary>
    /// Метод переключения на первую страницу(одвигает страницы на первоначальную позицию)
    /// </summary>
    public void ResetPage()
    {
        StopAllCoroutines();
        MovingPage = false;
        CurrentPage = 0;
        PreviousPageButton.Disabled();
        NextPageButton.Enabled();
        Page.transform.localPosition = StartPagePosition;
    }
    /// <summary>
    /// Метод переключения на текущую страницу, позволяет устанавливать нужную страницу 0, 1, 2 и т д для плавного переключения на страницы от первой в двух направлениях
    /// </summary>
    public void SetPage()
    {
        // Slides to whatever CurrentPage already holds, so it follows a direct assignment to
        // CurrentPage.
        StartCoroutine(MovePages(StartPagePosition + (StepPagePosition * CurrentPage)));
        if (MaxPages > 0)
        {
            if (CurrentPage == 0)
                PreviousPageButton.Disabled();
            else
                PreviousPageButton.Enabled();
            if (CurrentPage == (MaxPages - 1))
                NextPageButton.Disabled();
            else
                NextPageButton.Enabled();
        }
        else
        {
            PreviousPageButton.Disabled();
            NextPageButton.Disabled();
        }
    }
    /// <summary>
    /// Метод переключения на указанную страницу, позволяет устанавливать нужную страницу 0, 1, 2 и т д для плавного переключения на страницы от первой в двух направлениях
    /// </summary>
    public void SetPage(int page)
    {
        // Starts a new slide without stopping a running one; NextPage and PreviousPage avoid
        // overlap by checking MovingPage first.
        CurrentPage = page;
        StartCoroutine(MovePages(StartPagePosition + (StepPagePosition * page)));
        if (MaxPages > 0)
        {
            if (CurrentPage == 0)
                PreviousPageButton.Disabled();
            else
                PreviousPageButton.Enabled();
            if (CurrentPage == (MaxPages - 1))
                NextPageButton.Disabled();
            else
                NextPageButton.Enabled();
        }
        else
        {
            PreviousPageButton.Disabled();
            NextPageButton.Disabled();
        }
    }
    /// <summary>
    /// Метод передвижения страниц во время переключения
    /// </summary>
    public IEnumerator MovePages(Vector3 finishPosition)
    {
        // Set before the first step and cleared only when the target is reached exactly; a stopped
        // coroutine leaves it true.
        MovingPage = true;
        while (Page.transform.localPosition != finishPosition)
        {
            // Speed is local units per frame and must be positive for the loop to end.
            Page.transform.localPosition = Vector3.MoveTowards(Page.transform.localPosition, finishPosition, Speed);
            yield return null;
        }
        MovingPage = false;
    }
}
