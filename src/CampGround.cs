using UnityEngine;

/// <summary>
/// The default behavior is the tents disappear since it's daytime. At night we want to start adding tents at particular
/// time intervals, and when it's morning again, we want to remove all of them. This is accomplished through invoking methods after
/// random amounts of time to add more tents to the arrays and ending invokation when no more tents are available to add and
/// conversely remove more tents from array when the time is morning until no more tents are in the array and invokation ends.
/// </summary>
public class CampGround : MonoBehaviour {
	public GameObject[] tentsToAppear;
	bool startedSettingCamp;
	bool startedHidingTents;

	/// <summary>
	/// Setup starts from hour 21. Hiding runs only between 8 and 20 and only after setup started,
	/// so from midnight to 7 nothing new begins.
	/// </summary>
	void Update() {
		if (DayNightCycle.currentHourActual >= 21) {
			if (!startedSettingCamp) {
				Invoke("ShowTents", 0);
				startedSettingCamp = true;
			}
		}
		if (DayNightCycle.currentHourActual >= 8 && startedSettingCamp) {
			if (DayNightCycle.currentHourActual < 21) {
				if (!startedHidingTents) {
					Invoke("HideTents", 0);
					startedHidingTents = true;
				} 
			}
		}
	}

	void ShowTents() {
		float rand = Random.Range(1f, 2.5f);
		bool found = true;
		for (int i = 0; i < tentsToAppear.Length; i++) {
			if (tentsToAppear[i].activeSelf == false) {
				found = false;
				break;
			}
		}

		if (!found) {
			// A random pick that hits a tent already shown retries with no delay until it finds a
			// hidden one.
			int randTent = Random.Range(0, tentsToAppear.Length);
			if (tentsToAppear[randTent].activeSelf == false) {
				tentsToAppear[randTent].SetActive(true);
				Invoke("ShowTents", rand);
			} else {
				Invoke("ShowTents", 0);
			}
		} else {
			// Cancels every pending Invoke on this component, including any HideTents.
			CancelInvoke();
		}
	}

	void HideTents() {
		float rand = Random.Range(1f, 2f);
		bool found = true;
		for (int i = 0; i < tentsToAppear.Length; i++) {
			if (tentsToAppear[i].activeSelf == true) {
				found = false;
				break;
			}
		}

		if (!found) {
			int randTent = Random.Range(0, tentsToAppear.Length);
			if (tentsToAppear[randTent].activeSelf == true) {
				tentsToAppear[randTent].SetActive(false);
				Invoke("HideTents", rand);
			} else {
				Invoke("HideTents", 0);
			}
		} else {
			// Both flags clear only once every tent is hidden, which lets the next night start
			// again.
			startedSettingCamp = false;
			startedHidingTents = false;
			CancelInvoke();
		}
	}
}
