/*
 * Fills this dumpster at a rate set by FestivalManager.totalCrowd and shows two trash props at 0.6
 * and 0.8. At maxAmount it calls the GarbageTruck found in Start and stops filling until
 * EmptyWaste resets it.
 */
using UnityEngine;

// handles the logic on how trash is being filled up in all the dumpsters
// triggers the truck to go completely at 100%
public class DumpsterFill : MonoBehaviour {
	public float curAmt;
	public int maxAmount = 1;
	bool needsEmpty;
	GarbageTruck trashTruckAI;
	public Transform targetPositionTrash;
	public GameObject trash0;
	public GameObject trash1;

	void Start () {
		curAmt = 0;
		trashTruckAI = FindObjectOfType<GarbageTruck>();
	}

	void Update () {
		if (!needsEmpty) {
			// An empty festival resets the fill level, but trash props that are already shown stay
			// visible.
			if (FestivalManager.totalCrowd == 0) {
				curAmt = 0;
			} else if (FestivalManager.totalCrowd > 0 && FestivalManager.totalCrowd < 100) {
				curAmt += Time.deltaTime * 0.001f;
			} else if (FestivalManager.totalCrowd >= 100 && FestivalManager.totalCrowd < 500) {
				curAmt += Time.deltaTime * 0.005f;
			} else if (FestivalManager.totalCrowd >= 500) {
				// At 500 or more attendees the level rises 0.01 per second, so it goes from 0 to 1
				// in about 100 seconds. Below 100 attendees the same rise takes about 1000
				// seconds.
				curAmt += Time.deltaTime * 0.01f;
			}

			if (curAmt >= 0.6f && !trash0.activeSelf) {
				trash0.SetActive(true);
			}

			if (curAmt >= 0.8f && !trash1.activeSelf) {
				trash1.SetActive(true);
			}

			if (curAmt >= maxAmount) {
				curAmt = 1;
				needsEmpty = true;
				trashTruckAI.TakeOutTrash(this, targetPositionTrash.position);
			}
		}
	}

	public void EmptyWaste() {
		trash0.SetActive(false);
		trash1.SetActive(false);
		curAmt = 0;
		needsEmpty = false;
	}
}
