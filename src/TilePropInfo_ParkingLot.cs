/*
 * Works like the dumpster panel, but for a parking lot. After SetParkingLotInfoShow supplies the
 * ParkingLot, each frame curPercentFilled times 100 is rounded for the label (0.25 reads "Filled:
 * 25%"), and the raw fraction goes to the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilePropInfo_ParkingLot : MonoBehaviour
{
    public Text titleNameUI;
    public Slider parkingSpacesTakenPercent;
    public Text parkingSpacesTakenText;
    public ParkingLot parkingProps;

    public void SetParkingLotInfoShow (ParkingLot pProps)
    {
        parkingProps = pProps;
        titleNameUI.text = "Parking Lot";
    }

    void Update()
    {
        if(parkingProps)
        {
            float percNum = parkingProps.curPercentFilled;

            parkingSpacesTakenText.text = "Filled: " + Mathf.Round(percNum * 100).ToString() + "%";
            parkingSpacesTakenPercent.value = percNum;
        }
    }
}
