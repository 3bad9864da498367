/*
 * Sells five stage types at StagePrice each. BuyAStage checks cash and whether the stage is
 * already owned, then places the matching stage through FestivalManager.SetStage. It opens the
 * edit window, records the purchase in the static stagesBought, locks that button, shows its
 * bought image, and refreshes the timeline's stages. UpdatePurchasedStages reapplies stagesBought
 * to the buttons through the static upMan, so it needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesManager : MonoBehaviour
{
    public FestivalManager mFestManager;
    public PlayerManager mPlayManager;
    public TimelineCoordinator timeCoord;

    /// <summary>
    /// Set in Start. The static UpdatePurchasedStages uses it to reach the buttons and images.
    /// </summary>
    public static UpgradesManager upMan;

    public Button[] stageButtons;
    public GameObject[] boughtImages;
    public string[] stageNames;
    int curType = 0;

    /// <summary>
    /// Static, so purchases are shared by every instance. stageButtons, boughtImages and stageNames
    /// need at least five entries to match it.
    /// </summary>
    public static bool[] stagesBought = new bool[5];

    public int StagePrice = 15000;

    public bool[] stagesBoughtDebug = new bool[5];

    public GameObject notEnoughMoney;
    // Start is called before the first frame update
    void Start()
    {
        upMan = this;
    }

    public static void UpdatePurchasedStages()
    {
        // The writes back to stagesBought keep each value as it is. Only the button and image
        // state change.
        for(int i = 0; i < stagesBought.Length; i++)
        {
            if (stagesBought[i] == true)
            {
                stagesBought[i] = true;
                upMan.stageButtons[i].interactable = false;
                upMan.boughtImages[i].SetActive(true);
            }
            else
            {
                stagesBought[i] = false;
                upMan.stageButtons[i].interactable = true;
                upMan.boughtImages[i].SetActive(false);
            }
        }
    }

    public void BuyAStage(int stageNumber)
    {
        curType = stageNumber;

        // For example, with 20000 cash and stage 2 not yet owned, stage_Large is placed. The price
        // is passed to SetStage, and this method does not change the cash itself.
        if (PlayerManager.mCurrentCash >= StagePrice && !stagesBought[stageNumber])
        {
            if (curType == 0)
            {
                mFestManager.SetStage(mFestManager.stage_BigTop, StagePrice, stageNames[stageNumber]);
            }
            else if (curType == 1)
            {
                mFestManager.SetStage(mFestManager.stage_Funhouse, StagePrice, stageNames[stageNumber]);
            }
            else if (curType == 2)
            {
                mFestManager.SetStage(mFestManager.stage_Large, StagePrice, stageNames[stageNumber]);
            }
            else if (curType == 3)
            {
                mFestManager.SetStage(mFestManager.stage_Large_alt, StagePrice, stageNames[stageNumber]);
            }
            else if (curType == 4)
            {
                mFestManager.SetStage(mFestManager.stage_Funhouse_Alt, StagePrice, stageNames[stageNumber]);
            }
            mFestManager.StageEditWindow();
            stagesBought[stageNumber] = true;
            stageButtons[stageNumber].interactable = false;
            boughtImages[stageNumber].SetActive(true);
            timeCoord.UpdateStages();
        }
        else
        {
            // This panel is shown both when cash is short and when the stage is already owned.
            notEnoughMoney.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
