/*
 * Shows one tab page at a time. UpdateTabItem hides every page, shows the one at curSelected,
 * resets all buttons and labels, then marks that tab's button with the selected sprite and its
 * label with the on colour. On each enable the menu goes back to tab 0, unless overrideSelected
 * keeps the tab set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabMenu : MonoBehaviour
{
    public int curSelected;
    public Image[] btnImages;
    public GameObject[] tabItems;

    public bool overrideSelected;

    public Sprite selSprite;
    public Sprite regSprite;

    public Text[] tabTexts;
    public Color tabOnCol;
    public Color tabOffCol;
    private void OnEnable()
    {
        if (!overrideSelected)
        {
            curSelected = 0;
        }

        UpdateTabItem();
    }

    /// <summary>
    /// tabItems, btnImages and tabTexts are indexed in parallel, so curSelected must be a valid
    /// index into all three.
    /// </summary>
    void UpdateTabItem()
    {
        foreach (GameObject obj in tabItems)
        {
            obj.SetActive(false);
        }

        tabItems[curSelected].SetActive(true);

        foreach (Image img in btnImages)
        {
            img.sprite = regSprite;
        }

        foreach (Text txt in tabTexts)
        {
            txt.color = tabOffCol;
        }
        tabTexts[curSelected].color = tabOnCol;

        btnImages[curSelected].sprite = selSprite;
    }

    public void UpdateTabSelected(int tab)
    {
        curSelected = tab;
        UpdateTabItem();
    }
}
