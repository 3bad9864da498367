// The host's part: Unity loads scenes from scene files, which are not in the repository. This
// registers the three scenes the code names, in build order, and builds the two small ones.
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The scenes in build order: Start (0), Menu (1) and Town (2).
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            EngineLoop.RegisterScene("Start", BuildStart);
            EngineLoop.RegisterScene("Menu", BuildMenu);
            EngineLoop.RegisterScene("Town", TownScene.Build);
        }

        /// <summary>
        /// StartScene routes to Town or Menu.
        /// </summary>
        static void BuildStart()
        {
            new GameObject("StartScene").AddComponent<StartScene>();
        }

        /// <summary>
        /// No code of the project belongs to the menu, so it is empty.
        /// </summary>
        static void BuildMenu()
        {
        }
    }
}
