/*
 * Tracks whether this object's trigger overlaps a ParkingLot-tagged collider, setting nearLot on
 * entry and clearing it on exit.
 */
using UnityEngine;

// Checks for parking lot trigger
public class CheckParkingLotNear : MonoBehaviour {
	public bool nearLot;

	void OnTriggerEnter(Collider other){
		if (other.CompareTag("ParkingLot")) {
			nearLot = true;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.CompareTag("ParkingLot")) {
			nearLot = false;
		}
	}
}
