/*
 * Drives level 1 (level 3 for the cheats) through scripted input commands and checks hints, coin
 * and combo rewards, cross and background modes, the tutorial, the menu and pause, and the key
 * cheats. Drag commands take one-based row and column numbers, and the asserts read them back as
 * zero-based Cells indices, so "drag 6 1" is checked at Cells[5][0]. Most tests skip the tutorial
 * first, because mistakes are not counted while it runs.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Hints, coins, modes, the tutorial, the pause and the cheats, inside a level.
public class LevelToolsTests : GameTest
{
    /// <summary>
    /// Counts the finished cells of the level's current colour across every row; after the first
    /// hint has been used, this is 1.
    /// </summary>
    private static int Done(GameplayController level) => level.Cells.SelectMany(row => row).Count(cell => cell.IsDone && cell.MyColor == level.CurrentColor);

    [Fact]
    public void HintsSolveCellsThenCoolDownAndABonusHalvesTheCooldown()
    {
        GameplayController level = Level(1);
        // Seeds Unity's random generator before any hint runs, so the random choices behind the
        // hint and the later bonus repeat on every run.
        Random.InitState(0);
        Do("call TutorialController.Skip", "call Hint#1.Use");
        Assert.Equal(1, Done(level));
        Hint first = level.Hints[0];
        // A used hint stays enabled with its Front overlay showing while it cools down; the
        // overlay's fillAmount is the remaining cooldown that the bonus check reads later.
        Assert.True(first.enabled && first.Front.gameObject.activeSelf);

        // The second hint does not solve a cell at once: it opens its HintWindow and waits for a
        // cell to be picked, while the first hint is still cooling down.
        Do("call Hint#2.Use");
        Assert.True(first.enabled);
        Assert.True(level.Hints[1].HintWindow.activeSelf);
        // Picking row 4, column 2 through the window finishes Cells[3][1] and Cells[3][2] and
        // blocks the cells above, below and to the left of the first one, then closes the window
        // and leaves the second hint cooling down.
        Do("drag 4 2");
        Assert.True(level.Cells[3][1].IsDone && level.Cells[3][2].IsDone);
        Assert.True(level.Cells[2][1].BlockObject.activeSelf && level.Cells[4][1].BlockObject.activeSelf && level.Cells[3][0].BlockObject.activeSelf);
        Assert.False(level.Hints[1].HintWindow.activeSelf);
        Assert.True(level.Hints[1].enabled);

        // the eighth cell done gives a bonus (for this seed) that halves what is left of each cooldown
        float left = first.Front.fillAmount;
        Do("drag 7 1 7 10");
        // The lower bound of 0.01 shows that the bonus halved the cooldown without clearing it.
        Assert.InRange(first.Front.fillAmount, 0.01f, left / 2);
        // Two more seconds end the first cooldown: the hint turns off, its overlay hides and the
        // HintReady sound becomes the sound source's clip.
        Do("wait 2");
        Assert.False(first.enabled);
        Assert.False(first.Front.gameObject.activeSelf);
        Assert.Equal(AudioController.Instance.Sounds[(int)AudioKey.HintReady], AudioController.Instance.SoundSource.clip);

        // Calling Decide directly on the cell at row 10, column 6 reveals its colour object and
        // hides its block object.
        Cell brown = level.Cells[9][5];
        brown.Decide();
        Assert.True(brown.ColorObject.activeSelf && !brown.BlockObject.activeSelf);
    }

    [Fact]
    public void CellsDoneEarnCoinsAndTwelveInARowShowAComboText()
    {
        GameplayController level = Level(1);
        // While the tutorial still runs, finishing cells on row 1 earns no coins.
        Do("drag 1 5 1 6");
        Assert.Equal(0, level.CoinsOnLevel);

        // Once the tutorial is skipped, the drag over row 2, columns 4 to 7, raises CoinsOnLevel
        // to 10, and the coin text mirrors it.
        Do("call TutorialController.Skip", "drag 2 4 2 7");
        Assert.Equal(10, level.CoinsOnLevel);
        Assert.Equal("10", level.CoinsOnLevelText.text);

        // No GameplayAnimationText exists after the row 3 drag; the longer drag over row 4 creates
        // one, and since its text comes from three phrases, the assert accepts any of them.
        Do("drag 3 3 3 8");
        Assert.Empty(Object.FindObjectsOfType(typeof(GameplayAnimationText), false));
        Do("drag 4 2 4 9");
        GameplayAnimationText combo = The<GameplayAnimationText>();
        Assert.Contains(combo.AnimationText.text, new[] { "Great!", "Wonderful!", "Keep going!" });
    }

    [Fact]
    public void CrossModeTheBackgroundViewAndTheCellTexture()
    {
        GameplayController level = Level(1);
        // Cross mode swaps the cursor texture, and a drag in it blocks the cell: this costs
        // nothing at row 6, column 1 but counts one mistake at row 6, column 2.
        Do("call TutorialController.Skip", "call GameplayController.EnableCrossMode on");
        Assert.Equal("Cursor Cross Mode", Engine.CursorTexture.name);
        Do("drag 6 1");
        Assert.True(level.Cells[5][0].BlockObject.activeSelf);
        Assert.Equal(0, level.MistakesCount);
        Do("drag 6 2");
        Assert.Equal(1, level.MistakesCount);

        // With cross mode off, a drag marked "right" still blocks row 6, column 10, and a plain
        // drag finishes row 6, column 3.
        Do("call GameplayController.EnableCrossMode off", "drag 6 10 right");
        Assert.Equal("Cursor", Engine.CursorTexture.name);
        Assert.True(level.Cells[5][9].BlockObject.activeSelf);
        Do("drag 6 3");
        Assert.True(level.Cells[5][2].IsDone);

        // The background view hides the grid and the GUI panel and shows the back-to-game text; a
        // left button held for one frame and then released brings both back.
        Do("call GameplayController.EnableBackground on");
        Assert.False(level.GridMainObject.activeSelf || level.GuiPanelObject.activeSelf);
        Assert.True(level.BackToGameplayTextObject.activeSelf);
        Engine.SetMouseButton(0, true);
        Engine.Frame();
        Engine.SetMouseButton(0, false);
        Assert.True(level.GridMainObject.activeSelf && level.GuiPanelObject.activeSelf);

        // Selecting texture 1 puts CellTextures[1] on the colour image of every cell.
        Do("call Options.SelectTexure 1");
        Assert.All(level.Cells.SelectMany(row => row), cell => Assert.Same(level.CellTextures[1], cell.ColorImage.sprite));
    }

    [Fact]
    public void TheTutorialShowsItsStepsAndMistakesDoNotCountWhileItRuns()
    {
        GameplayController level = Level(1);
        // Level 1 opens on tutorial page 1 with its first step shown; NextStep hides that step and
        // shows the next one.
        TutorialPage page = TutorialController.Instance.CurrentPage;
        Assert.Equal(1, page.PageLevel);
        Assert.True(page.PageSteps[0].gameObject.activeSelf);
        Do("call TutorialPage.NextStep");
        Assert.False(page.PageSteps[0].gameObject.activeSelf);
        Assert.True(page.PageSteps[1].gameObject.activeSelf);

        // Row 1, column 1 is a wrong cell: dragged during the tutorial it adds no mistake and
        // shows no mistake mark, but dragged again after Skip it counts one.
        Do("drag 1 1");
        Assert.Equal(0, level.MistakesCount);
        Assert.False(level.Cells[0][0].MistakeObject.activeSelf);

        Do("call TutorialController.Skip");
        Assert.False(page.gameObject.activeSelf);
        Do("drag 1 1");
        Assert.Equal(1, level.MistakesCount);
    }

    [Fact]
    public void TheMenuContinuesRestartsAndGoesHomeAndLosingFocusPauses()
    {
        GameplayController level = Level(1);
        // While the main menu window is open, a drag over row 1, columns 5 to 6 leaves Cells[0][4]
        // unfinished; after Contineu, the same drag finishes it.
        Do("call TutorialController.Skip", "call MenuWindow.EnableMainWindow on", "drag 1 5 1 6");
        Assert.False(level.Cells[0][4].IsDone);
        Do("call MenuWindow.Contineu", "drag 1 5 1 6");
        Assert.True(level.Cells[0][4].IsDone);

        // Losing focus creates one WindowPause and stops the music; regaining focus and destroying
        // it leaves none, even counting inactive objects, and the music plays again.
        Do("focus off");
        Assert.NotNull(Object.FindObjectsOfType(typeof(WindowPause), false).SingleOrDefault());
        Assert.False(AudioController.Instance.MusicSource.isPlaying);
        Do("focus on", "call WindowPause.Destroy");
        Assert.Empty(Object.FindObjectsOfType(typeof(WindowPause), true));
        Assert.True(AudioController.Instance.MusicSource.isPlaying);
        Assert.False(Game.AnyWindowActive);

        // Restart replaces GameplayController.Instance with a new level whose Cells[0][4] starts
        // unfinished, and ToHome loads the Home scene.
        Do("call MenuWindow.EnableMainWindow on", "call MenuWindow.Restart");
        Assert.NotSame(level, GameplayController.Instance);
        Assert.False(GameplayController.Instance.Cells[0][4].IsDone);

        Do("call MenuWindow.EnableMainWindow on", "call MenuWindow.ToHome");
        Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CheatsWorkOnlyWithTheirFile()
    {
        Host.Start();
        Assert.Empty(Object.FindObjectsOfType(typeof(Cheats), true));

        // Writing a Cheats file into the copied data and starting again turns the cheats on; Play,
        // closing the difficulty window and Play again reach Home for the new profile.
        File.WriteAllText(Path.Combine(CopyData(), "Cheats"), "");
        Host.Start();
        NewProfile("Ann");
        Do("call TitleController.Play", "call TitleController.EnableDifficultyWindow off", "call TitleController.Play");
        PlayerData player = PlayerController.Instance.CurrentPlayerData;
        // On Home, Keypad2 grants 5000, Keypad3 shows every home object, Keypad0 three-stars the
        // first level and opens only the second, and Keypad1 opens and three-stars all levels.
        Do("key Keypad2");
        Assert.Equal(5000, player.CurrencyQuantity);
        Do("key Keypad3");
        Assert.All(HomeController.Instance.Objects, homeObject => Assert.True(homeObject.gameObject.activeSelf));
        Do("key Keypad0");
        Assert.Equal(3, player.LevelsData[0].StarsCount);
        Assert.True(player.LevelsData[1].IsOpen);
        Assert.False(player.LevelsData[2].IsOpen);
        Do("key Keypad1");
        Assert.All(player.LevelsData, level => Assert.True(level.IsOpen && level.StarsCount == 3));

        // Inside level 3, a second Keypad2 grant makes currency minus the level's own coins equal
        // 10000, and Keypad0 shows the Finish within five seconds.
        Do("call HomeController.OpenLevel 3", "key Keypad2", "key Keypad0", "wait 5");
        Assert.Equal(10000, player.CurrencyQuantity - GameplayController.Instance.CoinsOnLevel);
        Assert.True(GameplayController.Instance.Finish.gameObject.activeSelf);

        // Keypad9 returns to Title with no players left and the create-profile window open.
        Do("key Keypad9");
        Assert.Equal(Scenes.Title, SceneManager.GetActiveScene().name);
        Assert.Empty(PlayerController.Instance.Players);
        Assert.True(PlayerController.Instance.CreatePlayerWindow.activeSelf);
    }
}
