/*
 * Shows a portable toilet's AmtUsed in a Text each frame. Nothing is written until
 * SetPortoInfoShow supplies one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilePortoInfo : MonoBehaviour
{
    public Text amtUsedText;
    public PortableToilet portoProps;

    public void SetPortoInfoShow(PortableToilet tProps)
    {
        portoProps = tProps;
    }
    void Update()
    {
        if(portoProps)
        {
            amtUsedText.text = "# Used: " + portoProps.AmtUsed;
        }
    }
}
