// Stand-in for the third-party touch camera package that `using BE;` names: not that package's code.
// Only the members the project calls: the movement switches, and following a target.
using UnityEngine;

namespace BE
{
    /// <summary>
    /// Lives on the main camera. While curObj is set, the camera stays at curObj's position plus
    /// targetOffsetFollow.
    /// </summary>
    public class MobileRTSCam : MonoBehaviour
    {
        public static bool cameraCanMove = true;

        public Vector3 targetOffsetFollow;
        public Transform curObj;

        /// <summary>
        /// Switches the touch rotation; this stand-in camera never rotates.
        /// </summary>
        public static void TurnRotateFunctions(bool value)
        {
        }

        public void SetTargetPosition()
        {
            if (curObj != null)
            {
                transform.position = curObj.position + targetOffsetFollow;
            }
        }

        void Update()
        {
            SetTargetPosition();
        }
    }
}
