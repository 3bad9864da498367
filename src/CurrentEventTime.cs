using UnityEngine;

/// <summary>
/// The current stage time. Used in several places to gauge how much space we move with respect to
/// hour numbers.
/// </summary>
public class CurrentEventTime : MonoBehaviour {
	/// <summary>
	/// Holds values only; nothing in this class updates them.
	/// </summary>
	public int currentTimeNumber; //current time number -- can be used to see how much to shift in time
	public int currentTimeHourNumber; //current hour
	public int currentStageNumber = 1;

}
