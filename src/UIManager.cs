/*
 * Opens and closes a settings panel and a misc popup. SettingsMenu flips a private flag and sets
 * the panel to match, so the panel follows that flag rather than its own active state. MiscMenu
 * and CloseMisc set the popup explicitly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject SettingsObject;
    bool settingsOpen;


    [Header("Misc")]
    public GameObject miscPopup;
    bool miscOpen;

    public void SettingsMenu()
    {
        settingsOpen = !settingsOpen;
        if (settingsOpen)
        {
            SettingsObject.SetActive(true);
        }
        else
        {
            SettingsObject.SetActive(false);
        }
    }

    public void MiscMenu()
    {
        miscOpen = true;
        miscPopup.SetActive(miscOpen);
    }
    public void CloseMisc()
    {
        miscOpen = false;
        miscPopup.SetActive(miscOpen);
    }
}
