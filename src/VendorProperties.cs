using UnityEngine;

/// <summary>
/// A food vendor's counter, on the vendor's selectable child (PlacingObject is on its parent): its
/// food, price and takings, and the line spots attendees queue on. It is open while its food has
/// stock.
/// </summary>
public class VendorProperties : MonoBehaviour
{
    [Header("Vendor")]
    public string title;
    public string itemNameString;
    public int vendorNumber;
    public int foodPrice = 8;
    public int MoneyMade;
    public bool canGotoVendor = true;

    [Header("Line")]
    public Transform NPCDestination_Start;
    public Transform[] lineSpots;
    public bool[] lineSpotsUsed;
    public NPCWaypoint[] npcsInLine;
    public Transform lineExit;

    void Update()
    {
        canGotoVendor = FoodManager.foodManThis.currentFoodsBought[vendorNumber] > 0;
    }

    /// <summary>
    /// One sale at the given price: money made and the player's cash go up, the food's stock goes
    /// down and its sold count and takings up. At zero stock the vendor closes, and the first time
    /// that happens the player is told.
    /// </summary>
    public void SetPurchase(int price)
    {
        FoodManager foodMan = FoodManager.foodManThis;
        MoneyMade += price;
        PlayerManager.UpdateMoneyAmount(price);
        foodMan.currentFoodsBought[vendorNumber]--;
        foodMan.currentAmtsSold[vendorNumber]++;
        foodMan.currentRevSold[vendorNumber] += price;
        foodMan.UpdateVendorsInGame();

        if (foodMan.currentFoodsBought[vendorNumber] <= 0)
        {
            canGotoVendor = false;
            if (!AwardManager.gaveFirstInventoryZero)
            {
                AwardManager.GiveAward("FirstInventoryZero");
            }
        }
    }
}
