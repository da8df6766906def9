/*
 * Writes small image files with SkiaSharp where a test needs them and checks the interface through
 * the Engine class. Pointer tests place the pointer with Engine.Hover, press or release with
 * Engine.SetMouseButton, and step a frame with Engine.Frame or a wait before each check, because
 * the pieces react only when a frame runs. Engine.MousePosition drives the objects that track the
 * mouse.
 */
using System.IO;
using System.Linq;
using Example;
using SkiaSharp;
using UnityEngine;
using Xunit;

// The splash logos, the title's logo and labels, and the pointer-driven pieces the scenes place.
public class InterfaceTests : GameTest
{
    /// <summary>
    /// Writes a blank image of width by height in the given format at quality 90, making its folder
    /// first; Texture2D keeps only the decoded width and height, so the size is all that matters.
    /// </summary>
    private static void Picture(string path, int width, int height, SKEncodedImageFormat format)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using SKBitmap bitmap = new SKBitmap(width, height);
        using FileStream file = File.Create(path);
        bitmap.Encode(file, format, 90);
    }

    [Fact]
    public void SplashScreensAreTakenFromALogoFolderAndSizedFromTheImages()
    {
        // Logo images go in a logo folder beside the copied data folder. Host.Load starts again,
        // and a zero wait lets the splash controller pick them up. Each splash takes its image's
        // pixel size, PNG or JPEG.
        string data = CopyData();
        Picture(Path.Combine(folder, "logo", "1.png"), 64, 32, SKEncodedImageFormat.Png);
        Picture(Path.Combine(folder, "logo", "2.jpg"), 40, 20, SKEncodedImageFormat.Jpeg);
        Host.Load();
        Do("wait 0");
        SplashScreenController splash = The<SplashScreenController>();
        Assert.Equal(64, splash.SplashScreenImages[0].sprite.texture.width);
        Assert.Equal(new Vector2(64, 32), splash.SplashScreenTransforms[0].sizeDelta);
        Assert.Equal(new Vector2(40, 20), splash.SplashScreenTransforms[1].sizeDelta);
        Assert.True(splash.SplashScreenObjects[0].activeSelf);

        // With that folder removed, the logo folder under Resources is used instead. One image
        // gives one splash, and after 4 seconds the splashes have ended and the Title scene is
        // active.
        Directory.Delete(Path.Combine(folder, "logo"), true);
        Picture(Path.Combine(data, "Resources", "logo", "1.jpg"), 30, 10, SKEncodedImageFormat.Jpeg);
        Host.Load();
        Do("wait 0");
        splash = The<SplashScreenController>();
        Assert.Equal(1, splash.SplashScreenCount);
        Assert.Equal(new Vector2(30, 10), splash.SplashScreenTransforms[0].sizeDelta);
        Do("wait 4");
        Assert.False(splash.SplashScreenObjects[1].activeSelf);
        Assert.Equal(Scenes.Title, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheTitleLogoIsTheLanguagesOrTheGameLogoFile()
    {
        // CurrentLogo is static and outlives the test, so it is cleared before and after. With no
        // custom file the title shows the shipped English logo sprite.
        Logo.CurrentLogo = null;
        Host.Start();
        Assert.Equal("Logo en", The<Logo>().CurrentImage.sprite.name);

        // A gameLogo.png in the English localization folder replaces it, as its 50 pixel width
        // shows.
        Picture(Path.Combine(CopyData(), "Resources", "Localization", "en", "gameLogo.png"), 50, 20, SKEncodedImageFormat.Png);
        Host.Start();
        Assert.Equal(50, The<Logo>().CurrentImage.sprite.texture.width);
        Logo.CurrentLogo = null;
    }

    [Fact]
    public void TitleLabelsAreLocalizedAndEvenedOut()
    {
        // All four title labels are localized and end at font size 30, with the same maximum.
        Host.Start();
        TextSizeController labels = The<TextSizeController>();
        Assert.Equal(new[] { "PLAY", "Options", "Profiles", "Exit" }, labels.Texts.Select(text => text.text));
        Assert.All(labels.Texts, text => Assert.Equal((30f, 30f), (text.fontSize, text.fontSizeMax)));
    }

    [Fact]
    public void ButtonsShowTheirPointerStatesAndClick()
    {
        Home();
        PagesSwitcher pages = HomeController.Instance.PagesSwitcher;
        ButtonState next = pages.NextPageButton;
        AudioSource sound = AudioController.Instance.SoundSource;
        // Hovering Next and stepping one frame shows its Hover sprite. Pressing the left button
        // shows Pressed and puts the click sound on the sound source, and releasing returns to
        // Hover.
        Engine.Hover(next.gameObject);
        Engine.Frame();
        Assert.Same(next.Hover, next.ButtonImage.sprite);
        Engine.SetMouseButton(0, true);
        Engine.Frame();
        Assert.Same(next.Pressed, next.ButtonImage.sprite);
        Assert.Same(AudioController.Instance.Sounds[(int)AudioKey.Click], sound.clip);
        Engine.SetMouseButton(0, false);
        Engine.Frame();
        Assert.Same(next.Hover, next.ButtonImage.sprite);
        // Moving the pointer to the disabled Previous button resets Next to Normal, while Previous
        // keeps its Disable sprite.
        Engine.Hover(pages.PreviousPageButton.gameObject);
        Engine.Frame();
        Assert.Same(next.Normal, next.ButtonImage.sprite);
        Assert.Same(pages.PreviousPageButton.Disable, pages.PreviousPageButton.ButtonImage.sprite);

        // After Keypad9, closing the comics and opening the profiles window, the create button's
        // image goes through the same states. The clip is cleared first, so the non-null clip
        // shows the press set a sound.
        Do("key Keypad9", "call Comics.Close", "call PlayerController.EnablePlayersWindow on");
        DataButtonState create = PlayerController.Instance.PlayerCreateButton.DataButttonsState[0];
        Engine.Hover(create.Image.gameObject);
        Engine.Frame();
        Assert.Same(create.Hover, create.Image.sprite);
        sound.clip = null;
        Engine.SetMouseButton(0, true);
        Engine.Frame();
        Assert.Same(create.Pressed, create.Image.sprite);
        Assert.NotNull(sound.clip);
        Engine.SetMouseButton(0, false);
        Engine.Hover(null);
        Engine.Frame();
        Assert.Same(create.Normal, create.Image.sprite);
    }

    [Fact]
    public void TheMenuTabSlidesOutAndLevelButtonsGrowUnderTheMouse()
    {
        Home();
        Do("call Comics.Close");
        ObjectHider menu = The<ObjectHider>();
        // The menu tab slides to ActivePosition while hovered and is back at DisablePosition half
        // a second after the pointer leaves.
        Engine.Hover(menu.gameObject);
        Do("wait 0");
        Assert.Equal(menu.ActivePosition, menu.MainObject.transform.localPosition);
        Engine.Hover(null);
        Do("wait 0.5");
        Assert.Equal(menu.DisablePosition, menu.MainObject.transform.localPosition);

        Transform level = The<WindowSelect>().transform;
        // A level button scales to 1.1 under the pointer and back to 1 once the pointer leaves,
        // each after a zero wait.
        Engine.Hover(level.gameObject);
        Do("wait 0");
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), level.localScale);
        Engine.Hover(null);
        Do("wait 0");
        Assert.Equal(Vector3.one, level.localScale);
    }

    [Fact]
    public void TheTitleBackgroundFollowsTheMouseUnlessAWindowIsOpen()
    {
        // The mouse is at the top right corner before Start, and after 3 seconds the three layers
        // sit at the offsets asserted, the front one moving opposite to the others. With focus
        // off, moving the mouse to the origin for a second leaves the back layer where it was.
        Engine.MousePosition = new Vector3(1920, 1080, 0);
        Host.Start();
        TitleObjectMover mover = The<TitleObjectMover>();
        Do("wait 3");
        Assert.Equal(new Vector3(2, 2, 0), mover.BackObject.transform.localPosition);
        Assert.Equal(new Vector3(1, 2, 0), mover.MidObject.transform.localPosition);
        Assert.Equal(new Vector3(-2, -1, 0), mover.FrontObject.transform.localPosition);

        Do("focus off");
        Engine.MousePosition = Vector3.zero;
        Do("wait 1");
        Assert.Equal(new Vector3(2, 2, 0), mover.BackObject.transform.localPosition);
    }

    [Fact]
    public void TheLevelsCameraFitsTheScreenAndTheOwlFollowsTheMouse()
    {
        Level(1);
        // The level's camera size is 4.5, compared to four decimal places, not the camera
        // component's default of 5.
        Assert.Equal(4.5f, The<Camera>().orthographicSize, 4);
        Transform head = The<OwlGameplay>().Head;
        // The owl's head turns with the mouse height: y 100 gives 5 degrees about z and y 70 gives
        // 2, each after one frame.
        Engine.MousePosition = new Vector3(0, 100, 0);
        Engine.Frame();
        Assert.Equal(Quaternion.Euler(0, 0, 5), head.rotation);
        Engine.MousePosition = new Vector3(0, 70, 0);
        Engine.Frame();
        Assert.Equal(Quaternion.Euler(0, 0, 2), head.rotation);
    }
}
