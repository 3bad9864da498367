/*
 * Tracks whether this entrance's trigger touches a Road-tagged collider. While no parking lot has
 * been counted yet, it copies that flag every frame into the static firstParkingNearRoad and into
 * FestivalManager.entranceByStreet.
 */
using UnityEngine;

public class ParkingLotEntrance : MonoBehaviour {
    public static bool firstParkingNearRoad = false;
    public bool nearRoad=false;
	void OnTriggerEnter(Collider other)
    
    {
        if (other.CompareTag("Road"))
        {
            nearRoad = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Road"))
        {
            nearRoad = false;
        }
    }

    void Update()
    {
        if (ParkingManager.amountofparkinglots == 0)
        {
            firstParkingNearRoad = nearRoad;
            FestivalManager.entranceByStreet = firstParkingNearRoad;
        }
    }
}
