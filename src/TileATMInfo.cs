/*
 * Shows an ATM's use count in a Text, refreshed every frame once SetATMInfoShow has supplied an
 * ATM_machine.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileATMInfo : MonoBehaviour
{
    public Text amtUsedText;
    public ATM_machine atmProps;

    public void SetATMInfoShow(ATM_machine aProps)
    {
        atmProps = aProps;
    }
    void Update()
    {
        if (atmProps)
        {
            amtUsedText.text = "# Used: " + atmProps.amtUsed;
        }
    }
}
