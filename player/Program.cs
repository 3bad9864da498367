// The host's part: what Unity does when it plays the game, and no more. Loads the scene its
// argument names (default Town), runs frames of a fixed length, prints every log line with the game
// time, and takes the player's hand from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const string Help =
            "commands: wait SECONDS | click X Z | drag X1 Z1 X2 Z2 | key NAME | press NAME | call TYPE METHOD [ARGS] | show [TEXT] | where [TAG] | load SCENE | quit";

        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            EngineLoop.Logged += (line, isError) =>
                Console.WriteLine("[" + Time.time.ToString("0.00") + "] " + (isError ? "ERROR " : string.Empty) + line);
            Scenes.Register();
            string scene = args.Length > 0 ? args[0] : "Town";
            Console.WriteLine("Loading scene " + scene + ". " + Help);
            EngineLoop.LoadScene(scene);
            EngineLoop.Step();
            Console.WriteLine("Scene " + EngineLoop.CurrentScene + " loaded.");

            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                int loads = EngineLoop.LoadCount;
                bool goOn = Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                if (EngineLoop.LoadCount != loads)
                {
                    Console.WriteLine("Scene " + EngineLoop.CurrentScene + " loaded.");
                }
                if (!goOn)
                {
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// One command of the player's hand. False ends the program.
        /// </summary>
        public static bool Run(string[] words)
        {
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "wait":
                        EngineLoop.Run(Number(words[1]));
                        break;
                    case "click":
                        Click(Number(words[1]), Number(words[2]));
                        break;
                    case "drag":
                        Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                        break;
                    case "key":
                        EngineLoop.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        EngineLoop.Step();
                        break;
                    case "press":
                        Press(string.Join(" ", words.Skip(1)));
                        break;
                    case "call":
                        Call(words[1], words[2], words.Skip(3).ToArray());
                        break;
                    case "show":
                        Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : string.Empty);
                        break;
                    case "where":
                        Where(words.Length > 1 ? words[1] : string.Empty);
                        break;
                    case "load":
                        EngineLoop.LoadScene(words[1]);
                        EngineLoop.Step();
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine(Help);
            }
            catch (FormatException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine(ex.Message);
            }
            return !EngineLoop.QuitRequested;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The button goes down on one frame and up on the next.
        /// </summary>
        public static void Click(float x, float z)
        {
            EngineLoop.SetMouse(x, z, true);
            EngineLoop.Step();
            EngineLoop.SetMouse(x, z, false);
            EngineLoop.Step();
        }

        /// <summary>
        /// Down at the first point, held while the pointer moves in ten steps, up at the second.
        /// </summary>
        public static void Drag(float x1, float z1, float x2, float z2)
        {
            EngineLoop.SetMouse(x1, z1, true);
            EngineLoop.Step();
            for (int i = 1; i <= 10; i++)
            {
                EngineLoop.SetMouse(x1 + (x2 - x1) * i / 10f, z1 + (z2 - z1) * i / 10f, true);
                EngineLoop.Step();
            }
            EngineLoop.SetMouse(x2, z2, false);
            EngineLoop.Step();
        }

        /// <summary>
        /// A button by its object name: its onClick, if it is active and interactable.
        /// </summary>
        public static void Press(string name)
        {
            GameObject go = EngineLoop.SceneObjects(true).FirstOrDefault(g => g.name == name && g.GetComponent<Button>() != null);
            if (go == null)
            {
                Console.WriteLine("No active button " + name + ".");
                return;
            }
            Button button = go.GetComponent<Button>();
            if (!button.interactable || !button.enabled)
            {
                Console.WriteLine(name + " is not interactable.");
                return;
            }
            Guard(() => button.onClick.Invoke());
        }

        /// <summary>
        /// A public method of the scene's component of that type, as a button wired in the Inspector
        /// calls it. An argument is a number, a word, or the name of a scene object whose component of
        /// the parameter's type is passed.
        /// </summary>
        public static void Call(string typeName, string methodName, string[] args)
        {
            Component target = EngineLoop.SceneComponents()
                .Where(c => c.GetType().Name == typeName)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1)
                .FirstOrDefault();
            if (target == null)
            {
                Console.WriteLine("No " + typeName + " in the scene.");
                return;
            }
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                Console.WriteLine("No public " + typeName + "." + methodName + " taking " + args.Length + " arguments.");
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = Argument(args[i], parameters[i].ParameterType);
            }
            Guard(() => method.Invoke(method.IsStatic ? null : target, values));
        }

        static object Argument(string word, Type type)
        {
            if (type == typeof(string))
            {
                return word;
            }
            if (type == typeof(bool))
            {
                return bool.Parse(word);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(double.Parse(word, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            GameObject go = EngineLoop.SceneObjects(false).FirstOrDefault(g => g.name == word);
            if (go == null)
            {
                throw new ArgumentException("No scene object " + word + ".");
            }
            if (type == typeof(GameObject))
            {
                return go;
            }
            MethodInfo get = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
            object component = get.Invoke(go, null);
            if (component == null)
            {
                throw new ArgumentException(word + " has no " + type.Name + ".");
            }
            return component;
        }

        /// <summary>
        /// An exception in a handler is logged as the engine logs one in a script, and play goes on.
        /// </summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                EngineLoop.WriteException(ex);
            }
        }

        /// <summary>
        /// The active Texts' names and text, those holding the filter in either.
        /// </summary>
        public static void Show(string filter)
        {
            foreach (GameObject go in EngineLoop.SceneObjects(true))
            {
                Text text = go.GetComponent<Text>();
                if (text == null || !text.enabled)
                {
                    continue;
                }
                string name = go.transform.parent != null && go.name == "Label" ? go.transform.parent.name + "/" + go.name : go.name;
                if (filter.Length == 0 || name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
                    || text.text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Console.WriteLine("  " + name + ": " + text.text.Replace("\n", " | "));
                }
            }
        }

        /// <summary>
        /// Where the things a click acts on and that have no fixed place stand, and the guards and
        /// stage crew sent to them: the x and z that click takes of each active object with one of
        /// those tags, those holding the filter.
        /// </summary>
        public static void Where(string filter)
        {
            string[] tags = { "PersonNPC", "MoneyWhoop", "NPCProblem", "StageRepair", "NPC_Police", "NPC_Maintainence" };
            foreach (GameObject go in EngineLoop.SceneObjects(true))
            {
                if (tags.Contains(go.tag) && go.tag.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Vector3 position = go.transform.position;
                    Console.WriteLine("  " + go.tag + " " + position.x.ToString("0.#") + " " + position.z.ToString("0.#"));
                }
            }
        }
    }
}
