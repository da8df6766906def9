/*
 * Static helpers for scene changes that remember the scene being left in LastActiveScene.
 * LoadScene switches immediately, while LoadSceneAsync hands the name to the registered
 * LoadingScreen, which must first have called its Initialize to set LoadingScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesController : MonoBehaviour
{
    #region Variables

    private static string lastActiveScene;

    private static LoadingScreen loadingScreen;

    #endregion

    #region Properties

    public static string LastActiveScene { get { return lastActiveScene; } set { lastActiveScene = value; } }

    public static LoadingScreen LoadingScreen { get { return loadingScreen; } set { loadingScreen = value; } }

    #endregion

    #region Methods

    public static string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Compares names exactly, so the check is case-sensitive.
    /// </summary>
    public static bool isActiveScene(string value)
    {
        return GetActiveSceneName() == value;
    }

    #region Normal Loading

    public static void LoadScene(string value)
    {
        LastActiveScene = GetActiveSceneName();

        SceneManager.LoadScene(value);
    }

    #endregion

    #region Async Loading

    public static void LoadSceneAsync(string value)
    {
        LoadingScreen.Load(value);
    }

    #endregion
    #endregion
}
