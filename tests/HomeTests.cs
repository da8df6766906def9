/*
 * Checks the home map for a new profile: the comics shown on the first visit and how they step the
 * tutorial, the wallpaper browser and its locks, and the map's objects, pages and background. Each
 * test reaches the map through Home, or through the same commands after editing the profile. It
 * drives the map with host commands or direct calls, then checks which objects are active and what
 * the Players file holds.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void TheComicsShowOnTheFirstVisitStepThroughTheirFramesAndRestartTheTutorial()
    {
        // On a new profile the first comics opens at frame 0 with its first text, and its achieved
        // state is saved at once.
        Home();
        Comics comics = The<Comics>();
        TutorialPage tutorial = TutorialController.Instance.CurrentPage;
        Assert.True(comics.Frames[0].activeSelf);
        Assert.Equal("Once upon a time the forest lost its colours.", comics.ComicsText.text);
        Assert.True(PlayerController.Instance.GetComicsState(1).Achieved);
        Assert.Contains("\"comicsStates\":[{\"achieved\":true,\"id\":1}]", SavedPlayers());

        // Each NextFrame shows the next frame and its text; stepping the tutorial page alongside
        // moves it to step 1.
        Do("call Comics.NextFrame", "call TutorialPage.NextStep");
        Assert.True(comics.Frames[1].activeSelf);
        Assert.Equal("The owl found a box of paints.", comics.ComicsText.text);
        Assert.Equal(1, tutorial.CurrentStep);

        // Past the last frame the comics component compares equal to null, and the tutorial is
        // back at step 0 with its first step shown.
        Do("call Comics.NextFrame", "call Comics.NextFrame");
        Assert.True(comics == null);
        Assert.Equal(0, tutorial.CurrentStep);
        Assert.True(tutorial.PageSteps[0].gameObject.activeSelf);

        // After a level and a return home, the rebuilt Home scene holds no Comics, even among
        // inactive objects.
        Do("call HomeController.OpenLevel 1", "call MenuWindow.ToHome");
        Assert.Empty(Object.FindObjectsOfType(typeof(Comics), true));
    }

    [Fact]
    public void WallpapersAreBrowsedAndLockedUntilTheirWorldOpens()
    {
        Home();
        WallpaperController wallpapers = The<WallpaperController>();
        // The window opens on the first wallpaper, unlocked, with Previous disabled and Next
        // enabled.
        Do("call WallpaperController.EnableWallpaperWindow on");
        Assert.Equal(wallpapers.Backgrounds[0], wallpapers.BackgroundImage.sprite);
        Assert.False(wallpapers.LockBackgroundObject.activeSelf);
        Assert.True(wallpapers.PreviousButton.OnDisabled);
        Assert.False(wallpapers.NextButton.OnDisabled);

        // After two Next clicks the image is Backgrounds[1] and Next is disabled. Its world is
        // still closed, so the lock shows and the set button is hidden.
        Do("click Next Wallpaper", "click Next Wallpaper");
        Assert.Equal(wallpapers.Backgrounds[1], wallpapers.BackgroundImage.sprite);
        Assert.True(wallpapers.LockBackgroundObject.activeSelf);
        Assert.False(wallpapers.SetWallpaperButton.activeSelf);
        Assert.False(wallpapers.PreviousButton.OnDisabled);
        Assert.True(wallpapers.NextButton.OnDisabled);

        // With every level open, closing and reopening the window updates the lock, so the same
        // wallpaper is now unlocked and can be set.
        PlayerController.Instance.CurrentPlayerData.LevelsData.ForEach(level => level.IsOpen = true);
        Do("call WallpaperController.EnableWallpaperWindow off", "call WallpaperController.EnableWallpaperWindow on", "click Next Wallpaper");
        Assert.False(wallpapers.LockBackgroundObject.activeSelf);
        Assert.True(wallpapers.SetWallpaperButton.activeSelf);
    }

    [Fact]
    public void TheMapShowsTheProfilesObjectsTheCurrentWorldAndTurnsItsPages()
    {
        // The profile is edited before Play, so the map is built from it: only object 2, achieved
        // here, is shown. OpenObject 3 then shows object 3 and saves its state.
        Host.Start();
        NewProfile("Ann");
        PlayerData player = PlayerController.Instance.CurrentPlayerData;
        player.ObjectsStates[1].Achieved = true;
        player.LevelsData.ForEach(level => level.IsOpen = true);
        Do("call TitleController.Play", "call TitleController.EnableDifficultyWindow off", "call TitleController.Play");
        HomeController home = HomeController.Instance;
        Assert.Equal(new[] { false, true, false }, home.Objects.Select(homeObject => homeObject.gameObject.activeSelf));
        Do("call HomeController.OpenObject 3");
        Assert.True(home.Objects[2].gameObject.activeSelf);
        Assert.Contains("{\"achieved\":true,\"id\":3}", SavedPlayers());

        // From page 0 with Previous disabled, NextPage slides the page one screen width left to
        // -1920 and disables Next, and PreviousPage brings it back to zero.
        PagesSwitcher pages = home.PagesSwitcher;
        Assert.True(pages.PreviousPageButton.OnDisabled);
        Do("call PagesSwitcher.NextPage");
        Assert.Equal(new Vector3(-1920, 0, 0), pages.Page.transform.localPosition);
        Assert.False(pages.PreviousPageButton.OnDisabled);
        Assert.True(pages.NextPageButton.OnDisabled);
        Do("call PagesSwitcher.PreviousPage");
        Assert.Equal(Vector3.zero, pages.Page.transform.localPosition);
        // SetPage jumps straight to page 1, the last page, so Next is disabled.
        Do("call PagesSwitcher.SetPage 1");
        Assert.Equal(1, pages.CurrentPage);
        Assert.True(pages.NextPageButton.OnDisabled);
        // the pager switched off and on while a page moves finishes the move
        pages.PreviousPage();
        pages.gameObject.SetActive(false);
        pages.gameObject.SetActive(true);
        // A zero wait is enough for the interrupted move to end back at zero.
        Do("wait 0");
        Assert.Equal(Vector3.zero, pages.Page.transform.localPosition);

        // The map's background starts as Backgrounds[0]. After level 3 is opened and the map is
        // reloaded, it is Backgrounds[1], read from the new scene's controller, since returning
        // home builds a new one.
        BackgroundController background = The<BackgroundController>();
        Assert.Equal(background.Backgrounds[0], background.BackgroundImage.sprite);
        Do("call HomeController.OpenLevel 3", "call MenuWindow.ToHome");
        background = The<BackgroundController>();
        Assert.Equal(background.Backgrounds[1], background.BackgroundImage.sprite);
    }
}
