/*
 * Checks the start sequence: a full start passes through the Loader and Title scenes and, with no
 * profile, opens profile creation, while a bare load stops on the splash screens.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void WithNoProfileTheTitleOpensTheCreateProfileWindow()
    {
        Host.Start();

        // Carriage returns are stripped so that the recorded scene log compares the same whatever
        // line endings it uses.
        Assert.Equal("scene Loader\nscene Title\n", output.ToString().Replace("\r", ""));
        PlayerController players = PlayerController.Instance;
        Assert.True(players.CreatePlayerWindow.activeInHierarchy);
        Assert.Equal("Player", players.PlayerNameInputField.text);
        // With no profile yet, creating one is allowed and cancelling is not.
        Assert.True(players.PlayerCreateWindowButton.Button.interactable);
        Assert.False(players.PlayerCancelCreateWindowButton.Button.interactable);
        Assert.False(The<LoadingScreen>().gameObject.activeSelf);
    }

    [Fact]
    public void SplashScreensShowInTurnAndAKeySkipsOne()
    {
        Host.Load();
        SplashScreenController splash = The<SplashScreenController>();
        Assert.True(splash.SplashScreenObjects[0].activeSelf);

        // Three seconds alone do not move past the first splash screen; each Space press skips
        // one, and skipping the last reaches Title.
        Do("wait 3");
        Assert.True(splash.SplashScreenObjects[0].activeSelf);
        Do("key Space");
        Assert.False(splash.SplashScreenObjects[0].activeSelf);
        Assert.True(splash.SplashScreenObjects[1].activeSelf);
        Assert.Equal(Scenes.Loader, SceneManager.GetActiveScene().name);

        Do("key Space");
        Assert.Equal(Scenes.Title, SceneManager.GetActiveScene().name);
    }
}
