/*
 * Sets each option through the options window and checks that it takes effect at once, reaches the
 * saved players only when the window closes, and is read back on the next start.
 */
using Example;
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
    [Fact]
    public void OptionsApplyAndAreSavedWhenTheWindowCloses()
    {
        Host.Start();
        NewProfile("Ann");
        Options options = Options.Instance;
        Assert.Equal("Cursor", Engine.CursorTexture.name);
        Assert.Equal(32, Engine.CursorTexture.width);

        Do("call TitleController.EnableOptions");
        Assert.True(options.OptionsWindow.activeSelf);
        // Slider values 3 and 8 become volumes 0.3 and 0.8, so one slider step is a tenth of full
        // volume.
        Do("slide Options.MusicSlider 3", "slide Options.SoundSlider 8");
        Assert.Equal(0.3f, AudioController.Instance.MusicSource.volume, 4);
        Assert.Equal(0.8f, AudioController.Instance.SoundSource.volume, 4);
        Assert.True(AudioController.Instance.MusicSource.isPlaying);

        Do("toggle Options.FullScreenToggle off", "toggle Options.GameCursorToggle off", "call Options.SelectTexure 1");
        Assert.False(Screen.fullScreen);
        // Turning the game cursor off leaves no cursor texture at all.
        Assert.Null(Engine.CursorTexture);
        Assert.False(options.CellTexturesCheckmarks[0].activeSelf);
        Assert.True(options.CellTexturesCheckmarks[1].activeSelf);

        Do("call Options.EnableDifficultyWindow on");
        Assert.True(options.CasualModeToggle.isOn);
        Do("toggle Options.AdvancedModeToggle on");
        Assert.False(options.CasualModeToggle.isOn);
        Assert.Equal(Difficulty.Advenced, options.DifficultyMode);
        Assert.Equal(Localizator.GetText("options_advanced_discription_txt"), options.DifficultyDiscriptionText.text);

        // Before the window closes, the save still holds the old music volume of 0.5; closing it
        // writes every changed option, with Advenced stored as difficultyMode 2.
        Assert.Contains("\"musicVolume\":0.5", SavedPlayers());
        Do("call Options.EnableOptionsWindow off");
        Assert.Contains("\"difficultyMode\":2,\"isCustomCursor\":false,\"isFullscreen\":false", SavedPlayers());
        Assert.Contains("\"musicVolume\":0.3", SavedPlayers());
        Assert.Contains("\"selectedTextureIndex\":1,\"soundVolume\":0.8", SavedPlayers());

        // A new start reads the saved options back into the window's controls.
        Host.Start();
        Assert.Equal(3, Options.Instance.MusicSlider.value);
        Assert.False(Options.Instance.GameCursorToggle.isOn);
        Assert.True(Options.Instance.AdvancedModeToggle.isOn);
    }
}
