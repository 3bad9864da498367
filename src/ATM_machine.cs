using UnityEngine;
using System.Collections.Generic;

public class ATM_machine : MonoBehaviour {
    public Transform NPCDestination_Start; //Line trigger point.
    public NPCWaypoint[] npcsInLine; //Spots in Line
    public bool[] lineSpotsUsed; //Spots that are registered.
    public Transform[] lineSpots;
    public Transform lineExit;
    public Transform[] locations; //Spawn location upon completion.
    public List<Transform> npcQueue = new List<Transform>();

    /// <summary>
    /// Appends with no duplicate check, so the same transform can be queued twice. Nothing here
    /// removes entries.
    /// </summary>
    public void AddToQueue(Transform npcToAdd)
    {
        npcQueue.Add(npcToAdd);
    }

    public int amtUsed;
}
