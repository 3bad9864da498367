using UnityEngine;

namespace PopulationEngine
{
    /// <summary>
    /// Event hooks of a visitor. NPCMotor requires it on the same object; nothing calls a member of
    /// it, so it holds nothing of its own.
    /// </summary>
    public class NPCEvents : MonoBehaviour
    {
    }
}
