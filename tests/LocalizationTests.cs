/*
 * Checks that the shipped data start in English on Windows and answer text lookups, and that a
 * Game.xml written into copied data before start chooses the platform and the language whose
 * strings are read.
 */
using System.IO;
using Example;
using Xunit;

public class LocalizationTests : GameTest
{
    [Fact]
    public void TheShippedStringsAnswerTheGamesKeys()
    {
        Host.Start();

        Assert.Equal("en", Game.Language);
        Assert.Equal("windows", Game.Platform);
        Assert.Equal("Player", Localizator.GetText("profile_default_name"));
        // GetRegexText puts "Ann" where "%s" stands, and an unknown key comes back as the key
        // itself.
        Assert.Equal("Welcome, Ann!", Localizator.GetRegexText("title_player_welcome_txt", "%s", "Ann"));
        Assert.Equal("no_such_key", Localizator.GetText("no_such_key"));
    }

    [Fact]
    public void GameXmlNamesTheLanguageWhoseStringsAreRead()
    {
        string data = CopyData();
        File.WriteAllText(Path.Combine(data, "Resources", "Game.xml"), "<game platform=\"mac\" language=\"fr\" />");
        Directory.CreateDirectory(Path.Combine(data, "Resources", "Localization", "fr"));
        // Each row pairs a key cell with its text, so at start the profile name field shows the
        // French default name.
        File.WriteAllText(Path.Combine(data, "Resources", "Localization", "fr", "strings.xml"), "<Table><Row><Cell><Data>profile_default_name</Data></Cell><Cell><Data>Joueur</Data></Cell></Row></Table>");

        Host.Start();

        Assert.Equal("fr", Game.Language);
        Assert.Equal("mac", Game.Platform);
        Assert.Equal("Joueur", PlayerController.Instance.PlayerNameInputField.text);
    }
}
