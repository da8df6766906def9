// The host's part: starts the game from the Loader scene, runs its frames, and carries out typed commands as a
// player's clicks, typing, mouse and keys would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Every command's output and each scene-load line go to Output. Each command except show and
    /// notes is followed by played frames, so the next command sees the game as the last one left
    /// it.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The property is read at each write, including by the scene-loaded handler, so replacing
        /// it (for example with a StringWriter) redirects all later output.
        /// </summary>
        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>Builds the Loader scene and runs it through the splash and loading screens to the Title scene.</summary>
        public static void Start()
        {
            Load();
            // The loop plays frame by frame until Title is active, capped at 3000 frames. If Title
            // never comes, Start still returns and settles in whatever scene is active.
            for (int i = 0; i < 3000 && SceneManager.GetActiveScene().name != Scenes.Title; i++)
            {
                Engine.Frame();
            }
            Settle(1);
        }

        /// <summary>Builds the Loader scene and runs its first frame.</summary>
        public static void Load()
        {
            Engine.Reset();
            // Prints "scene <name>" for every later scene load, through whatever Output holds at
            // that moment.
            SceneManager.sceneLoaded += (scene, mode) => Output.WriteLine("scene " + scene.name);
            // Builders must be registered before LoadScene, so that the Loader name has a builder
            // when the load is carried out.
            SceneBuilders.Register();
            SceneManager.LoadScene(Scenes.Loader);
            // LoadScene only queues the request, and loads happen at the end of a frame. The first
            // Frame builds the Loader scene and the second runs its objects once.
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>Carries out one command, then lets the frames go on (a second, and on to the end of a scene load).</summary>
        public static void Execute(string line)
        {
            // Splits on spaces and drops empty words, so "click   Play" gives two words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with '#' run nothing and let no time
            // pass.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            try
            {
                switch (words[0])
                {
                    case "call":
                        // A missing target makes words[1] throw IndexOutOfRangeException, which
                        // the catch below reports.
                        Call(words[1], words.Length > 2 ? words[2] : null);
                        break;
                    case "click":
                        // Takes everything after the first space of the trimmed line, so names may
                        // hold spaces: "click Next Page#2" targets the second active "Next Page"
                        // button.
                        Click(line.Trim().Split(' ', 2)[1]);
                        break;
                    case "type":
                        // The text is the rest of the trimmed line after the second space, spaces
                        // kept: "type A.B hello world" sets "hello world". With no text the field
                        // is set to "".
                        Property<InputField>(words[1]).text = line.Trim().Split(' ', 3).ElementAtOrDefault(2) ?? "";
                        break;
                    case "toggle":
                        // Only on, off, true or false are accepted; any other word raises
                        // ArgumentException through Parse.
                        Property<Toggle>(words[1]).isOn = (bool)Parse(words[2], typeof(bool));
                        break;
                    case "slide":
                        // The number is read with the invariant culture, so "0.5" works and "0,5"
                        // fails.
                        Property<Slider>(words[1]).value = (float)Parse(words[2], typeof(float));
                        break;
                    case "drag":
                        Drag(words.Skip(1).ToArray());
                        break;
                    case "key":
                        // An unknown key name makes Enum.Parse throw ArgumentException. The key is
                        // down for exactly one frame, and the frames of the Settle below see it
                        // up.
                        KeyCode key = Enum.Parse<KeyCode>(words[1]);
                        Engine.SetKey(key, true);
                        Engine.Frame();
                        Engine.SetKey(key, false);
                        break;
                    case "focus":
                        Engine.Focus((bool)Parse(words[1], typeof(bool)));
                        break;
                    case "wait":
                        // Returns before the shared Settle(1), so "wait 2" plays 2 seconds, any
                        // pending load and the half second, with no extra second.
                        Settle((float)Parse(words[1], typeof(float)));
                        return;
                    case "show":
                        // Returns without settling, so showing lets no time pass.
                        Show();
                        return;
                    default:
                        throw new ArgumentException("unknown command '" + words[0] + "'");
                }
            }
            catch (Exception exception) when (exception is ArgumentException || exception is IndexOutOfRangeException || exception is FormatException || exception is InvalidCastException)
            {
                // Only these four exception types are caught and printed as "error: …", and the
                // command then ends with no time passing. Any other exception leaves Execute.
                Output.WriteLine("error: " + exception.Message);
                return;
            }
            Settle(1);
        }

        /// <summary>
        /// Plays the given seconds, then frames while a scene is loading (at most 3000), then half
        /// a second more.
        /// </summary>
        private static void Settle(float seconds)
        {
            Engine.Run(seconds);
            for (int i = 0; i < 3000 && Engine.SceneLoading; i++)
            {
                Engine.Frame();
            }
            Engine.Run(0.5f);
        }

        #region Targets

        // "Type" or "Type#n": the n-th component of that type on an active object, else the n-th of all in the scene.
        private static Component Find(string target)
        {
            string type = target.Split('#')[0];
            // The name is tried first as a full type name in Game's assembly, then as a simple
            // name among Engine's assembly types. Inactive objects are included in the search. A
            // type that is not a Component makes Cast throw InvalidCastException, which Execute
            // reports.
            return Pick(UnityEngine.Object.FindObjectsOfType(typeof(Game).Assembly.GetType(type) ?? typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == type) ?? throw new ArgumentException("no type '" + type + "'"), true).Cast<Component>(), target);
        }

        // The n-th ("#n") of the components on active objects, else of all of them.
        private static Component Pick(IEnumerable<Component> found, string target)
        {
            string[] parts = target.Split('#');
            // Without '#' the first match is taken. "Slider#x" throws FormatException from
            // int.Parse.
            int number = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            Component[] all = found.ToArray();
            Component[] active = all.Where(component => component.gameObject.activeInHierarchy).ToArray();
            // Inactive components count only when none is active. With one active and two inactive
            // Sliders, "Slider#1" is the active one and "Slider#2" fails.
            Component[] candidates = active.Length > 0 ? active : all;
            if (number < 1 || number > candidates.Length)
            {
                throw new ArgumentException("no " + target + " in the scene");
            }
            return candidates[number - 1];
        }

        private static (Component component, string member) Member(string target)
        {
            // Splits at the last dot, so "Ns.Options.MusicSlider" gives the type "Ns.Options" and
            // the member "MusicSlider".
            int dot = target.LastIndexOf('.');
            if (dot < 0)
            {
                throw new ArgumentException("expected Type.Member, got '" + target + "'");
            }
            return (Find(target.Substring(0, dot)), target.Substring(dot + 1));
        }

        private static T Property<T>(string target)
        {
            (Component component, string name) = Member(target);
            // Only public properties are looked up; a field of that name gives "no property".
            PropertyInfo property = component.GetType().GetProperty(name) ?? throw new ArgumentException("no property '" + target + "'");
            // A null value fails as well, since null matches no type pattern.
            return property.GetValue(component) is T value ? value : throw new ArgumentException(target + " is not a " + typeof(T).Name);
        }

        // What a button's onClick does: the public method, with the argument read as its parameter's type.
        private static void Call(string target, string argument)
        {
            (Component component, string name) = Member(target);
            int count = argument == null ? 0 : 1;
            // OrderBy sorts false before true and keeps ties in order, so string overloads are
            // tried last. With Set(int) and Set(string), "3" goes to Set(int), while "abc" fails
            // the int parse and falls through to Set(string).
            foreach (MethodInfo method in component.GetType().GetMethods().Where(m => m.Name == name && m.GetParameters().Length == count).OrderBy(m => count > 0 && m.GetParameters()[0].ParameterType == typeof(string)))
            {
                // Parse is not required here, so a failed parse or an unsupported parameter type
                // yields null, and the next overload is tried.
                object[] arguments = count == 0 ? new object[0] : new[] { Parse(argument, method.GetParameters()[0].ParameterType, false) };
                if (count == 0 || arguments[0] != null)
                {
                    // Static methods get a null target. DoNotWrapExceptions lets the method's own
                    // exception reach Logged instead of a TargetInvocationException.
                    Logged(() => method.Invoke(method.IsStatic ? null : component, BindingFlags.DoNotWrapExceptions, null, arguments, null));
                    return;
                }
            }
            throw new ArgumentException("no method '" + target + "' that takes " + (argument ?? "nothing"));
        }

        // "Name" or "Name#n": presses the Button on that object; one that is inactive, disabled or not interactable takes no click.
        private static void Click(string target)
        {
            string name = target.Split('#')[0];
            // Matches the GameObject name exactly among all Buttons, inactive ones included; Pick
            // then prefers the active ones.
            Button button = (Button)Pick(UnityEngine.Object.FindObjectsOfType(typeof(Button), true).Cast<Button>().Where(found => found.gameObject.name == name), target);
            // When only inactive matches exist, Pick returns one of them, and it is refused here.
            if (!button.gameObject.activeInHierarchy || !button.enabled || !button.interactable)
            {
                throw new ArgumentException(name + " is disabled");
            }
            // Calls the onClick listeners directly, inside Logged, so a throwing listener does not
            // end the command.
            Logged(button.onClick.Invoke);
        }

        // A callback that throws is logged, as the engine logs it, and the commands go on.
        private static void Logged(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown, so Execute still settles the frames.
                Debug.LogException(exception);
            }
        }

        /// <summary>
        /// A word that cannot be read becomes null. When required, that null turns into an
        /// ArgumentException naming the .NET type: Parse("1,5", typeof(float)) gives "'1,5' is not
        /// a Single".
        /// </summary>
        private static object Parse(string text, Type type, bool required = true)
        {
            object value = null;
            if (type == typeof(string))
            {
                value = text;
            }
            else if (type == typeof(bool))
            {
                value = text == "on" || text == "true" ? true : text == "off" || text == "false" ? false : null;
            }
            else if (type == typeof(int) && int.TryParse(text, out int number))
            {
                value = number;
            }
            else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float real))
            {
                value = real;
            }
            // Any type other than string, bool, int and float also yields null here.
            return value != null || !required ? value : throw new ArgumentException("'" + text + "' is not a " + type.Name);
        }

        #endregion

        #region Mouse

        // "row col [row col] [right]", counted from 1: press over the first cell, move along the line, release.
        private static void Drag(string[] arguments)
        {
            // A final "right" selects the right mouse button and is not read as a number.
            bool right = arguments.LastOrDefault() == "right";
            int[] numbers = arguments.Take(right ? arguments.Length - 1 : arguments.Length).Select(word => (int)Parse(word, typeof(int))).ToArray();
            if (GameplayController.Instance == null || (numbers.Length != 2 && numbers.Length != 4))
            {
                throw new ArgumentException("drag needs a level and row col [row col] [right]");
            }
            int row = numbers[0] - 1, column = numbers[1] - 1;
            // Rows and columns are made 0-based. With one cell the end equals the start, so the
            // drag is a press and release on that cell.
            int lastRow = numbers.Length > 2 ? numbers[2] - 1 : row, lastColumn = numbers.Length > 2 ? numbers[3] - 1 : column;
            // Rejects a diagonal: the start and end must share a row or a column.
            if (row != lastRow && column != lastColumn)
            {
                throw new ArgumentException("a drag goes along a row or a column");
            }
            List<List<Cell>> cells = GameplayController.Instance.Cells;
            if (lastRow < 0 || lastRow >= cells.Count || lastColumn < 0 || lastColumn >= cells[lastRow].Count)
            {
                throw new ArgumentException("row " + (lastRow + 1) + " col " + (lastColumn + 1) + " is off the grid");
            }
            int button = right ? 1 : 0;
            // The pointer rests over the first cell for a frame before the press, and the press
            // gets a frame of its own.
            Engine.Hover(cells[row][column].gameObject);
            Engine.Frame();
            Engine.SetMouseButton(button, true);
            Engine.Frame();
            // Steps one cell per frame toward the end, since Math.Sign gives -1, 0 or 1. "drag 2 3
            // 2 6" presses at row 2 col 3, then hovers cols 4, 5 and 6.
            while (row != lastRow || column != lastColumn)
            {
                row += Math.Sign(lastRow - row);
                column += Math.Sign(lastColumn - column);
                Engine.Hover(cells[row][column].gameObject);
                Engine.Frame();
            }
            // The release happens over the last cell with its own frame; only then does the
            // pointer leave.
            Engine.SetMouseButton(button, false);
            Engine.Frame();
            Engine.Hover(null);
        }

        #endregion

        #region Show

        private static void Show()
        {
            Output.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
            // Passing false leaves inactive objects out, so hidden windows and labels are not
            // listed.
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType(typeof(Transform), false))
            {
                // TMP_Text never holds null, so the bracketed InputField text is used only on
                // objects without a TMP_Text.
                string text = transform.GetComponent<TMP_Text>()?.text ?? (transform.GetComponent<InputField>() is InputField field ? "[" + field.text + "]" : "");
                // Objects with a Number component are left out even when they hold text.
                if (text != "" && transform.GetComponent<Number>() == null)
                {
                    Output.WriteLine("  " + transform.gameObject.name + ": " + text);
                }
                else if (transform.gameObject.name.EndsWith("Window"))
                {
                    Output.WriteLine("  " + transform.gameObject.name);
                }
            }
            if (GameplayController.Instance != null)
            {
                ShowGrid(GameplayController.Instance);
            }
        }

        // One character a cell: '.' empty, the colour's number painted, 'x' crossed, '!' a mistake; then the clues
        // of the current colour, struck ones in brackets.
        private static void ShowGrid(GameplayController gameplay)
        {
            // Colours count from 1 in CurrentColors order; a current colour missing from the list
            // shows as 0.
            Output.WriteLine($"  colour {gameplay.CurrentColors.IndexOf(gameplay.CurrentColor) + 1} of {gameplay.CurrentColors.Count}, mistakes {gameplay.MistakesCount}, coins {gameplay.CoinsOnLevel}");
            // Null when no clue set has the current colour, and Clues prints that as "".
            ColorNumbers left = gameplay.ColorsNumbersLeft.FirstOrDefault(numbers => numbers.MyColor == gameplay.CurrentColor);
            ColorNumbers up = gameplay.ColorsNumbersUp.FirstOrDefault(numbers => numbers.MyColor == gameplay.CurrentColor);
            for (int i = 0; i < gameplay.LinesCount; i++)
            {
                StringBuilder row = new StringBuilder($"  {i + 1,2} ");
                foreach (Cell cell in gameplay.Cells[i])
                {
                    int colour = gameplay.CurrentColors.IndexOf(cell.ColorImage.color) + 1;
                    // Checked in this order: a shown mistake, then a painted cell of a known
                    // colour, then a cross. A cell painted with the second colour prints '2'.
                    row.Append(cell.MistakeObject.activeSelf ? '!' : cell.ColorObject.activeInHierarchy && colour > 0 ? (char)('0' + colour) : cell.BlockObject.activeInHierarchy ? 'x' : '.');
                }
                Output.WriteLine(row + "  " + Clues(left, i));
            }
            Output.WriteLine("  columns: " + string.Join(" | ", Enumerable.Range(0, gameplay.ColomnsCount).Select(j => Clues(up, j))));
        }

        private static string Clues(ColorNumbers numbers, int line)
        {
            // Numbers[line] holds one row's or column's clues. Disabled clues are bracketed, so 2
            // and 3 with 3 disabled print "2 [3]".
            return numbers == null ? "" : string.Join(" ", numbers.Numbers[line].Select(number => number.IsEnable ? number.MyValue : "[" + number.MyValue + "]"));
        }

        #endregion
    }
}
