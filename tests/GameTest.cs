using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game from the Loader scene through the example's host, with its own persistentDataPath.
// The engine's state is static, so the tests run one at a time; a callback that threw fails the test.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Read once, before any test moves dataPath, so every constructor can restore the shipped
    /// folder even after an earlier test called CopyData.
    /// </summary>
    private static readonly string shippedData = Application.dataPath;
    protected readonly string folder = Directory.CreateTempSubdirectory("game-test-").FullName;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Application.dataPath = shippedData;
        // Saved profiles go to a folder inside this test's temporary folder, so no test sees
        // another's players.
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Host.Output = output;
    }

    // A copy of the shipped data, made the game's data folder, for a test to change.
    protected string CopyData()
    {
        // dataPath is switched before copying, so each copy lands under this test's folder.
        Application.dataPath = Path.Combine(folder, "Assets");
        foreach (string file in Directory.GetFiles(shippedData, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Application.dataPath, Path.GetRelativePath(shippedData, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return Application.dataPath;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    protected static void NewProfile(string name) => Do("type PlayerController.PlayerNameInputField " + name, "click Create");

    // A new profile on Casual, on the home map.
    protected static void Home()
    {
        Host.Start();
        NewProfile("Ann");
        Do("call TitleController.Play", "call TitleController.EnableDifficultyWindow off", "call TitleController.Play");
    }

    // Every level open, then the home map's call that opens the level.
    protected static GameplayController Level(int number)
    {
        Home();
        PlayerController.Instance.CurrentPlayerData.LevelsData.ForEach(level => level.IsOpen = true);
        Do("call HomeController.OpenLevel " + number);
        return GameplayController.Instance;
    }

    // The n-th component of the type in the scene, inactive ones included.
    protected static T The<T>(int number = 1) => (T)(object)UnityEngine.Object.FindObjectsOfType(typeof(T), true)[number - 1];

    protected string SavedPlayers() => File.ReadAllText(Path.Combine(Application.persistentDataPath, "Players"));

    public void Dispose()
    {
        // The errors are read before Engine.Reset, and the folder is deleted before the assertion,
        // so a failing test still cleans up.
        string[] errors = Engine.Errors.ToArray();
        Engine.Reset();
        Directory.Delete(folder, true);
        Assert.Empty(errors);
    }
}
