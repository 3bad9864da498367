using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The script that runs the fireworks. Clicking the Yes popup opens will Invoke the proper fireworks. No destroys all
/// planned fireworks.
/// </summary>
public class FireworksHelper : MonoBehaviour {
	public Button yesFW;
	public GameObject fwPopup;

	/// <summary>
	/// Shows the fireworks popup and wires its Yes button to the given stage.
	/// </summary>
	/// <param name="stageIn"></param>
	public void DoFireWorks(StageInfoPopup stageIn) {
		// Clears the previous stage's handler so Yes starts fireworks only for the latest stage
		// passed in.
		yesFW.onClick.RemoveAllListeners();
		yesFW.onClick.AddListener(() => stageIn.StartTheFireworks());
		fwPopup.SetActive(true);
	}
}
