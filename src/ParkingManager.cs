/*
 * Counts placed parking lots in a static counter and sets the total spaces at 50 per lot, so a
 * third lot gives 150. The first call also takes both entrances from a ParkingLot found in the
 * scene.
 */
using UnityEngine;

public class ParkingManager : MonoBehaviour {
	
	public int amountofSpaces;

    public static int amountofparkinglots = 0;

    public Transform entrancePoint;
    public Transform entrancePoint2;

	public SimpleTraffic[] carToPark;

	public void AddToParkingLot ()
    {
        if (amountofparkinglots == 0) {
            entrancePoint = FindObjectOfType<ParkingLot>().lotEntrance;
            entrancePoint2 = FindObjectOfType<ParkingLot>().lotEntrance2;
        }
        amountofparkinglots++;

		amountofSpaces = amountofparkinglots * 50;
    }
}
