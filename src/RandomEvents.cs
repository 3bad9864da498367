/*
 * Raises alerts on a timer, and for broken stages, through one shared panel reached through the
 * static randScript that Start sets. Each timed event stops a random registered NPC, shows its
 * problem, and reschedules itself while curNPCs has entries. The buttons shown depend on whether
 * police or maintenance NPCs exist. When none exist, a notice shows instead and the panel closes
 * after five seconds.
 */
using UnityEngine;
using System.Collections;
using PopulationEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RandomEvents : MonoBehaviour {
    public string[] randomEventTitles;
    public static RandomEvents randScript;

    public static List<NPCMotor> curNPCs = new List<NPCMotor>();
    int mot;

	public GameObject needSecurityText;
	public Button SendHelpBtn;

	public GameObject needMtnText;
	public Button SendMtnBtn;

    public Text alertText;
    public GameObject alertObj;
	public AudioSource alertSrc;
	public AudioClip alertClip;

	void Start () {
        randScript = this;
	}

	public static void StartRandomEventCalling() {
		// The integer Random.Range excludes its upper bound, so the first event comes after 25 to
		// 34 whole seconds.
		randScript.Invoke ("DoRandomEvents", Random.Range (25, 35));
	}
    
    /// <summary>
    /// Deactivates every registered NPC but leaves each one in curNPCs.
    /// </summary>
    public static void RemoveAllNPCs() {
        for(int i = 0; i < curNPCs.Count; i++) {
            curNPCs [i].gameObject.SetActive (false);
        }
    }

	public static void EndRandomEvents() {
		// Cancels every pending Invoke on this component, which ends the event chain.
		randScript.CancelInvoke ();
	}

    public static void ShowStageAlert(StageInformation stageInfo) {
		randScript.alertSrc.PlayOneShot (randScript.alertClip);
		randScript.alertText.text = stageInfo.stageName + " is broken down. Send maintanence!";

		// Without maintenance workers the player gets the notice instead of a button, and the
		// panel closes itself five seconds later.
		if (NPCManager.currentMaintNPC.Count > 0) {
			randScript.SendHelpBtn.gameObject.SetActive (false);
			randScript.SendMtnBtn.gameObject.SetActive (true);
		} else {
			randScript.SendHelpBtn.gameObject.SetActive (false);
			randScript.SendMtnBtn.gameObject.SetActive (false);
			randScript.needSecurityText.SetActive (false);
			randScript.needMtnText.SetActive (true);
			randScript.StartCoroutine (randScript.CloseEventInFive ());
		}

		// The button repairs the stage of the latest alert only.
		randScript.SendMtnBtn.onClick.RemoveAllListeners ();
		randScript.SendMtnBtn.onClick.AddListener (stageInfo.RepairStage);

		randScript.alertObj.SetActive (true);
    }

	private void DoRandomEvents() {
        // This uses the integer overload, so the delay is a whole number from 90 to 189 seconds.
        float ranSeconds = Random.Range(90, 190);
        // With no NPCs the chain stops without rescheduling, and only StartRandomEventCalling
        // starts it again.
        if (curNPCs.Count > 0) {
            int randomEventTitle = Random.Range(0, randomEventTitles.Length);
            NPCMotor npcToStop = PickRandomNPC();
			npcToStop.agent.isStopped = true;
            npcToStop.GetComponent<CharacterEmotion>().ShowProblem(randomEventTitles[randomEventTitle], SendHelpBtn);
            alertText.text = randomEventTitles [randomEventTitle];

			if (NPCManager.currentPoliceNPC.Count > 0) {
				SendMtnBtn.gameObject.SetActive (false);
				SendHelpBtn.gameObject.SetActive (true);
			} else {
				SendHelpBtn.gameObject.SetActive (false);
				SendMtnBtn.gameObject.SetActive (false);
				needMtnText.gameObject.SetActive (false);
				needSecurityText.SetActive (true);
				StartCoroutine (CloseEventInFive ());
			}

			alertSrc.PlayOneShot (alertClip);

			alertObj.SetActive (true);
            Invoke("DoRandomEvents", ranSeconds);
        }
        else {
            CancelInvoke();
        }
    }

	IEnumerator CloseEventInFive() {
		yield return new WaitForSeconds (5);
		// This clears the panel as it stands after five seconds, including any alert shown in the
		// meantime.
		RemoveAlert ();
	}

    public static void RemoveAlert() {
        randScript.alertText.text = string.Empty;
		randScript.SendMtnBtn.gameObject.SetActive (false);
		randScript.SendHelpBtn.gameObject.SetActive (false);
		randScript.needSecurityText.SetActive (false);
		randScript.needMtnText.SetActive (false);
        randScript.alertObj.SetActive(false);
    }

    NPCMotor PickRandomNPC() {
        // Count is excluded from the range, so the index stays valid while the list is not empty.
        mot = Random.Range(0, curNPCs.Count);
        return curNPCs[mot];
    }
}
