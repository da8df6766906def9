// The game's scenes, built in code as the Unity scenes hold them: the objects, their references, prefabs, list sizes,
// numbers and event wiring. Blank sprites and clips stand for the art and sound that are not here.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class SceneBuilders
    {
        /// <summary>
        /// Pairs each scene name with the method that builds it; every call of a builder creates
        /// that scene's objects anew.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene(Scenes.Loader, BuildLoader);
            Engine.RegisterScene(Scenes.Title, BuildTitle);
            Engine.RegisterScene(Scenes.Home, BuildHome);
            Engine.RegisterScene(Scenes.Gameplay, BuildGameplay);
        }

        #region Helpers

        /// <summary>
        /// SetParent with worldPositionStays false keeps the new object's local position at zero
        /// under its parent.
        /// </summary>
        private static GameObject Object(string name, GameObject parent = null, bool active = true)
        {
            GameObject gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform, false);
            }
            gameObject.SetActive(active);
            return gameObject;
        }

        /// <summary>
        /// Each component gets a new object of its own, named as given, so scene object names are
        /// the names passed here.
        /// </summary>
        private static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        private static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
        {
            TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        private static Sprite Sprite(string name)
        {
            // A 1×1 texture carries the name. The pivot is the corner, at 100 pixels per unit.
            return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero, 100);
        }

        /// <summary>
        /// Names are numbered from 1: Sprites("Wallpaper", 2) gives "Wallpaper 1" and "Wallpaper
        /// 2".
        /// </summary>
        private static List<Sprite> Sprites(string name, int count)
        {
            List<Sprite> sprites = new List<Sprite>();
            for (int i = 1; i <= count; i++)
            {
                sprites.Add(Sprite(name + " " + i));
            }
            return sprites;
        }

        // A serialized field that the script offers no setter for, as the scene file sets it.
        private static void Set(object target, string field, object value)
        {
            // Looks up an instance field, public or not, on the runtime type. If no field has that
            // name, GetField returns null and SetValue throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        private static Toggle Toggle(string name, GameObject parent, UnityAction<bool> onValueChanged)
        {
            Toggle toggle = Add<Toggle>(name, parent);
            toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }

        /// <summary>
        /// The Image and Button sit on the ButtonState's own object. Its four sprites are named
        /// after the button, such as "Next Page Hover".
        /// </summary>
        private static ButtonState ButtonState(string name, GameObject parent, UnityAction onClick)
        {
            ButtonState button = Add<ButtonState>(name, parent);
            button.ButtonImage = button.gameObject.AddComponent<Image>();
            button.CurrentButton = button.gameObject.AddComponent<Button>();
            button.CurrentButton.onClick.AddListener(onClick);
            button.Normal = Sprite(name + " Normal");
            button.Hover = Sprite(name + " Hover");
            button.Pressed = Sprite(name + " Pressed");
            button.Disable = Sprite(name + " Disable");
            return button;
        }

        private static MultipleButtonState MultipleButtonState(string name, GameObject parent, UnityAction onClick)
        {
            MultipleButtonState button = Add<MultipleButtonState>(name, parent);
            button.Button = button.gameObject.AddComponent<Button>();
            button.Button.onClick.AddListener(onClick);
            // A single state entry whose Image is on the button's own object, with four sprites
            // named after the button.
            button.DataButttonsState.Add(new DataButtonState
            {
                Image = button.gameObject.AddComponent<Image>(),
                Normal = Sprite(name + " Normal"),
                Hover = Sprite(name + " Hover"),
                Pressed = Sprite(name + " Pressed"),
                Disable = Sprite(name + " Disable")
            });
            return button;
        }

        #endregion

        #region Loader

        private static void BuildLoader()
        {
            // The settings exist only in memory, as a ScriptableObject instance handed to Game.
            GameplaySettings settings = ScriptableObject.CreateInstance<GameplaySettings>();
            // These counts match the scenes built here. Two worlds of two levels make Home's four
            // level buttons. Three objects match the three Home Objects, and one comic matches the
            // single Comics setting.
            settings.WorldsCount = 2;
            settings.LevelsCount = 4;
            settings.LevelsInWorldCount = 2;
            settings.MaximumStarsCount = 12;
            settings.ObjectsCount = 3;
            settings.ComicsCount = 1;
            Game game = Add<Game>("Game");
            game.CurrentGameplaySettings = settings;

            BuildPlayerController();
            BuildOptions();

            // Starts inactive, with the progress image as its child.
            LoadingScreen loadingScreen = Add<LoadingScreen>("Loading Screen", null, false);
            loadingScreen.ProgressImage = Add<Image>("Progress", loadingScreen.gameObject);

            SplashScreenController splashScreens = Add<SplashScreenController>("Splash Screens");
            // Two inactive splash images go into three lists at the same index, so entry i of each
            // list belongs to splash i+1. SplashScreenCount matches that length.
            for (int i = 1; i <= 2; i++)
            {
                Image splash = Add<Image>("Splash Screen " + i, splashScreens.gameObject, false);
                splash.sprite = Sprite("Splash " + i);
                splashScreens.SplashScreenObjects.Add(splash.gameObject);
                splashScreens.SplashScreenImages.Add(splash);
                splashScreens.SplashScreenTransforms.Add(splash.GetComponent<RectTransform>());
            }
            splashScreens.SplashScreenCount = 2;

            Cheats cheats = Add<Cheats>("Cheats");
            cheats.CheatsHelpText = "Home: 0 open the next level, 1 open all levels, 2 add money, 3 open all objects, 9 delete the profile\nLevel: 0 pass it, 2 add money, 9 delete the profile";

            // The loader receives references to the Game, loading screen and splash controller
            // built above.
            LoaderController loader = Add<LoaderController>("Loader Controller");
            loader.Game = game;
            loader.LoadingScreen = loadingScreen;
            loader.SplashScreenController = splashScreens;

            // after the loader, so that its Start refreshes the volumes that Options has read
            AudioController audio = Add<AudioController>("Audio Controller");
            // Both AudioSources share one object. Music gets a one-sample mono clip at 44100 Hz,
            // while the sound source gets no clip.
            audio.MusicSource = audio.gameObject.AddComponent<AudioSource>();
            audio.MusicSource.clip = AudioClip.Create("Music", 1, 1, 44100, false);
            audio.SoundSource = audio.gameObject.AddComponent<AudioSource>();
            // Enum.GetValues orders keys by value, so if the keys are numbered 0, 1, 2 and on,
            // Sounds[(int)key] is the clip named after that key.
            foreach (AudioKey key in Enum.GetValues(typeof(AudioKey)))
            {
                audio.Sounds.Add(AudioClip.Create(key.ToString(), 1, 1, 44100, false));
            }

            // The pause window, with its WindowPause and "Pause" text, goes through Engine.Prefab
            // and is then registered as the resource "Pause Window".
            GameObject pauseWindow = Engine.Prefab(Object("Pause Window"));
            pauseWindow.AddComponent<WindowPause>();
            Text("Pause Text", pauseWindow, "Pause");
            Engine.RegisterResource("Pause Window", pauseWindow);
        }

        private static void BuildPlayerController()
        {
            PlayerController players = Add<PlayerController>("Player Controller");
            players.SelectBorder = Sprite("Select Border");
            players.NormalBorder = Sprite("Normal Border");

            players.PlayersWindow = Object("Players Window", players.gameObject, false);
            // Three inactive profile slots, each with a name text and a border image. The three
            // lists share the slot's index.
            for (int i = 1; i <= 3; i++)
            {
                GameObject button = Object("Player " + i, players.PlayersWindow, false);
                players.PlayersButtons.Add(button);
                players.PlayersNamesTexts.Add(Text("Name", button));
                players.PlayersBorders.Add(Add<Image>("Border", button));
            }
            // New Profile and Cancel both call EnableCreatePlayerWindow, with true and false
            // respectively.
            players.PlayerCreateButton = MultipleButtonState("New Profile", players.PlayersWindow, () => players.EnableCreatePlayerWindow(true));

            players.CreatePlayerWindow = Object("Create Player Window", players.gameObject, false);
            players.PlayerNameInputField = Add<InputField>("Name Input", players.CreatePlayerWindow);
            // Every change to the name input goes to PlayerNameInputFieldChange.
            players.PlayerNameInputField.onValueChanged.AddListener(players.PlayerNameInputFieldChange);
            players.PlayerCreateWindowButton = MultipleButtonState("Create", players.CreatePlayerWindow, players.CreatePlayer);
            players.PlayerCancelCreateWindowButton = MultipleButtonState("Cancel", players.CreatePlayerWindow, () => players.EnableCreatePlayerWindow(false));
            // The "taken" message is itself active but sits inside the inactive create window.
            players.ExistPlayerTextObject = Text("Exists", players.CreatePlayerWindow, "This name is taken").gameObject;

            // The delete window is an empty inactive object.
            players.DeletePlayerWindow = Object("Delete Player Window", players.gameObject, false);
        }

        private static void BuildOptions()
        {
            Options options = Add<Options>("Options");
            // All three windows start inactive under the Options object.
            options.OptionsWindow = Object("Options Window", options.gameObject, false);
            options.AuthorsWindow = Object("Authors Window", options.gameObject, false);
            options.DifficultyWindow = Object("Difficulty Window", options.gameObject, false);

            options.MusicSlider = Add<Slider>("Music", options.OptionsWindow);
            options.MusicSlider.onValueChanged.AddListener(options.MusicValueChange);
            options.SoundSlider = Add<Slider>("Sound", options.OptionsWindow);
            options.SoundSlider.onValueChanged.AddListener(options.SoundValueChange);
            options.FullScreenToggle = Toggle("Full Screen", options.OptionsWindow, options.FullScreenValueChange);
            options.GameCursorToggle = Toggle("Game Cursor", options.OptionsWindow, options.GameCursorValueChange);
            // Two checkmarks start inactive, named "Cell Texture 1 Checkmark" and "Cell Texture 2
            // Checkmark".
            for (int i = 1; i <= 2; i++)
            {
                options.CellTexturesCheckmarks.Add(Object("Cell Texture " + i + " Checkmark", options.OptionsWindow, false));
            }

            // Casual and Advanced each call their own handler on Options.
            options.CasualModeToggle = Toggle("Casual", options.DifficultyWindow, options.CasualModeValueChange);
            options.AdvancedModeToggle = Toggle("Advanced", options.DifficultyWindow, options.AdvancedModeValueChange);
            options.DifficultyDiscriptionText = Text("Description", options.DifficultyWindow);
        }

        #endregion

        #region Title

        private static void BuildTitle()
        {
            TitleObjectMover mover = Add<TitleObjectMover>("Title Background");
            mover.BackObject = Object("Back", mover.gameObject);
            mover.MidObject = Object("Mid", mover.gameObject);
            mover.FrontObject = Object("Front", mover.gameObject);
            // Sensitivity rises from the back layer (0.02) to the front (0.06), and all three
            // layers are enabled to move.
            mover.SensitivityBack = 0.02f;
            mover.SensitivityMid = 0.04f;
            mover.SensitivityFront = 0.06f;
            mover.EnableBackMove = mover.EnableMidMove = mover.EnableFrontMove = true;

            TitleController title = Add<TitleController>("Title Controller");
            title.WelcomeText = Text("Welcome", title.gameObject);
            title.ExitWindow = Object("Exit Window", title.gameObject, false);
            title.DifficultyWindow = Object("Difficulty Window", title.gameObject, false);
            // The Title controller gets difficulty toggles of its own, with the same object names
            // as those under Options.
            title.CasualModeToggle = Toggle("Casual", title.DifficultyWindow, title.CasualModeValueChange);
            title.AdvancedModeToggle = Toggle("Advanced", title.DifficultyWindow, title.AdvancedModeValueChange);
            title.DifficultyDiscriptionText = Text("Description", title.DifficultyWindow);
            title.SkeletonAnimation = Add<SkeletonAnimation>("Owl", title.gameObject);
            // Track 0 plays "Start" once. A non-looping track completes in the first Update on a
            // later frame and raises Complete then, so a listener added before that Update hears
            // it.
            title.SkeletonAnimation.AnimationState.SetAnimation(0, "Start", false);

            Logo logo = Add<Logo>("Logo");
            logo.CurrentImage = logo.gameObject.AddComponent<Image>();
            // Logos are keyed by "en" and "ru".
            logo.Logos.Add(new LogoObject { key = "en", image = Sprite("Logo en") });
            logo.Logos.Add(new LogoObject { key = "ru", image = Sprite("Logo ru") });

            LanguageController language = Add<LanguageController>("Language");
            TextSizeController sizes = Add<TextSizeController>("Button Labels");
            // Each key's label goes into both TextSizeController.Texts and a LocalizationModule at
            // the same index. Only the play label has ToUpper set.
            string[] keys = { "title_play_btn", "title_options_btn", "title_profile_btn", "title_exit_btn" };
            for (int i = 0; i < keys.Length; i++)
            {
                TextMeshProUGUI label = Text("Label " + (i + 1), sizes.gameObject);
                // Sizes cycle: i = 0, 1, 2, 3 give 34, 38, 30 and 34.
                label.fontSize = 30 + 4 * ((i + 1) % 3);
                sizes.Texts.Add(label);
                language.LocalizationModules.Add(new LocalizationModule { Key = keys[i], LocalizableMeshText = label, ToUpper = i == 0 });
            }
        }

        #endregion

        #region Home

        private static void BuildHome()
        {
            BackgroundController background = Add<BackgroundController>("Background");
            background.BackgroundImage = background.gameObject.AddComponent<Image>();
            background.Backgrounds = Sprites("World Background", 2);

            // the page buttons come first, so that the pages set their state
            PagesSwitcher pages = null;
            // The lambdas read pages when clicked, not when created, so they reach the switcher
            // assigned below. A click before that assignment would find null.
            ButtonState previous = ButtonState("Previous Page", null, () => pages.PreviousPage());
            ButtonState next = ButtonState("Next Page", null, () => pages.NextPage());
            pages = Add<PagesSwitcher>("Pages");
            pages.PreviousPageButton = previous;
            pages.NextPageButton = next;
            pages.Page = Object("Level Pages", pages.gameObject);
            // Two pages, stepping -1920 on x at speed 240. The world pages below sit 1920 apart on
            // x, the step's size.
            pages.MaxPages = 2;
            pages.StepPagePosition = new Vector3(-1920, 0, 0);
            pages.Speed = 240;
            for (int world = 1; world <= 2; world++)
            {
                GameObject page = Object("World " + world, pages.Page);
                page.transform.localPosition = new Vector3(1920 * (world - 1), 0, 0);
                for (int level = 1; level <= 2; level++)
                {
                    // Level numbers continue across worlds: world 2's first button is "Level 3",
                    // with the text "3".
                    int number = 2 * (world - 1) + level;
                    GameObject button = Text("Level " + number, page, number.ToString()).gameObject;
                    // Each level button is a text object with a Collider2D and a WindowSelect, not
                    // a UI Button.
                    button.AddComponent<Collider2D>();
                    button.AddComponent<WindowSelect>();
                }
            }

            HomeController home = Add<HomeController>("Home Controller");
            home.PagesSwitcher = pages;
            for (int i = 1; i <= 3; i++)
            {
                HomeObject homeObject = Add<HomeObject>("Home Object " + i, home.gameObject);
                // MyIndex runs from 1 to 3, matching ObjectsCount 3.
                homeObject.MyIndex = i;
                home.Objects.Add(homeObject);
            }

            ObjectHider menu = Add<ObjectHider>("Menu Tab");
            menu.gameObject.AddComponent<Collider2D>();
            menu.MainObject = Object("Menu Panel", menu.gameObject);
            // The panel starts at its DisablePosition, (0, -100, 0).
            menu.DisablePosition = menu.MainObject.transform.localPosition = new Vector3(0, -100, 0);

            WallpaperController wallpapers = Add<WallpaperController>("Wallpapers");
            wallpapers.WallpapersWindow = Object("Wallpapers Window", wallpapers.gameObject, false);
            wallpapers.BackgroundImage = Add<Image>("Wallpaper", wallpapers.WallpapersWindow);
            wallpapers.LockBackgroundObject = Text("Lock", wallpapers.WallpapersWindow, "Locked").gameObject;
            // The lock text starts hidden.
            wallpapers.LockBackgroundObject.SetActive(false);
            wallpapers.SetWallpaperButton = Object("Set Wallpaper", wallpapers.WallpapersWindow);
            wallpapers.PreviousButton = ButtonState("Previous Wallpaper", wallpapers.WallpapersWindow, wallpapers.PreviosBack);
            wallpapers.NextButton = ButtonState("Next Wallpaper", wallpapers.WallpapersWindow, wallpapers.NextBack);
            wallpapers.Backgrounds = Sprites("Wallpaper", 2);

            TutorialController tutorial = Add<TutorialController>("Tutorial");
            // The tutorial has one page, built from the controller, index 0 and two texts.
            tutorial.Pages.Add(TutorialPage(tutorial, 0, "Pick an open level on the map", "Your wallpapers are in the menu"));

            ComicsController comicsController = Add<ComicsController>("Comics Controller");
            comicsController.Parent = Object("Comics Parent");
            // The Comics object goes through Engine.Prefab. Its main window is itself, with three
            // inactive frames and a text.
            Comics comics = Engine.Prefab(Object("Comics")).AddComponent<Comics>();
            comics.Index = 1;
            comics.MainWindow = comics.gameObject;
            for (int i = 1; i <= 3; i++)
            {
                comics.Frames.Add(Object("Frame " + i, comics.gameObject, false));
            }
            comics.ComicsText = Text("Comics Text", comics.gameObject);
            // Links world 1, level 1 to the comics object.
            comicsController.ComicsSettings.Add(new ComicsSettings { World = 1, Level = 1, MainObject = comics.gameObject });
        }

        #endregion
    }
}
