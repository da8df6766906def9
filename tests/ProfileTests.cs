using System.Linq;
using Example;
using Xunit;

public class ProfileTests : GameTest
{
    [Fact]
    public void ProfilesAreCreatedSelectedDeletedAndLoadedOnTheNextStart()
    {
        Host.Start();
        PlayerController players = PlayerController.Instance;
        NewProfile("Ann");
        // Creating the first profile closes the create window.
        Assert.False(players.CreatePlayerWindow.activeSelf);
        Do("call PlayerController.EnableCreatePlayerWindow on");
        NewProfile("Bob");
        Assert.Equal(new[] { "Ann", "Bob" }, players.Players.Select(player => player.Name));
        // The newest profile becomes the current one.
        Assert.Equal("Bob", players.CurrentPlayerData.Name);

        Do("call PlayerController.EnablePlayersWindow on", "call PlayerController.SelectPlayer 0");
        Assert.Equal("Ann", players.CurrentPlayerData.Name);
        Assert.Equal(players.SelectBorder, players.PlayersBorders[0].sprite);
        Assert.Equal(players.NormalBorder, players.PlayersBorders[1].sprite);
        Assert.Equal("Welcome, Ann!", TitleController.Instance.WelcomeText.text);

        // Deleting the current profile, Ann, leaves Bob, who becomes current.
        Do("call PlayerController.EnableDeletePlayerWindow on", "call PlayerController.DeletePlayer");
        Assert.Equal("Bob", Assert.Single(players.Players).Name);
        Assert.Equal("Bob", players.CurrentPlayerData.Name);
        Assert.False(players.DeletePlayerWindow.activeSelf);

        Host.Start();
        Assert.Equal("Bob", Assert.Single(PlayerController.Instance.Players).Name);
        Assert.Equal("Bob", PlayerController.Instance.CurrentPlayerData.Name);
        Assert.False(PlayerController.Instance.CreatePlayerWindow.activeSelf);
    }

    [Fact]
    public void TheNameCheckRefusesAnEmptyABlankAndATakenName()
    {
        Host.Start();
        PlayerController players = PlayerController.Instance;
        NewProfile("Ann");
        Do("call PlayerController.EnableCreatePlayerWindow on");
        MultipleButtonState create = players.PlayerCreateWindowButton;

        foreach (string name in new[] { "", "   ", "Ann" })
        {
            // The name is reset to "Bob" first, so each refused name starts from an enabled
            // button.
            players.PlayerNameInputField.text = "Bob";
            Assert.True(create.Button.interactable);
            players.PlayerNameInputField.text = name;
            Assert.False(create.Button.interactable, "'" + name + "' is refused");
            // The "already exists" message shows only for a taken name, not for an empty or blank
            // one.
            Assert.Equal(name == "Ann", players.ExistPlayerTextObject.activeSelf);
            // A click on the disabled button is refused and logged, and no profile is added.
            Do("click Create");
            Assert.Single(players.Players);
        }
        Assert.Contains("error: Create is disabled", output.ToString());
        Assert.True(players.PlayerCancelCreateWindowButton.Button.interactable);
    }

    [Fact]
    public void DeletingTheLastProfileAsksForANewOne()
    {
        Host.Start();
        PlayerController players = PlayerController.Instance;
        NewProfile("Ann");

        Do("call PlayerController.DeletePlayer");

        Assert.Empty(players.Players);
        Assert.True(players.CreatePlayerWindow.activeSelf);
        // With no profile left, cancel is disabled, so a new profile must be made.
        Assert.False(players.PlayerCancelCreateWindowButton.Button.interactable);
        // The empty list was saved, so a restart does not bring the deleted profile back.
        Host.Start();
        Assert.Empty(PlayerController.Instance.Players);
    }
}
