/*
 * Shows a dumpster's fill level every frame once SetDumpsterInfoShow supplies a DumpsterFill.
 * curAmt is read as a 0–1 fraction, so 0.456 shows "Filled: 46%" and moves the slider to 0.456.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilePropInfo_Dumpster : MonoBehaviour
{
    public Text titleNameUI;
    public Slider dumpsterFilledPercentSlider;
    public Text dumpsterFilledText;
    public DumpsterFill dumpsterProps;

    public void SetDumpsterInfoShow(DumpsterFill dProps)
    {
        dumpsterProps = dProps;
        titleNameUI.text = "Dumpster";
    }

    void Update ()
    {
        if (dumpsterProps)
        {
            float percNum = dumpsterProps.curAmt;

            dumpsterFilledText.text = "Filled: " + Mathf.Round(percNum * 100).ToString() + "%";
            dumpsterFilledPercentSlider.value = percNum;
        }
    }
}
