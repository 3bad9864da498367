/*
 * Keeps static lists of spawned police and maintenance NPCs and hands jobs to them. Spawning goes
 * through the generators on the instance, reached through the static npcMan. That field is set
 * only in Start, so the static spawn calls need Start to have run first. The dispatch methods give
 * a job to the first listed NPC whose NPCWander is not already busy.
 */
using UnityEngine;
using System.Collections.Generic;
using PopulationEngine;

public class NPCManager : MonoBehaviour
{
	public static NPCManager npcMan;

	public static List<GameObject> currentPoliceNPC = new List<GameObject>();
	public static List<GameObject> currentMaintNPC = new List<GameObject>();

	[Header("Police")]
	public PopulationGenerator policeGen;
	[Header("Maintainence")]
	public PopulationGenerator maintGen;

	void Start()
    {
		npcMan = this;
	}

    public static void SpawnPolice(int amt)
    {
		// A positive amount spawns that many and rebuilds the list from every tagged object in the
		// scene; zero or less destroys the oldest entry, if there is one.
		if (amt > 0) {
			npcMan.policeGen.totalToSpawn = amt;
			npcMan.policeGen.ManualGeneration ();
			// Clearing first matters because the tag search returns earlier spawns as well as new
			// ones, so the list is rebuilt rather than appended.
			currentPoliceNPC.Clear ();
			GameObject[] findpolice = GameObject.FindGameObjectsWithTag ("NPC_Police");
			foreach (GameObject npc in findpolice) {
				currentPoliceNPC.Add (npc);
			}
		} else if (currentPoliceNPC.Count > 0) {
			Destroy (currentPoliceNPC [0]);
			currentPoliceNPC.RemoveAt (0);
		}
	}

	public static void SpawnMaintainence(int amt)
    {
		if (amt > 0) {
			npcMan.maintGen.totalToSpawn = amt;
			npcMan.maintGen.ManualGeneration ();
			currentMaintNPC.Clear ();
			GameObject[] findmaint = GameObject.FindGameObjectsWithTag ("NPC_Maintainence");
			foreach (GameObject npc in findmaint) {
				currentMaintNPC.Add (npc);
			}
		} else if (currentMaintNPC.Count > 0) {
			Destroy (currentMaintNPC [0]);
			currentMaintNPC.RemoveAt (0);
		}
	}

    /// <summary>
    /// Gives the stage's repair position to the first idle maintenance NPC; if every one is busy or
    /// the list is empty, nothing happens.
    /// </summary>
    public static void SendMaintainenanceWorker(StageInformation stageinfo)
    {
		foreach (GameObject npc in currentMaintNPC) {
			if (!npc.GetComponent<NPCWander> ().doingMaintainence) {
				npc.GetComponent<NPCWander> ().DoMaintainenceToStage (stageinfo.repairMainManPosition);
				break;
			}
		}
	}

	/// <summary>
	/// Passes the target position and its agent to the first policeman not already doing police
	/// work; later policemen stay where they are.
	/// </summary>
	public static void SendPoliceman(Vector3 pos, UnityEngine.AI.NavMeshAgent agt)
    {
		for (int i = 0; i < currentPoliceNPC.Count; i++) {
			if (!currentPoliceNPC [i].GetComponent<NPCWander> ().doingPolicework) {
				currentPoliceNPC [i].GetComponent<NPCWander> ().DoPoliceWork (pos, agt);
				break;
			}
		}
	}
}
