/*
 * Edits one price at a time for either a food vendor or an autograph tent, chosen by whichever
 * StartEdit method ran last. Every step is written straight back to that object and shown with a
 * dollar sign. The first change made during the in-game tutorial advances the tutorial one stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodVendorPrices : MonoBehaviour
{
    public Text itemCostText;
    public int itemCost;
    public VendorProperties vendorProp;
    public AutographTent autoProps;

    public bool isEditing;
    public FestivalManager festMan;

    public bool isFood;

    public Text itemNameTxt;
    public bool addedTutorialStep;
    #region Food Vendor Prices
    public void StartEdit(VendorProperties vendP)
    {
        itemCost = vendP.foodPrice;
        itemCostText.text = "$" + itemCost.ToString();
        vendorProp = vendP;
        isFood = true;
        isEditing = true;
    }
    public void StartEditAutograph(AutographTent autoP)
    {
        itemCost = autoP.autographPrice;
        itemCostText.text = "$" + itemCost.ToString();
        autoProps = autoP;
        isFood = false;
        isEditing = true;
    }
    /// <summary>
    /// Both buttons clamp the price to 1..1000. At 1000 an increase gives 1001, which is cut back
    /// to 1000; at 1 a decrease gives 0, which is raised to 1.
    /// </summary>
    public void IncreaseItemCost()
    {
        itemCost += 1;
        if (itemCost >= 1000)
        {
            itemCost = 1000;
        }
        else if (itemCost <= 0)
        {
            itemCost = 1;
        }
        UpdateItemCost();
    }
    public void DecreaseItemCost()
    {
        itemCost -= 1;
        if (itemCost >= 1000)
        {
            itemCost = 1000;
        }
        else if (itemCost <= 0)
        {
            itemCost = 1;
        }
        UpdateItemCost();

    }
    /// <summary>
    /// Needs a StartEdit call first, since isFood picks which target reference receives the price.
    /// </summary>
    void UpdateItemCost()
    {
        itemCostText.text = "$" + itemCost.ToString();
        if (isFood)
        {
            vendorProp.foodPrice = itemCost;
        }
        else
        {
            autoProps.autographPrice = itemCost;
        }

        if (FestivalManager.isInGameTutorial && !addedTutorialStep)
        {
            GameTutorial tempTut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
            tempTut.SelectNextStage();
            addedTutorialStep = true;
        }
    }
    #endregion
}
