/*
 * Plays the first levels through the host's text commands and checks the gameplay controller after
 * each step: the grid's size, colours and clues, painted and mistaken cells, the finish and
 * gameover windows, the saved Players file and the level that follows. Each test starts from a
 * fresh Casual profile that Level in GameTest has already taken into the chosen level. Clues turns
 * one line's clue numbers into strings, so a whole line can be compared in one assert.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Level 1's two colours, in the order its colour buttons list them; later asserts compare
    /// against these instead of reading them back from the level.
    /// </summary>
    private static readonly Color Green = new Color(40, 160, 60, 255), Brown = new Color(140, 90, 40, 255);

    /// <summary>
    /// Maps each clue of the given row or column to its value, with a leading "-" when IsEnable is
    /// false. A struck 8 reads "-8", and a line with clues 1 and 2 where only the first is struck
    /// reads { "-1", "2" }.
    /// </summary>
    private static string[] Clues(ColorNumbers numbers, int line) => numbers.Numbers[line].Select(number => number.IsEnable ? number.MyValue : "-" + number.MyValue).ToArray();

    [Fact]
    public void ALevelIsPaintedColourByColourToTheFinishWindowThenNextOpensTheNextLevel()
    {
        // Level(1) makes a new profile, opens every level and calls OpenLevel 1, so the Gameplay
        // scene is already active here.
        GameplayController level = Level(1);
        Assert.Equal(Scenes.Gameplay, SceneManager.GetActiveScene().name);
        Assert.Equal((10, 10), (level.LinesCount, level.ColomnsCount));
        Assert.Equal(new[] { Green, Brown }, level.CurrentColors);
        Assert.Equal(Green, level.ColorButtons[0].MyColor);
        // A two-colour level still has a third button, shown locked; clicking it below as Colour 3
        // leaves Green current.
        Assert.True(level.ColorButtons[2].LockImage.activeSelf);
        Assert.Equal(Green, level.CurrentColor);
        // Index 0 of the clue lists goes with Green and index 1 with Brown: green row 0 has one
        // clue of 2, green column 1 has clues 1 and 2, and brown column 4 has a clue of 3.
        Assert.Equal(new[] { "2" }, Clues(level.ColorsNumbersLeft[0], 0));
        Assert.Equal(new[] { "1", "2" }, Clues(level.ColorsNumbersUp[0], 1));
        Assert.Equal(new[] { "3" }, Clues(level.ColorsNumbersUp[1], 4));

        Do("call TutorialController.Skip", "click Colour 3");
        Assert.Equal(Green, level.CurrentColor);
        Do("click Colour 2");
        Assert.Equal(Brown, level.CurrentColor);
        // A drag takes the start cell's row and column, then the end cell's, counted from 1.
        // Column 11 is past the 10 columns, so the host prints an error and paints nothing, not
        // even the in-grid start cell at row 1 column 5, which is Cells[0][4].
        Do("click Colour 1", "drag 1 5 1 11");
        Assert.Contains("error: row 1 col 11 is off the grid", output.ToString());
        Assert.False(level.Cells[0][4].IsDone);
        // Cells is indexed [row - 1][column - 1], so this drag paints Cells[0][4] and Cells[0][5],
        // and the row below stays unpainted.
        Do("drag 1 5 1 6");
        Assert.True(level.Cells[0][4].IsDone && level.Cells[0][5].IsDone);
        Assert.False(level.Cells[1][4].IsDone);

        // A one-cell drag on row 6 column 1, which is not green in the picture, counts as one
        // mistake. It shows the first cross and the cell's mistake mark, and it blocks the cell.
        Do("drag 6 1");
        Assert.Equal(1, level.MistakesCount);
        Assert.True(level.Mistakes[0].CrossObject.activeSelf);
        Assert.True(level.Cells[5][0].MistakeObject.activeSelf && level.Cells[5][0].IsBlock);

        // These six rows finish every green cell. The green button becomes done, Brown is selected
        // without a click, and the localized colour-complete text is shown.
        Do("drag 2 4 2 7", "drag 3 3 3 8", "drag 4 2 4 9", "drag 5 3 5 8", "drag 6 2 6 9", "drag 7 1 7 10");
        Assert.True(level.ColorButtons[0].IsDone);
        Assert.Equal(Brown, level.CurrentColor);
        Assert.Equal(Localizator.GetText("game_color_complete_txt"), GameplayAnimationController.Instance.AnimationText.text);

        // Columns 5 and 6 of rows 8 to 10 hold the brown cells; the finish window is open after a
        // 5 second wait. With one mistake the level earns two of three stars, its coins become the
        // player's currency, level 2 becomes current, and the level's record is written to the
        // Players file.
        Do("drag 8 5 10 5", "drag 8 6 10 6", "wait 5");
        Finish finish = level.Finish;
        Assert.True(finish.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, false }, finish.Stars.Select(star => star.activeSelf));
        Assert.Equal("Great", finish.LevelWindowNameText.text);
        Assert.Equal("Tree", finish.LevelNameText.text);
        Assert.Equal(level.CoinsOnLevel.ToString(), finish.CoinsCountText.text);
        PlayerData player = PlayerController.Instance.CurrentPlayerData;
        Assert.Equal(level.CoinsOnLevel, player.CurrencyQuantity);
        Assert.Equal(2, player.LevelsData[0].StarsCount);
        Assert.Equal(2, player.CurrentLevel);
        Assert.Contains("{\"id\":1,\"isOpen\":true,\"starsCount\":2}", SavedPlayers());

        // NextLevel builds a new gameplay controller for level 2, named by the key
        // world_1_level_2, with its own current colour.
        Do("call Finish.NextLevel");
        Assert.NotSame(level, GameplayController.Instance);
        Assert.Equal("Heart", Localizator.GetText("world_1_level_" + player.CurrentLevel));
        Assert.Equal(new Color(220, 40, 60, 255), GameplayController.Instance.CurrentColor);
    }

    [Fact]
    public void TheFourthMistakeOpensTheGameoverWindow()
    {
        GameplayController level = Level(1);
        // Three one-cell drags on cells outside the green picture count as three mistakes, and the
        // gameover window stays closed.
        Do("call TutorialController.Skip", "drag 6 1", "drag 6 10", "drag 5 1");
        Assert.Equal(3, level.MistakesCount);
        Assert.False(level.GameoverWindowObject.activeSelf);

        // The fourth mistake opens the gameover window.
        Do("drag 5 2");
        Assert.True(level.GameoverWindowObject.activeSelf);
    }

    [Fact]
    public void AfterAWorldsLastLevelNextGoesHomeOnTheLastPage()
    {
        // PassLevel finishes level 2 without painting. After the finish delay, the player's
        // current level is back to 1 and level 1 of world 2 is open.
        Level(2);
        Do("call GameplayController.PassLevel", "wait 5");
        Assert.Equal(1, PlayerController.Instance.CurrentPlayerData.CurrentLevel);
        Assert.True(PlayerController.Instance.GetLevelState(2, 1).IsOpen);

        // NextLevel then loads Home instead of another level. The world stays 1, the pager is on
        // page 1, shifted one screen width left, and EnableLastLevelPage is false afterwards.
        Do("call Finish.NextLevel");
        Assert.Equal(Scenes.Home, SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerController.Instance.CurrentPlayerData.CurrentWorld);
        PagesSwitcher pages = HomeController.Instance.PagesSwitcher;
        Assert.Equal(1, pages.CurrentPage);
        Assert.Equal(new Vector3(-1920, 0, 0), pages.Page.transform.localPosition);
        Assert.False(HomeController.EnableLastLevelPage);
    }

    [Fact]
    public void ALevelFileInTheDataFolderIsTakenBeforeTheShippedOne()
    {
        // CopyData points dataPath at a writable copy, so the level files written below sit in the
        // folder the game reads.
        string levels = Path.Combine(CopyData(), "Resources", "Levels", "World 1");
        string red = "{\"a\":255,\"b\":0,\"g\":0,\"r\":255}", blue = "{\"a\":255,\"b\":255,\"g\":0,\"r\":0}", white = "{\"a\":255,\"b\":255,\"g\":255,\"r\":255}";
        // Builds a 10 by 10 level whose first row is the given colour and whose other rows are
        // white; CurrentColors holds that colour alone, as asserted below.
        string LevelFile(string colour) => "{\"cellsColors\":[" + string.Join(",", Enumerable.Range(0, 10).Select(row => "[" + string.Join(",", Enumerable.Repeat(row == 0 ? colour : white, 10)) + "]")) + "],\"columnCount\":10,\"levelName\":\"Line\",\"lineCount\":10,\"packName\":\"World 1\"}";
        File.WriteAllText(Path.Combine(levels, "1.lvl"), LevelFile(red));

        Assert.Equal(new[] { new Color(255, 0, 0, 255) }, Level(1).CurrentColors);

        // Restart reloads the level, which now takes its colour from 01.lvl instead of 1.lvl.
        File.WriteAllText(Path.Combine(levels, "01.lvl"), LevelFile(blue));
        Do("call MenuWindow.Restart");
        Assert.Equal(new[] { new Color(0, 0, 255, 255) }, GameplayController.Instance.CurrentColors);
    }

    [Fact]
    public void CasualStrikesEachFinishedClueAdvancedOnlyAFinishedLine()
    {
        // Row 4, columns 2 to 9, is one run of 8 green cells. On Casual it strikes the row's only
        // clue and also the first clue of column 2, though that column still lacks its run of 2.
        GameplayController level = Level(1);
        Do("drag 4 2 4 9");
        Assert.Equal(new[] { "-8" }, Clues(level.ColorsNumbersLeft[0], 3));
        Assert.Equal(new[] { "-1", "2" }, Clues(level.ColorsNumbersUp[0], 1));

        // With advanced mode on, the finished row stays struck but the partly painted column 2
        // loses its strike. Painting rows 6 and 7 of column 2 then finishes the column and strikes
        // both its clues.
        Do("toggle Options.AdvancedModeToggle on");
        Assert.Equal(new[] { "-8" }, Clues(level.ColorsNumbersLeft[0], 3));
        Assert.Equal(new[] { "1", "2" }, Clues(level.ColorsNumbersUp[0], 1));

        Do("drag 6 2 7 2");
        Assert.Equal(new[] { "-1", "-2" }, Clues(level.ColorsNumbersUp[0], 1));
    }
}
