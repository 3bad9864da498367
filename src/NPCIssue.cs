/*
 * Answers an NPC's problem: it hides the NPC's alert marker and the shared alert panel, then sends
 * the first free policeman to this NPC.
 */
using UnityEngine;

public class NPCIssue : MonoBehaviour {

	public GameObject exclamationAlert;

	public UnityEngine.AI.NavMeshAgent agent;

	public CharacterEmotion charEmotion;

	public void SendHelpToNPC()
    {
		exclamationAlert.SetActive(false);
		RandomEvents.RemoveAlert();

		if(NPCManager.currentPoliceNPC.Count > 0) {
			NPCManager.SendPoliceman(transform.position, agent);
		}
	}
}
