/*
 * Checks the title screen for a new profile: the greeting, the difficulty choice that the first
 * Play asks for and that is saved only when its window closes, and the exit confirmation.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void TheFirstPlayAsksForADifficultyThenPlayGoesHome()
    {
        Host.Start();
        NewProfile("Ann");
        TitleController title = TitleController.Instance;
        Assert.Equal("Welcome, Ann!", title.WelcomeText.text);
        // The title animation plays "Idle" on track 0.
        Assert.Equal("Idle", title.SkeletonAnimation.AnimationState.GetCurrent(0).Animation.Name);

        Do("call TitleController.Play");
        Assert.True(title.DifficultyWindow.activeSelf);
        Assert.True(title.CasualModeToggle.isOn);
        Assert.Equal(Difficulty.Casual, Options.Instance.DifficultyMode);
        Assert.Equal(Localizator.GetText("options_casual_discription_txt"), title.DifficultyDiscriptionText.text);

        // Choosing Advanced changes DifficultyMode at once, but the save keeps Casual's 0 until
        // the window closes and writes 2.
        Do("toggle TitleController.AdvancedModeToggle on");
        Assert.False(title.CasualModeToggle.isOn);
        Assert.Equal(Difficulty.Advenced, Options.Instance.DifficultyMode);
        Assert.Contains("\"difficultyMode\":0", SavedPlayers());
        Do("call TitleController.EnableDifficultyWindow off");
        Assert.Contains("\"difficultyMode\":2", SavedPlayers());

        // With a difficulty already chosen, Play now loads Home instead of asking again.
        Do("call TitleController.Play");
        Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ExitAsksThenQuits()
    {
        Host.Start();
        NewProfile("Ann");

        Do("call TitleController.EnableExitWindow on");
        Assert.True(TitleController.Instance.ExitWindow.activeSelf);
        // Opening the exit window alone does not quit; only ExitGame requests it.
        Assert.False(Engine.QuitRequested);
        Do("call TitleController.ExitGame");
        Assert.True(Engine.QuitRequested);
    }
}
