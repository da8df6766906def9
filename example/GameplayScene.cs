// The Gameplay scene, as the Unity scene holds it: the level's controller with its prefabs, the colour buttons,
// hints, mistakes, windows and the tutorial.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class SceneBuilders
    {
        /// <summary>
        /// If Engine.LoadScene runs this as a scene builder, its build counter is raised the whole
        /// time, so no behaviour attached here gets Awake or OnEnable until this returns. After
        /// that, each behaviour on an active object is woken in the order its component was
        /// attached, which puts the Gameplay Controller first.
        /// </summary>
        private static void BuildGameplay()
        {
            GameplayController gameplay = Add<GameplayController>("Gameplay Controller");
            gameplay.CellSize = new Vector2(50, 50);
            gameplay.BorderSize = new Vector2(4, 4);
            gameplay.StartNumbersUpPanelPosition = new Vector2(0, 300);
            gameplay.StartNumbersLeftPanelPosition = new Vector2(-300, 125);
            gameplay.NumbersLeftPanelStep = new Vector2(0, -250);
            gameplay.CoinsAmount = 5;
            gameplay.CellTextures = Sprites("Cell Texture", 2);

            gameplay.GridMainObject = Object("Grid");
            gameplay.GridMainObject.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 500);
            // blackPanel is filled through Set by its field name, and what it holds is the
            // RectTransform of a child of Grid.
            Set(gameplay, "blackPanel", Object("Black Panel", gameplay.GridMainObject, false).GetComponent<RectTransform>());
            gameplay.CellParent = Object("Cells", gameplay.GridMainObject);
            gameplay.NumberParentLeft = Object("Numbers Left", gameplay.GridMainObject);
            gameplay.NumberParentUp = Object("Numbers Up", gameplay.GridMainObject);
            gameplay.BordersParent = Object("Borders", gameplay.GridMainObject);
            gameplay.NumbersPanelsParent = Object("Number Panels", gameplay.GridMainObject);
            // Dark Grid Back gets no parent, unlike the other grid parts, so it is a root object
            // of its own and not a child of Grid.
            gameplay.DarkGridBack = Object("Dark Grid Back", null, false);
            BuildGameplayPrefabs(gameplay);

            gameplay.GuiPanelObject = Object("GUI");
            gameplay.CoinsOnLevelText = Text("Coins", gameplay.GuiPanelObject, "0");
            // Three colour buttons go into ColorButtons in creation order, so index 0 is Colour 1.
            // Each starts with its Button disabled, and a click calls the EnableColor of that same
            // ColorButton.
            for (int i = 1; i <= 3; i++)
            {
                ColorButton colour = Add<ColorButton>("Colour " + i, gameplay.GuiPanelObject);
                colour.CurrentButton = colour.gameObject.AddComponent<Button>();
                colour.CurrentButton.enabled = false;
                colour.CurrentButton.onClick.AddListener(colour.EnableColor);
                colour.ColorImage = colour.gameObject.AddComponent<Image>();
                Set(colour, "activeImage", Object("Active", colour.gameObject, false));
                colour.DoneImage = Object("Done", colour.gameObject, false);
                colour.LockImage = Object("Lock", colour.gameObject);
                gameplay.ColorButtons.Add(colour);
            }
            // Three mistake markers go into Mistakes in creation order, and each has its own Cross
            // child.
            for (int i = 1; i <= 3; i++)
            {
                Mistake mistake = Add<Mistake>("Mistake " + i, gameplay.GuiPanelObject);
                mistake.CrossObject = Object("Cross", mistake.gameObject, false);
                gameplay.Mistakes.Add(mistake);
            }
            gameplay.ModeChangerObject = Object("Mode Changer", gameplay.GuiPanelObject);
            Toggle("Cross Mode", gameplay.ModeChangerObject, gameplay.EnableCrossMode);

            gameplay.WindowsObject = Object("Windows");
            // The chained assignment gives both fields the same Effects object, so bonuses and
            // animation texts share one parent. The hints below use it too.
            gameplay.BonusObjectParent = gameplay.AnimationTextObjectParent = Object("Effects");
            // Both hints share this one prefab. Engine.Prefab takes it out of the scene before its
            // Image and HintObject are added, so those components are never woken there and run
            // only in copies made by Instantiate.
            GameObject hintObjectPrefab = Engine.Prefab(Object("Hint Object"));
            hintObjectPrefab.AddComponent<Image>();
            hintObjectPrefab.AddComponent<HintObject>().Speed = 40;
            for (int i = 1; i <= 2; i++)
            {
                Hint hint = Add<Hint>("Hint " + i, gameplay.GuiPanelObject);
                // Hint 1 gets Type_1 and a cooldown of 5 * 2 = 10. Hint 2 gets Type_2 and 5 * 3 =
                // 15.
                hint.Type = i == 1 ? HintType.Type_1 : HintType.Type_2;
                hint.CooldownTime = 5 * (i + 1);
                hint.Front = Add<Image>("Cooldown", hint.gameObject, false);
                hint.HintWindow = Object("Hint " + i + " Window", gameplay.WindowsObject, false);
                hint.HintObjectPrefab = hintObjectPrefab;
                hint.HintObjectParent = gameplay.BonusObjectParent;
                hint.CreatPosition = new Vector3(-600, -300, 0);
                // Under Engine.Apply a disabled behaviour still gets Awake once its object is
                // active, but OnEnable, Start and Update wait until something enables it.
                hint.enabled = false;
                gameplay.Hints.Add(hint);
            }
            // Hints[1] is hint 2, the Type_2 one, so the choose-a-cell text goes into its window.
            // This depends on the loop above having filled Hints.
            Text("Choose", gameplay.Hints[1].HintWindow, "Choose a cell");

            // The menu window is created under Windows but is not stored on the controller.
            Add<MenuWindow>("Menu Window", gameplay.WindowsObject, false);
            gameplay.Finish = Add<Finish>("Finish Window", gameplay.WindowsObject, false);
            // Finish.Stars gets Star 1 to Star 3 in that order.
            for (int i = 1; i <= 3; i++)
            {
                gameplay.Finish.Stars.Add(Object("Star " + i, gameplay.Finish.gameObject, false));
            }
            gameplay.Finish.LevelWindowNameText = Text("Quality", gameplay.Finish.gameObject);
            gameplay.Finish.LevelNameText = Text("Level Name", gameplay.Finish.gameObject);
            gameplay.Finish.CoinsCountText = Text("Coins", gameplay.Finish.gameObject);
            // The game-over window also uses MenuWindow, and the controller keeps only its
            // GameObject.
            gameplay.GameoverWindowObject = Add<MenuWindow>("Gameover Window", gameplay.WindowsObject, false).gameObject;
            // Back To Game has no parent, and the controller stores its GameObject, not the text
            // component.
            gameplay.BackToGameplayTextObject = Text("Back To Game", null, "Click to go back to the level").gameObject;
            gameplay.BackToGameplayTextObject.SetActive(false);

            // The Animator and the animation text sit on the animation controller's own object.
            GameplayAnimationController animation = Add<GameplayAnimationController>("Gameplay Animation");
            animation.GameplayAnimator = animation.gameObject.AddComponent<Animator>();
            animation.AnimationText = animation.gameObject.AddComponent<TextMeshProUGUI>();

            OwlGameplay owl = Add<OwlGameplay>("Owl");
            owl.Head = Object("Head", owl.gameObject).transform;
            owl.Sensitivity = 1;
            // currentCamera is filled through Set by field name with a Camera on the same object,
            // and the aspect is given as 16 by 10.
            CameraNormolizer normalizer = Add<CameraNormolizer>("Main Camera");
            Set(normalizer, "currentCamera", normalizer.gameObject.AddComponent<Camera>());
            normalizer.OrthographicSize = 5;
            normalizer.WidthAspectRatio = 16;
            normalizer.HeightAspectRatio = 10;

            // Three pages are added in order, with PageLevel 1, 2 and 0; they have three, two and
            // one steps.
            TutorialController tutorial = Add<TutorialController>("Tutorial");
            tutorial.Pages.Add(TutorialPage(tutorial, 1, "Pick a colour", "Drag along a line to paint its cells", "A wrong cell is a mistake"));
            tutorial.Pages.Add(TutorialPage(tutorial, 2, "Use the second hint", "Choose a cell: it and its neighbours are solved"));
            tutorial.Pages.Add(TutorialPage(tutorial, 0, "Hints, coins and stars are yours"));
        }

        /// <summary>
        /// Makes a page under the tutorial's object, named after its level, with one TutorialStep
        /// child per string in argument order, each holding its text. Passing no strings gives a
        /// page with no steps.
        /// </summary>
        private static TutorialPage TutorialPage(TutorialController tutorial, int level, params string[] steps)
        {
            TutorialPage page = Add<TutorialPage>("Tutorial Page " + level, tutorial.gameObject, false);
            page.PageLevel = level;
            foreach (string step in steps)
            {
                TutorialStep tutorialStep = Add<TutorialStep>("Step", page.gameObject, false);
                Text("Tutorial Step", tutorialStep.gameObject, step);
                page.PageSteps.Add(tutorialStep);
            }
            return page;
        }

        /// <summary>
        /// Each prefab root goes through Engine.Prefab before any component is added.
        /// Engine.Refresh walks up to the root, finds the asset flag and returns, so no behaviour
        /// in these trees gets callbacks. Engine.Instantiate later copies the whole tree and points
        /// fields that reference objects inside it, such as Cell.ColorImage, at the copies.
        /// </summary>
        private static void BuildGameplayPrefabs(GameplayController gameplay)
        {
            Cell cell = Engine.Prefab(Object("Cell")).AddComponent<Cell>();
            // This Collider2D lets Engine.MouseMessage send OnMouseEnter, OnMouseOver and
            // OnMouseExit to a copied cell under the mouse.
            cell.Collider = cell.gameObject.AddComponent<Collider2D>();
            cell.ColorImage = Add<SpriteRenderer>("Color", cell.gameObject, false);
            // ColorObject is the Color child itself, so in every copy it and ColorImage refer to
            // the same copied child.
            cell.ColorObject = cell.ColorImage.gameObject;
            cell.MistakeObject = Object("Mistake", cell.gameObject, false);
            cell.SelectShadow = Object("Select Shadow", cell.gameObject, false);
            cell.MouseEnterShadow = Object("Mouse Shadow", cell.gameObject, false);
            cell.BlockObject = Object("Block", cell.gameObject, false);
            cell.MyNumber = Add<TextMeshPro>("Number", cell.gameObject, false);
            gameplay.CellPrefab = cell.gameObject;

            Number number = Engine.Prefab(Object("Number")).AddComponent<Number>();
            number.TextValue = number.gameObject.AddComponent<TextMeshProUGUI>();
            number.StrikeImage = Add<Image>("Strike", number.gameObject, false);
            number.StrikeImage.gameObject.AddComponent<Animator>();
            gameplay.NumberPrefab = number.gameObject;

            // The up and left panel prefabs differ only in name and size: 250 by 150 against 150
            // by 250.
            gameplay.NumbersPanelUpPrefab = NumbersPanel("Numbers Panel Up", new Vector2(250, 150));
            gameplay.NumbersPanelLeftPrefab = NumbersPanel("Numbers Panel Left", new Vector2(150, 250));
            // The eight border prefabs are bare objects; no component is added to them here.
            gameplay.LeftUpAngleBorderPrefab = Engine.Prefab(Object("Left Up Border"));
            gameplay.LeftDownAngleBorderPrefab = Engine.Prefab(Object("Left Down Border"));
            gameplay.RightUpAngleBorderPrefab = Engine.Prefab(Object("Right Up Border"));
            gameplay.RightDownAngleBorderPrefab = Engine.Prefab(Object("Right Down Border"));
            gameplay.LeftBorderPrefab = Engine.Prefab(Object("Left Border"));
            gameplay.RightBorderPrefab = Engine.Prefab(Object("Right Border"));
            gameplay.UpBorderPrefab = Engine.Prefab(Object("Up Border"));
            gameplay.DownBorderPrefab = Engine.Prefab(Object("Down Border"));

            BonusObject bonus = Engine.Prefab(Object("Bonus")).AddComponent<BonusObject>();
            bonus.CurrentAnimator = bonus.gameObject.AddComponent<Animator>();
            bonus.ObjectImage = Add<Image>("Image", bonus.gameObject);
            bonus.CoinsAmountText = Text("Coins", bonus.gameObject);
            // The bonus prefab carries one sprite for each kind it can show: hint 1, hint 2 and
            // coins.
            bonus.Hint1Sprite = Sprite("Hint 1 Bonus");
            bonus.Hint2Sprite = Sprite("Hint 2 Bonus");
            bonus.CoinsSprite = Sprite("Coins Bonus");
            gameplay.BonusObjectPrefab = bonus.gameObject;

            GameplayAnimationText text = Engine.Prefab(Object("Animation Text")).AddComponent<GameplayAnimationText>();
            text.GameplayAnimator = text.gameObject.AddComponent<Animator>();
            text.AnimationText = text.gameObject.AddComponent<TextMeshProUGUI>();
            gameplay.AnimationTextObjectPrefab = text.gameObject;
        }

        /// <summary>
        /// Builds a numbers-panel prefab of the given size with five Select children, Select 1 to
        /// Select 5 in order, and returns its root. The RectTransform is read from the object
        /// rather than added, so without one the sizeDelta line throws.
        /// </summary>
        private static GameObject NumbersPanel(string name, Vector2 size)
        {
            NumbersPanel panel = Engine.Prefab(Object(name)).AddComponent<NumbersPanel>();
            panel.RectTransform = panel.GetComponent<RectTransform>();
            panel.RectTransform.sizeDelta = size;
            for (int i = 1; i <= 5; i++)
            {
                panel.SelectPanels.Add(Object("Select " + i, panel.gameObject, false));
            }
            return panel.gameObject;
        }
    }
}
