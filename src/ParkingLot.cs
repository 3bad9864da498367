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
			// This is taken divided by free spots, not by total spots. With 13 taken of 26 it
			// gives 1, and at the last spot the divide by zero gives infinity.
			curPercentFilled = taken / notTaken;
		} else {
			curPercentFilled = 0;
		}
	}
}
