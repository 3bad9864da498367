using UnityEngine;

public class ParkingLot : MonoBehaviour {
	
	public Transform lotEntrance; // enter parking lot via this transform
    public Transform lotEntrance2;
    public Transform[] spots; // list of spots to be parked at
	public Transform[] goToSpots; // list of transforms to guide the pawn cars to
	public bool[] spotsTaken; // boolean array to linearly search whether each parking spot is taken or not

	public float curPercentFilled;

	[SerializeField]
	float taken;
	/// <summary>
	/// This starts at 26 spots free and is not tied to the length of spots.
	/// </summary>
	[SerializeField]
	float notTaken = 26;

	public void SetSpotTaken(int spot) {
		spotsTaken [spot] = true;
		taken++;
		notTaken--;
		GetCurrentSpotsTaken ();
	}

	private void GetCurrentSpotsTaken() {
		if (taken > 0) {
			// Taken over all spots, taken and free: 13 taken of 26 gives 0.5.
			curPercentFilled = taken / (taken + notTaken);
		} else {
			curPercentFilled = 0;
		}
	}
}
