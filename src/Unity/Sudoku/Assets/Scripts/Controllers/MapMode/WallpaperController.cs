/*
 * Pages through background sprites, shows a lock on those past the player's furthest unlocked
 * world, and can set the shown one as the Windows desktop wallpaper. It does that by writing the
 * wallpaper style values under the current user's Control Panel\Desktop registry key and then
 * calling SystemParametersInfo from user32.dll with the image file path.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class WallpaperController : MonoBehaviour
{
    public enum Style : int
    {
        Tiled,
        Centered,
        Stretched
    }

    const int SPI_SETDESKWALLPAPER = 20;
    const int SPIF_UPDATEINIFILE = 0x01;
    const int SPIF_SENDWININICHANGE = 0x02;

    [SerializeField]
    private GameObject wallpapersWindow;
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private GameObject lockBackgroundObject;
    [SerializeField]
    private GameObject setWallpaperButton;

    /// <summary>
    /// Background sprites in order; index i matches the file "Background i+1.jpg" that Set uses.
    /// </summary>
    [SerializeField]
    private List<Sprite> backgrounds;
    [SerializeField]
    private ButtonState nextButton;
    [SerializeField]
    private ButtonState previousButton;
    /// <summary>
    /// Index of the shown background; SetBack reads Backgrounds at this index.
    /// </summary>
    [SerializeField]
    private int currentBack;
    [SerializeField]
    private InputField scriptText;

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

    public static void Set(int index, Style style)
    {
        // Index 0 resolves to ".../Resources/Backgrounds/Background 1.jpg" under
        // Application.dataPath.
        string wallpaper = Application.dataPath + "/Resources/Backgrounds/Background " + (index + 1).ToString() + ".jpg";

        using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
        // Registry values written for each style: Stretched gives WallpaperStyle 2 with
        // TileWallpaper 0, Centered gives 1 and 0, and Tiled gives 1 and 1.
        if (style == Style.Stretched)
        {
            key.SetValue(@"WallpaperStyle", 2.ToString());
            key.SetValue(@"TileWallpaper", 0.ToString());
        }
        if (style == Style.Centered)
        {
            key.SetValue(@"WallpaperStyle", 1.ToString());
            key.SetValue(@"TileWallpaper", 0.ToString());
        }
        if (style == Style.Tiled)
        {
            key.SetValue(@"WallpaperStyle", 1.ToString());
            key.SetValue(@"TileWallpaper", 1.ToString());
        }

        try
        {
            // The flags save the setting to the user profile and send a settings-change notice so
            // running programs see the new wallpaper.
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaper, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
        catch (System.Exception)
        {

        }
    }

    #region Properties
    public GameObject WallpapersWindow { get => wallpapersWindow; set => wallpapersWindow = value; }
    public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
    public GameObject LockBackgroundObject { get => lockBackgroundObject; set => lockBackgroundObject = value; }
    public GameObject SetWallpaperButton { get => setWallpaperButton; set => setWallpaperButton = value; }

    public List<Sprite> Backgrounds { get => backgrounds; set => backgrounds = value; }
    public ButtonState NextButton { get => nextButton; set => nextButton = value; }
    public ButtonState PreviousButton { get => previousButton; set => previousButton = value; }
    public int CurrentBack { get => currentBack; set => currentBack = value; }
    #endregion

    private void Awake()
    {
        // Needs PlayerController.Instance to exist already, since SetBack reads it.
        SetBack();
    }

    public void EnableWallpaperWindow(bool value)
    {
        WallpapersWindow.SetActive(value);
        if (value)
        {
            // Opening the window always starts from the first background.
            CurrentBack = 0;
            SetBack();
        }
    }

    public void NextBack()
    {
        // Moves without a bounds check; SetBack disables the next and previous buttons at the
        // ends, which keeps the index inside the list.
        CurrentBack++;
        SetBack();
    }

    public void PreviosBack()
    {
        CurrentBack--;
        SetBack();
    }

    public void SetBack()
    {
        // With no players, nothing is updated and the previous display stays.
        if (PlayerController.Instance.Players.Count > 0)
        {
            // Backgrounds up to GetMaxOpenWorld() - 1 are open; with a max of 3, indices 0 to 2
            // are open and index 3 shows the lock with the set button hidden.
            bool isOpen = PlayerController.Instance.GetMaxOpenWorld() - 1 >= CurrentBack;

            LockBackgroundObject.SetActive(!isOpen);
            SetWallpaperButton.SetActive(isOpen);

            BackgroundImage.sprite = Backgrounds[CurrentBack];

            if (CurrentBack == 0)
            {
                PreviousButton.Disabled();
            }
            else
            {
                PreviousButton.Enabled();
            }

            if (CurrentBack == (Backgrounds.Count - 1))
            {
                NextButton.Disabled();
            }
            else
            {
                NextButton.Enabled();
            }
        }
    }

    public void SetWallpaper()
    {
        // Always uses the stretched style for the background currently shown.
        Set(CurrentBack, Style.Stretched);
    }

    private IEnumerator SetWallpaperOnMac(string command)
    {
        const float k_DelayInSeconds = 0.5f;

        bool tempFullScreenState = Screen.fullScreen;
        Screen.fullScreen = false;

        yield return new WaitForSeconds(k_DelayInSeconds);

        var process = new Process
        {
            StartInfo = new ProcessStartInfo("osascript", string.Format("-e '{0}'", command))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            }
        };
        process.Start();

        yield return new WaitForSeconds(k_DelayInSeconds);

        Screen.fullScreen = tempFullScreenState;

        yield return null;
    }
}
