using UnityEngine;

namespace PopulationEngine
{
    public class RestartScene : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Restart()
        {
            // Reloads the current scene by index, so every scene object starts again from its
            // initial state.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
