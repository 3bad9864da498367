/*
 * Runs a fixed, numbered tutorial over the festival UI. Each stage shows its own entry from
 * tutorialObjects and locks most buttons so only the step being taught is usable. Progress is a
 * single counter advanced by SelectNextStage, which is wired at runtime as a click listener onto
 * the button that finishes the current step, called from Update when polled game state meets a
 * stage goal, and also callable by other scripts. The static FestivalManager.isInGameTutorial flag
 * stays on from the start coroutine until the last stage, which unlocks everything, saves that the
 * tutorial was done and plays a closing sequence before the object hides itself.
 */
using BE;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GameTutorial : MonoBehaviour
{
    public int currentTutorialStage;
    public TimelineCoordinator timeCoord;
    public GameObject[] tutorialObjects;

    public Button[] buttons;
    public Button[] bottomButtons;

    [Header("Talent")]
    public Button[] talentButtons;
    public Image[] talentImages;
    public Text[] talentTexts;

    public Image StagesButtonImage;
    public Image MiscButtonImage;
    public Image ConcessionButtonImage;
    public Image comedianButtonImage;

    public GameObject stageMarker;
    public GameObject vendMarker;
    public GameObject parkingMarker;

    public Button[] ConstructTabs;
    public Button[] stageTimes;

    public Button[] miscItems;
    public Button[] manageItems;
    public Button[] concessionItems;


    public FestivalManager festMan;
    public Button[] stageButtons;

    public PlayerManager playerScript;
    public Image[] allTabs;
    public Button hireButton;
    public Image advertImage;
    public Image staffImage;
    public Image ticketsImage;
    public GameObject final_Part;
    public Button anybodyKilla;
    public Button bigHoodoo;
    public Button jakeScribb;
    public Button selectBtnTalSet;
    public Button selectBtnCancel;
    public GameObject pend_slot_arrow;
    public GameObject pend_slot2_arrow;
    public GameObject[] Arrows;
    public Text[] bottomBtnTexts;
    public Color tabOnCol;
    public Color tabOffCol;

    public Button startFestBtn;
    /// <summary>
    /// Stage 0 is shown immediately, and camera rotation stays off until the final stage turns it
    /// back on.
    /// </summary>
    private void Start()
    {
        currentTutorialStage = 0;
        UpdateCurrentTutorialStage();
        DisableAllBottom();
        foreach (Button but in concessionItems)
        {
            but.interactable = false;
        }
        MobileRTSCam.TurnRotateFunctions(false);
        StartCoroutine("WaitForTutorialStage");
    }
    /// <summary>
    /// Hides every stage object and shows only the one at the counter, so the counter must stay
    /// below tutorialObjects.Length; reaching stage 37 needs at least 38 entries.
    /// </summary>
    void UpdateCurrentTutorialStage()
    {
        foreach (GameObject go in tutorialObjects)
        {
            go.SetActive(false);
        }

        tutorialObjects[currentTutorialStage].SetActive(true);
    }

    /// <summary>
    /// After a fixed 5 second intro the counter moves from 0 to 1 here rather than through
    /// SelectNextStage. Stage 1 setup therefore lives in this coroutine, where buttons[0] becomes
    /// the first advancing button.
    /// </summary>
    IEnumerator WaitForTutorialStage()
    {
        FestivalManager.isInGameTutorial = true;
        selectBtnCancel.interactable = false;
        yield return new WaitForSeconds(5f);

        currentTutorialStage += 1;
        if (currentTutorialStage == 1)
        {
            buttons[0].onClick.AddListener(SelectNextStage);
            DisableBottomTexts(2);
            DisableBottom(2);
            DisableTutArrows(9);
        }
        UpdateCurrentTutorialStage();

    }

    /// <summary>
    /// Increments first, then shows the new stage object, then applies that stage's locks and
    /// listeners. Listeners added with AddListener stay until removed, so a button hooked in one
    /// stage keeps advancing on every later click; for example, buttons[5], hooked at stage 6, is
    /// only cleared at stage 31. RemoveAllListeners clears only listeners added from script. Stages
    /// that add no listener, such as 20, 22 and 24, rely on earlier hooks or on direct calls like
    /// the one in FoodVendorPrices.UpdateItemCost.
    /// </summary>
    public void SelectNextStage()
    {
        currentTutorialStage += 1;
        UpdateCurrentTutorialStage();
        if (currentTutorialStage == 2)
        {
            DisableAllTutArrows();
          
            // Only the first two talent entries stay usable, and the waitingForFirstHirees flag
            // lets Update advance once talentBought[0] and talentBought[1] are both true.
            foreach (Button bu in talentButtons)
            {
                bu.interactable = false;
            }
            foreach (Image im in talentImages)
            {
                im.color = Color.grey;
            }
            foreach (Text txt in talentTexts)
            {
                txt.color = Color.grey;
            }
            talentButtons[0].interactable = true;
            talentImages[0].color = Color.white;
            talentTexts[0].color = Color.white;
            talentButtons[1].interactable = true;
            talentImages[1].color = Color.white;
            talentTexts[1].color = Color.white;
            waitingForFirstHirees = true;
        }
        else if (currentTutorialStage == 3)
        {

            comedianButtonImage.color = Color.white;
            buttons[2].onClick.AddListener(SelectNextStage);
            DisableBottom(10);
            DisableTalentButtons(11);
            DisableTutArrows(7);
        }
        else if (currentTutorialStage == 4)
        {
            DisableAllTutArrows();
            // Clearing first leaves this advance as the hire button's only script listener.
            hireButton.onClick.RemoveAllListeners();
            hireButton.onClick.AddListener(SelectNextStage);
            DisableAllBottom();
            DisableTalentButtons(11);
        }
        else if (currentTutorialStage == 5)
        {

            buttons[4].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 6)
        {
            buttons[5].onClick.AddListener(SelectNextStage);
            DisableBottom(0);
            DisableBottomTexts(0);
        }
        else if (currentTutorialStage == 7)
        {
            DisableTutArrows(2);
            buttons[6].onClick.AddListener(SelectNextStage);

            DisableBottom(11);
            StagesButtonImage.color = Color.white;
        }
        else if (currentTutorialStage == 8)
        {
            DisableAllTutArrows();

            foreach (Button but in stageButtons)
            {
                but.interactable = false;
            }
            stageButtons[0].interactable = true;
            stageMarker.SetActive(true);

            buttons[7].onClick.AddListener(SelectNextStage);
            DisableAllBottom();
        }
        else if (currentTutorialStage == 9)
        {

            buttons[8].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 10)
        {
            stageMarker.SetActive(false);
            // buttons[10] stays unclickable through the stage-time steps and is re-enabled with
            // its advance listener at stage 16.
            buttons[10].interactable = false;
            buttons[9].onClick.AddListener(SelectNextStage);
            DisableBottom(1);
            DisableBottomTexts(1);
            DisableTutArrows(8);
        }
        else if (currentTutorialStage == 11)
        {
            DisableAllTutArrows();
            // festMan.stageInfo_Pendulum is captured here because Update reads its
            // eventTimeStrings in stages 13 and 15; before this pendStage is null, which Update
            // checks.
            pendStage = festMan.stageInfo_Pendulum;
            jakeScribb.interactable = false;
            anybodyKilla.interactable = true;
            bigHoodoo.interactable = false;
            pend_slot_arrow.SetActive(true);
            // Two listeners advance from stage 11. Picking time slot 0 moves to stage 12, which
            // unhooks that slot, and pressing the select button then moves to stage 13.
            stageTimes[0].onClick.AddListener(SelectNextStage);
            selectBtnTalSet.onClick.AddListener(SelectNextStage);
            DisableStageTime(0);
        }
        else if (currentTutorialStage == 12)
        {

            stageTimes[0].onClick.RemoveAllListeners();
            foreach (Button but in stageTimes)
            {
                but.interactable = false;
            }

        }
        else if (currentTutorialStage == 13)
        {
            pend_slot_arrow.SetActive(false);
            foreach (Button but in stageTimes)
            {
                but.interactable = false;
            }
            // Slots 1 and 2 are left open and the select button's listeners are cleared; Update
            // then advances once both slots hold a non-empty time string.
            stageTimes[1].interactable = true;
            stageTimes[2].interactable = true;
            waitingFor4StageShow = true;
            selectBtnTalSet.onClick.RemoveAllListeners();
        }
        else if (currentTutorialStage == 14)
        {
            for (int j = 0; j < stageTimes.Length; j++)
            {
                stageTimes[j].interactable = false;
            }
            // Only slot 5 and the jakeScribb entry are usable, and the select button advances
            // again.
            stageTimes[5].interactable = true;
            bigHoodoo.interactable = false;
            anybodyKilla.interactable = false;
            jakeScribb.interactable = true;

            selectBtnTalSet.onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 15)
        {

            foreach (Button but in stageTimes)
            {
                but.interactable = false;
            }
            // Same pattern as stage 13 but with three slots: Update advances once slots 7, 8 and 9
            // are all filled.
            stageTimes[7].interactable = true;
            stageTimes[8].interactable = true;
            stageTimes[9].interactable = true;
            waitingForHoodooPlace = true;

            bigHoodoo.interactable = true;
            anybodyKilla.interactable = false;
            jakeScribb.interactable = false;

            selectBtnTalSet.onClick.RemoveAllListeners();


        }
        else if (currentTutorialStage == 16)
        {
            // The select button is cleared again, and buttons[10] now carries the advance.
            selectBtnTalSet.onClick.RemoveAllListeners();

            foreach (Button but in stageTimes)
            {
                but.interactable = false;
            }
            buttons[10].interactable = true;
            buttons[10].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 17)
        {
            // Clearing first leaves this advance as the only script listener on buttons[11].
            buttons[11].onClick.RemoveAllListeners();

            buttons[11].onClick.AddListener(SelectNextStage);
            DisableBottom(0);
            DisableBottomTexts(0);
            DisableTutArrows(10);

        }
        else if (currentTutorialStage == 18)
        {

            bottomButtons[0].onClick.RemoveAllListeners();
            DisableAllTutArrows();
            foreach (Button but in ConstructTabs)
            {
                but.interactable = true;
            }
            // All construction tabs are enabled, then tabs 1 and 2 are locked again, leaving tab 0
            // (also whitened) as the only choice.
            ConstructTabs[0].GetComponent<Image>().color = Color.white;
            ConstructTabs[1].interactable = false;
            ConstructTabs[2].interactable = false;
            DisableTutArrows(1);
        }
        else if (currentTutorialStage == 19)
        {
            DisableAllTutArrows();

            ConstructTabs[0].interactable = false;
            ConstructTabs[0].onClick.RemoveAllListeners();
            // Tab 0 is locked and unhooked, the parking marker appears, and misc item 8 is the
            // only misc item left usable.
            parkingMarker.SetActive(true);
            DisableMiscItems(8);
            
        }
        else if (currentTutorialStage == 20)
        {
            parkingMarker.SetActive(false);
            DisableAllBottom();
            DisableBottom(1);
            DisableBottomTexts(1);
        }
        else if (currentTutorialStage == 21)
        {
            buttons[10].interactable = false;
            foreach (Button but in manageItems)
            {
                but.interactable = false;
            }
            // Stages 21, 23 and 25 each open one management item (advert 0, staff 1, tickets 3),
            // whiten its image and hook it to advance; the stage after each one locks that item
            // again.
            manageItems[0].interactable = true;
            manageItems[0].onClick.AddListener(SelectNextStage);
            advertImage.color = Color.white;
            DisableTutArrows(3);
        }
        else if (currentTutorialStage == 22)
        {
            DisableAllTutArrows();
            manageItems[0].interactable = false;
        }
        else if (currentTutorialStage == 23)
        {
            foreach (Button but in manageItems)
            {
                but.interactable = false;
            }
            manageItems[1].interactable = true;
            manageItems[1].onClick.AddListener(SelectNextStage);
            staffImage.color = Color.white;
            DisableTutArrows(4);
        }
        else if (currentTutorialStage == 24)
        {
            DisableAllTutArrows();
            manageItems[1].interactable = false;
        }
        else if (currentTutorialStage == 25)
        {
            foreach (Button but in manageItems)
            {
                but.interactable = false;
            }
            manageItems[3].interactable = true;
            manageItems[3].onClick.AddListener(SelectNextStage);
            ticketsImage.color = Color.white;
            DisableTutArrows(6);
        }
        else if (currentTutorialStage == 26)
        {
            DisableAllTutArrows();
            manageItems[3].interactable = false;
            // buttons[10] still holds the listener added at stage 16, so it is cleared before
            // re-adding; without that, one click would advance two stages.
            buttons[10].interactable = true;
            buttons[10].onClick.RemoveAllListeners();
            buttons[10].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 27)
        {
            DisableBottom(0);
            DisableBottomTexts(0);
            bottomButtons[0].onClick.AddListener(SelectNextStage);
            // bottomButtons[0] advances from here; this hook is cleared again at stage 31 along
            // with every other bottom button listener.
            festMan.CloseParkingPopup();
        }
        else if (currentTutorialStage == 28)
        {
            foreach (Button but in concessionItems)
            {
                but.interactable = false;
            }
            concessionItems[0].interactable = true;
            // Only concession item 0 stays usable, and its listeners are replaced by the advance.
            concessionItems[0].onClick.RemoveAllListeners();
            concessionItems[0].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 29)
        {

            vendMarker.SetActive(true);
        }
        else if (currentTutorialStage == 30)
        {
            DisableAllBottom();
            vendMarker.SetActive(false);
            // From here through stage 36 the start-festival button is forced off at each stage;
            // only stage 37 turns it back on.
            festMan.windowOpen = false;
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 31)
        {
            // Unhooks buttons[5], buttons[12] and every bottom button, including the stage 27 hook
            // on bottom button 0; concession item 4 is the only concession left usable.
            buttons[5].onClick.RemoveAllListeners();
            buttons[12].onClick.RemoveAllListeners();
            foreach (Button but in concessionItems)
            {
                but.interactable = false;
            }
            concessionItems[4].interactable = true;
            foreach (Button but in bottomButtons)
            {
                but.onClick.RemoveAllListeners();
            }
            DisableBottomTexts(0);
            DisableBottom(0);
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 32)
        {
            DisableAllBottom();
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 33)
        {
            DisableAllTutArrows();

            DisableBottom(0);
            DisableBottomTexts(0);
            DisableMiscItems(5);
            DisableConstructTabs(0);

            // Stages 33 and 35 share one shape. Bottom button 0, construct tab 0 and a single misc
            // item (5, then 6) stay usable, that item advances, and concessions are locked.
            miscItems[5].onClick.AddListener(SelectNextStage);
            ConstructTabs[0].GetComponent<Image>().color = Color.white;
            foreach (Button but in concessionItems)
            {
                but.interactable = false;
            }
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 34)
        {
            DisableAllTutArrows();
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 35)
        {
            DisableBottom(0);
            DisableBottomTexts(0);
            DisableMiscItems(6);
            DisableConstructTabs(0);

            miscItems[6].onClick.AddListener(SelectNextStage);
            ConstructTabs[0].GetComponent<Image>().color = Color.white;
            foreach (Button but in concessionItems)
            {
                but.interactable = false;
            }
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 36)
        {
            DisableAllTutArrows();
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 37)
        {

            foreach (Button but in bottomButtons)
            {
                but.interactable = true;
            }
            foreach (Button but in concessionItems)
            {
                but.interactable = true;
            }
            foreach (Button but in stageButtons)
            {
                but.interactable = true;
            }
            foreach (Button but in miscItems)
            {
                but.interactable = true;
            }
            foreach (Button but in manageItems)
            {
                but.interactable = true;
            }
            foreach (Image im in allTabs)
            {
                im.color = Color.white;
            }
            // Completion is saved before the teardown. The loops then unlock each group and clear
            // script listeners from the buttons, misc, manage, concession and talent entries, so
            // those clicks stop advancing.
            SaveManager.didTutorial = true;
            SaveManager.SaveDataToDisk();
            for (int j = 0; j < manageItems.Length; j++)
            {
                manageItems[j].onClick.RemoveAllListeners();
            }
            for (int j = 0; j < buttons.Length; j++)
            {
                buttons[j].onClick.RemoveAllListeners();
            }
            for (int j = 0; j < miscItems.Length; j++)
            {
                miscItems[j].onClick.RemoveAllListeners();
            }
            for (int j = 0; j < concessionItems.Length; j++)
            {
                concessionItems[j].onClick.RemoveAllListeners();
            }
            for (int j = 0; j < talentButtons.Length; j++)
            {
                talentButtons[j].onClick.RemoveAllListeners();
            }
            hireButton.onClick.RemoveAllListeners();
            jakeScribb.interactable = true;
            anybodyKilla.interactable = true;
            bigHoodoo.interactable = true;
            // Cleared before FinishTutorial starts, so FoodVendorPrices.UpdateItemCost no longer
            // advances the tutorial during the closing delay.
            FestivalManager.isInGameTutorial = false;

            EnableAllTalent();
            MobileRTSCam.TurnRotateFunctions(true);
            selectBtnCancel.interactable = true;
            startFestBtn.interactable = true;
            StartCoroutine("FinishTutorial");
        }

    }
    /// <summary>
    /// After 5 seconds hides all stage objects, waits 0.75 seconds, shows final_Part for 3 seconds,
    /// then deactivates this GameObject, which also stops Update from polling.
    /// </summary>
    IEnumerator FinishTutorial()
    {
         yield return new WaitForSeconds(5f);
        foreach (GameObject go in tutorialObjects)
        {
            go.SetActive(false);
        }
       
        yield return new WaitForSeconds(0.75f );
        final_Part.SetActive(true);
        yield return new WaitForSeconds(3f);
        final_Part.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The Disable helpers share one shape: lock or dim every member of a group, then re-enable the
    /// single index passed in, which must be a valid index for that group.
    /// </summary>
    public void DisableBottom(int btnToEnable)
    {
        foreach (Button but in bottomButtons)
        {
            but.interactable = false;
        }

        bottomButtons[btnToEnable].interactable = true;

    }
    /// <summary>
    /// Unlike the other helpers, this one enables every talent button while locking the bottom bar,
    /// and dims all bottom labels with tabOffCol without lighting any of them.
    /// </summary>
    public void DisableAllBottom()
    {
        foreach (Button but in bottomButtons)
        {
            but.interactable = false;
        }
        foreach (Button but in talentButtons)
        {
            but.interactable = true;
        }
        foreach (Text txt in bottomBtnTexts)
        {
            txt.color = tabOffCol;
        }

    }
    /// <summary>
    /// Talent buttons, images and texts are indexed in parallel, so the three arrays must line up
    /// entry for entry.
    /// </summary>
    public void DisableTalentButtons(int btnToEnable)
    {
        foreach (Button but in talentButtons)
        {
            but.interactable = false;
        }
        foreach (Image im in talentImages)
        {
            im.color = Color.grey;
        }
        foreach (Text txt in talentTexts)
        {
            txt.color = Color.grey;
        }
        talentButtons[btnToEnable].interactable = true;
        talentImages[btnToEnable].color = Color.white;
        talentTexts[btnToEnable].color = Color.white;
    }

    public void DisableAllTalent()
    {
        foreach (Button but in talentButtons)
        {
            but.interactable = false;
        }
        foreach (Image im in talentImages)
        {
            im.color = Color.grey;
        }
        foreach (Text txt in talentTexts)
        {
            txt.color = Color.grey;
        }

    }
    /// <summary>
    /// Indexes 0 and 11 are set again after the loops, so the talent arrays need at least 12
    /// entries here, as DisableTalentButtons(11) in stages 3 and 4 also requires.
    /// </summary>
    public void EnableAllTalent()
    {
        foreach (Button but in talentButtons)
        {
            but.interactable = true;
        }
        foreach (Image im in talentImages)
        {
            im.color = Color.white;
        }
        foreach (Text txt in talentTexts)
        {
            txt.color = Color.white;
        }

        talentButtons[0].interactable = true;
        talentImages[0].color = Color.white;
        talentTexts[0].color = Color.white;
        talentButtons[11].interactable = true;
        talentImages[11].color = Color.white;
        talentTexts[11].color = Color.white;

    }


    public void DisableStageTime(int timeEnable)
    {
        foreach (Button but in stageTimes)
        {
            but.interactable = false;
        }
        stageTimes[timeEnable].interactable = true;
    }

    /// <summary>
    /// The opposite of DisableStageTime: every slot except 0 and 1 becomes usable.
    /// </summary>
    public void EnableStageTime()
    {
        foreach (Button but in stageTimes)
        {
            but.interactable = true;
        }
        stageTimes[0].interactable = false;
        stageTimes[1].interactable = false;
    }

    public void DisableMiscItems(int itemEnable)
    {
        foreach (Button but in miscItems)
        {
            but.interactable = false;
        }
        miscItems[itemEnable].interactable = true;
    }
    public void DisableConstructTabs(int itemEnable)
    {
        foreach (Button but in ConstructTabs)
        {
            but.interactable = false;
        }
        ConstructTabs[itemEnable].interactable = true;
    }
    /// <summary>
    /// Lights one bottom label with tabOnCol and sets the rest to tabOffCol; it changes only
    /// colors, not interactability.
    /// </summary>
    public void DisableBottomTexts(int txtToEnable)
    {
        foreach (Text txt in bottomBtnTexts)
        {
            txt.color = tabOffCol;
        }
        bottomBtnTexts[txtToEnable].color = tabOnCol;

    }
    /// <summary>
    /// Arrows are chosen by index per stage; for example, stage 1 shows arrow 9 and stage 3 shows
    /// arrow 7.
    /// </summary>
    public void DisableTutArrows(int itemEnable)
    {
        foreach (GameObject arrow in Arrows)
        {
            arrow.SetActive(false);
        }

        Arrows[itemEnable].SetActive(true);
    }
    public void DisableAllTutArrows()
    {
        foreach (GameObject arrow in Arrows)
        {
            arrow.SetActive(false);
        }

    }


    /// <summary>
    /// Set by stages 13, 2 and 15 respectively, and polled every frame by Update.
    /// </summary>
    private bool waitingFor4StageShow;
    private bool waitingForFirstHirees;
    private bool waitingForHoodooPlace;
    /// <summary>
    /// Assigned at stage 11 and null until then.
    /// </summary>
    StageInformation pendStage;
    /// <summary>
    /// Each flag is cleared right after its advance so a condition that stays true cannot advance
    /// twice. The advance runs first, so the new stage's setup happens before the flag clears. The
    /// pendStage null check guards the slot reads, and eventTimeStrings needs at least 10 entries
    /// for the stage 15 check.
    /// </summary>
    private void Update()
    {
        if (waitingFor4StageShow)
        {
            if (pendStage != null && pendStage.eventTimeStrings[1] != string.Empty && pendStage.eventTimeStrings[2] != string.Empty)
            {
                SelectNextStage();
                waitingFor4StageShow = false;
            }
        }
        if (waitingForFirstHirees)
            if (timeCoord.talentBought[0] && timeCoord.talentBought[1])
            {
                SelectNextStage();
                waitingForFirstHirees = false;
            }
        if (waitingForHoodooPlace)
        {
            if (pendStage != null && pendStage.eventTimeStrings[7] != string.Empty && pendStage.eventTimeStrings[8] != string.Empty && pendStage.eventTimeStrings[9] != string.Empty)
            {
                SelectNextStage();
                waitingForHoodooPlace = false;
            }
        }
    }

}
