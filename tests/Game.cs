using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Festival.Tests
{
    /// <summary>
    /// One run of the program: the engine stand-in and the game's static state as at a fresh start,
    /// saves in their own folder, and the scenes the player registers. A second Game on the same
    /// folder is the program started again.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly string DataPath;
        bool ownsFolder;

        public Game(string dataPath = null, int seed = 1)
        {
            ResetStatics();
            EngineLoop.Reset();
            ownsFolder = dataPath == null;
            DataPath = dataPath ?? Directory.CreateTempSubdirectory("festival").FullName;
            EngineLoop.DataPath = DataPath;
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
        }

        /// <summary>
        /// Town for a player who has done the tutorial: a first run that finishes it, then the
        /// program started again.
        /// </summary>
        public static Game TutorialDone()
        {
            Game first = new Game().Load();
            SaveManager.didTutorial = true;
            SaveManager.SaveDataToDisk();
            return first.Restart();
        }

        /// <summary>
        /// The program started again on the same saves; the new Game owns their folder.
        /// </summary>
        public Game Restart()
        {
            Game next = new Game(DataPath);
            next.ownsFolder = ownsFolder;
            ownsFolder = false;
            return next.Load();
        }

        /// <summary>
        /// Loads the scene and runs two frames: every Start, then the save's load.
        /// </summary>
        public Game Load(string scene = "Town")
        {
            EngineLoop.LoadScene(scene);
            EngineLoop.Step();
            EngineLoop.Step();
            return this;
        }

        public void Run(float seconds)
        {
            EngineLoop.Run(seconds);
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public static FestivalManager Fest
        {
            get { return FestivalManager.mThisManager; }
        }

        public static string SavePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }

        /// <summary>
        /// Buys prop type N and places it where it spawned, on tile (10, 8) at (105, 85).
        /// </summary>
        public static GameObject BuyAndPlace(int propType)
        {
            return BuyAndPlace(propType, 105f, 85f);
        }

        /// <summary>
        /// Buys prop type N, drags it from where it spawned to x, z and places it there.
        /// </summary>
        public static GameObject BuyAndPlace(int propType, float x, float z)
        {
            Fest.SetVendor(propType);
            GameObject prop = Fest.mObjToRotate.gameObject;
            if (x != 105f || z != 85f)
            {
                Program.Drag(105, 85, x, z);
            }
            Fest.DoneSettingVendor();
            return prop;
        }

        /// <summary>
        /// The Pendulum stage placed on tile (11, 12) with each act booked, first hired, into its
        /// slot (0 is 12:00), as the timeline's buttons do it.
        /// </summary>
        public static StageInformation StageWithActs(params int[] actForSlot)
        {
            FestivalManager fest = Fest;
            Find<UpgradesManager>().BuyAStage(2);
            Program.Drag(115, 105, 115, 125);
            fest.DoneSettingStage();
            TimelineCoordinator timeline = fest.timeCoord;
            for (int slot = 0; slot < actForSlot.Length; slot++)
            {
                int act = actForSlot[slot];
                if (!timeline.talentBought[act])
                {
                    timeline.SelectATalent(act);
                    timeline.HireATalent();
                }
                timeline.SelectTilelineTile(timeline.stage3Images[slot].GetComponent<CurrentEventTime>());
                Program.Press("Pick" + act);
                Program.Press("SetTalentButton");
            }
            return fest.stageInfo_Pendulum;
        }

        public void AssertNoErrors()
        {
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Every static field of the game and the camera package as the program first saw it:
        /// values as they were, arrays copied, lists and other objects made anew.
        /// </summary>
        static readonly List<KeyValuePair<FieldInfo, Func<object>>> startValues = CaptureStatics();

        static List<KeyValuePair<FieldInfo, Func<object>>> CaptureStatics()
        {
            List<KeyValuePair<FieldInfo, Func<object>>> values = new List<KeyValuePair<FieldInfo, Func<object>>>();
            Type[] types = typeof(FestivalManager).Assembly.GetTypes().Concat(new[] { typeof(BE.MobileRTSCam) }).ToArray();
            foreach (Type type in types.Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsLiteral || field.IsInitOnly)
                    {
                        continue;
                    }
                    object value = field.GetValue(null);
                    Func<object> make;
                    if (value == null || value is string || value.GetType().IsValueType)
                    {
                        make = () => value;
                    }
                    else if (value is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        make = () => copy.Clone();
                    }
                    else
                    {
                        Type made = value.GetType();
                        make = () => Activator.CreateInstance(made);
                    }
                    values.Add(new KeyValuePair<FieldInfo, Func<object>>(field, make));
                }
            }
            return values;
        }

        static void ResetStatics()
        {
            foreach (KeyValuePair<FieldInfo, Func<object>> start in startValues)
            {
                start.Key.SetValue(null, start.Value());
            }
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (ownsFolder)
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
