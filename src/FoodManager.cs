using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ledger of the twelve foods, indexed by the food vendor's vendorNumber: stock, the day's
/// amounts and takings, and which vendors are bought. The food menu shows each bought food's stock.
/// </summary>
public class FoodManager : MonoBehaviour
{
    public static FoodManager foodManThis;

    [Header("Foods")]
    public string[] foodNames = new string[12];
    public int[] currentFoodsBought = new int[12];
    public int[] currentAmtsSold = new int[12];
    public int[] currentRevSold = new int[12];
    public int[] totalCostOfEach = new int[12];
    public float[] currentAmtSpentOnFood = new float[12];
    public bool[] vendorsPurchased = new bool[12];

    [Header("Food Menu")]
    public GameObject[] foodMenuItems;
    public Text[] foodStockTexts;

    [Header("End Of Day")]
    public Text endOfDayFoodText;

    void Awake()
    {
        foodManThis = this;
    }

    public static void AddedVendorBought(int vendorNumber)
    {
        foodManThis.vendorsPurchased[vendorNumber] = true;
        foodManThis.UpdateVendorsInGame();
    }

    /// <summary>
    /// Shows the menu item of each bought vendor and hides the others.
    /// </summary>
    public static void LoadVendorsBought()
    {
        for (int i = 0; i < foodManThis.foodMenuItems.Length; i++)
        {
            foodManThis.foodMenuItems[i].SetActive(foodManThis.vendorsPurchased[i]);
        }
    }

    /// <summary>
    /// Writes each food's stock into its menu item.
    /// </summary>
    public static void LoadFoodsBought()
    {
        for (int i = 0; i < foodManThis.foodStockTexts.Length; i++)
        {
            foodManThis.foodStockTexts[i].text = foodManThis.foodNames[i] + ": " + foodManThis.currentFoodsBought[i].ToString();
        }
    }

    public void UpdateVendorsInGame()
    {
        LoadVendorsBought();
        LoadFoodsBought();
    }

    /// <summary>
    /// Writes each food sold today, with its count and takings, into the end-of-day log.
    /// </summary>
    public void ShowEndOfDayProfits()
    {
        string profits = string.Empty;
        for (int i = 0; i < currentAmtsSold.Length; i++)
        {
            if (currentAmtsSold[i] > 0)
            {
                profits += foodNames[i] + ": " + currentAmtsSold[i].ToString() + " sold, $" + currentRevSold[i].ToString() + "\n";
            }
        }
        endOfDayFoodText.text = profits;
    }
}
