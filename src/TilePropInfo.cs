/*
 * Fills an info panel for either a food vendor or an autograph tent. SetProperties and
 * SetAutoProperties set the title, start price editing in FoodVendorPrices, and show only the
 * money and inventory lines that apply. Update then refreshes those lines every frame from the
 * linked object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilePropInfo : MonoBehaviour
{
    public Text titleNameUI;
    public Text moneyMadeUI;
    public Text moneyMadeVendUI;
    public Text inventoryVendUI;
    public VendorProperties vendProps;
    public AutographTent autoProps;
    public FoodVendorPrices vendPriceEditScript;
    public FoodManager foodMan;

    public string itemName = "Item";
    void Update()
    {
        // vendProps is checked first, so it wins whenever both references are set. Neither setter
        // clears the other reference.
        if (vendProps)
        {
            moneyMadeVendUI.text = "Money Made: $" + vendProps.MoneyMade;
            // Inventory is read from foodMan.currentFoodsBought at the vendor's vendorNumber, so
            // that index must exist there.
            inventoryVendUI.text = "Inventory: " + foodMan.currentFoodsBought[vendProps.vendorNumber];
        }
        else if (autoProps)
        {
            moneyMadeUI.text = "Money Made: $" + autoProps.MoneyMade;
        }
    }

    public void SetProperties(VendorProperties vend)
    {
        vendProps = vend;
        titleNameUI.text = vend.title;

        vendPriceEditScript.StartEdit(vendProps);
        vendPriceEditScript.itemNameTxt.text = vend.itemNameString;

        moneyMadeVendUI.gameObject.SetActive(true);
        moneyMadeUI.gameObject.SetActive(false);

        inventoryVendUI.gameObject.SetActive(true);
    }

    public void SetAutoProperties(AutographTent tent)
    {
        autoProps = tent;
        titleNameUI.text = autoProps.title;
        vendPriceEditScript.StartEditAutograph(autoProps);
        vendPriceEditScript.itemNameTxt.text = autoProps.itemNameString;
        moneyMadeVendUI.gameObject.SetActive(false);
        moneyMadeUI.gameObject.SetActive(true);

        inventoryVendUI.gameObject.SetActive(false);
    }
}
