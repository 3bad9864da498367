/*
 * Holds one toilet's route and line data, which NPCWaypoint reads and writes. locations[0] is the
 * line start, lineSpots with the parallel lineSpotsUsed and npcsInLine arrays form the queue, and
 * AmtUsed counts uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortableToilet : MonoBehaviour {

	public Transform[] locations;
	public List<Transform> npcQueue = new List<Transform>(); // NPCs waiting to use this toilet
	public NPCWaypoint[] npcsInLine;
	public bool[] lineSpotsUsed;
	public Transform[] lineSpots;
	public Transform lineExit;
	public int AmtUsed;

	public void AddToQueue(Transform npcToAdd) {
		npcQueue.Add(npcToAdd);
	}
}
