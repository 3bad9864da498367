/*
 * Keeps the five-stage festival timetable and talent hiring in step with the UI. A player opens a
 * time slot with SelectTilelineTile, marks a talent with ChooseATalent and confirms with
 * ChooseSelectedTalent, which books it through UpdateSelectedTimeSlot. Booking writes into
 * FestivalManager's stage info, adds to the running cost and to the static band or comedian
 * multiplier, and redraws every slot through UpdateStages. Hiring goes through SelectATalent,
 * which checks cash and opens the hire screen, then HireATalent, which marks the talent bought and
 * pays for it. UpdateTalentBought redraws hired state and saves each time, and the static
 * LoadStageStuff reaches the instance stored in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimelineCoordinator : MonoBehaviour
{
    public FestivalManager festMan;
    public PlayerManager playerMan;
    /// <summary>
    /// The slot being filled; its currentStageNumber runs 1 to 5, and currentTimeNumber indexes
    /// that stage's arrays.
    /// </summary>
    public CurrentEventTime currentSelectedTimeSlot;
    public GameTutorial tut;

    /// <summary>
    /// For each stage, the Texts, Buttons and TimeUsed arrays line up by time slot. The loops run
    /// to TimeUsed.Length, so the other two must be at least that long.
    /// </summary>
    [Header("BigTop")]
    public Text[] stage1Texts;
    public Button[] stage1Images;
    public bool[] stage1TimeUsed;
    [Header("Carousel")]
    public Text[] stage2Texts;
    public Button[] stage2Images;
    public bool[] stage2TimeUsed;
    [Header("Pendulum")]
    public Text[] stage3Texts;
    public Button[] stage3Images;
    public bool[] stage3TimeUsed;
    [Header("Funhouse")]
    public Text[] stage4Texts;
    public Button[] stage4Images;
    public bool[] stage4TimeUsed;
    [Header("Comedy")]
    public Text[] stage5Texts;
    public Button[] stage5Images;
    public bool[] stage5TimeUsed;

    /// <summary>
    /// These arrays, along with scheduledTalents, talentBoughtImages and selectorTexts, are indexed
    /// by talent number. UpdateTalentBought walks talentBought.Length, so the UI arrays must be at
    /// least that long.
    /// </summary>
    [Header("Buying Talent")]
    public bool[] talentBought;
    public int[] talentCost;
    private int selectedTalent;
    public GameObject notEnoughMoney;
    public Image[] talentBoughtImages;
    public Button[] talentBoughtButtons;
    public Button[] talentDealershipButtons;
    public Text[] talentDealer_NameText;
    public string[] talentNameStrings;
    public float[] talentMultipliers;
    public int[] talentNumber;
    /// <summary>
    /// Static totals built up by bookings; nothing in this class subtracts from them.
    /// </summary>
    public static float Global_ComedianMultiplier;
    public static float Global_BandMultiplier = 0;
    /// <summary>
    /// Instance copies of the static totals, refreshed when a talent is booked for the first time.
    /// </summary>
    public float debug_Band;
    public float debug_Comedian;

    private void Awake()
    {
        // LoadStageStuff relies on this having run, since timeCoordThis is null before Awake.
        timeCoordThis = this;
    }

    public static TimelineCoordinator timeCoordThis;

    public UpgradesManager upManager;

    public Text[] stageTitles;

    public static void LoadStageStuff()
    {
        // Slots are redrawn before hired talent, and the second call also saves to disk.
        timeCoordThis.UpdateStages();
        timeCoordThis.UpdateTalentBought();
    }

    public void UpdateStages()
    {
        // Title i follows stagesBought[i]: white when bought, grey otherwise. The slot loops below
        // use stagesBought[k - 1] for stage k.
        for (int i = 0; i < stageTitles.Length; i++)
        {
            if (UpgradesManager.stagesBought[i])
            {
                stageTitles[i].color = Color.white;
            }

            else
            {
                stageTitles[i].color = Color.grey;
            }
        }

        // Each slot takes one of three looks: used (timeSlotUsedCol, label shown), free (white at
        // alpha 0.075, clickable) or on an unbought stage (alpha 0.02, disabled, label hidden). A
        // used slot's interactable flag is left alone, because booking already turned it off.
        for (int i = 0; i < stage1TimeUsed.Length; i++)
        {
            if (UpgradesManager.stagesBought[0])
            {
                if (stage1TimeUsed[i])
                {
                    stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                }

                else
                {
                    stage1Images[i].interactable = true;
                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                }
                stage1Texts[i].enabled = stage1TimeUsed[i];
            }
            else
            {
                stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                stage1Images[i].interactable = false;
                stage1Texts[i].enabled = false;
            }
        }

        for (int i = 0; i < stage2TimeUsed.Length; i++)
        {
            if (UpgradesManager.stagesBought[1])
            {
                if (stage2TimeUsed[i])
                {
                    stage2Images[i].GetComponent<Image>().color = timeSlotUsedCol;

                }
                else
                {
                    stage2Images[i].interactable = true;
                    stage2Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                }
                stage2Texts[i].enabled = stage2TimeUsed[i];
            }
            else
            {
                stage2Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                stage2Images[i].interactable = false;
                stage2Texts[i].enabled = false;
            }
        }

        for (int i = 0; i < stage3TimeUsed.Length; i++)
        {
            if (UpgradesManager.stagesBought[2])
            {
                if (stage3TimeUsed[i])
                {
                    stage3Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                }

                else
                {
                    stage3Images[i].interactable = true;
                    stage3Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                }
                stage3Texts[i].enabled = stage3TimeUsed[i];

                // During the in-game tutorial, stage 3 is narrowed after the normal pass. Step 13
                // leaves only slots 1 and 2 usable, step 14 only slot 5, and step 15 slots 7 to 9,
                // each still drawn as used if already booked. Other tutorial steps keep the normal
                // result.
                if (FestivalManager.isInGameTutorial)
                {
                    if (tut.currentTutorialStage == 13)
                    {
                        if (i == 1)
                        {
                            if (i == 1 && stage3TimeUsed[1])
                            {
                                stage3Images[1].interactable = false;
                                stage3Images[1].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[1].interactable = true;
                                stage3Images[1].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        if (i == 2)
                        {
                            if (i == 2 && stage3TimeUsed[2])
                            {
                                stage3Images[2].interactable = false;
                                stage3Images[2].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[2].interactable = true;
                                stage3Images[2].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        // Disabled without a colour change, so a free slot still looks free but
                        // can't be clicked.
                        if (i != 1 && i != 2)
                        {
                            stage3Images[i].interactable = false;
                        }
                    }

                    else if (tut.currentTutorialStage == 14)
                    {
                        if (i == 5)
                        {
                            if (i == 5 && stage3TimeUsed[5])
                            {
                                stage3Images[5].interactable = false;
                                stage3Images[5].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[5].interactable = true;
                                stage3Images[5].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        if (i != 5)
                        {
                            stage3Images[i].interactable = false;
                        }
                    }

                    else if (tut.currentTutorialStage == 15)
                    {
                        if (i == 7)
                        {
                            if (i == 7 && stage3TimeUsed[7])
                            {
                                stage3Images[7].interactable = false;
                                stage3Images[7].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[7].interactable = true;
                                stage3Images[7].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        if (i == 8)
                        {
                            if (i == 8 && stage3TimeUsed[8])
                            {
                                stage3Images[8].interactable = false;
                                stage3Images[8].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[8].interactable = true;
                                stage3Images[8].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        if (i == 9)
                        {
                            if (i == 9 && stage3TimeUsed[9])
                            {
                                stage3Images[9].interactable = false;
                                stage3Images[9].GetComponent<Image>().color = timeSlotUsedCol;
                            }

                            else
                            {
                                stage3Images[9].interactable = true;
                                stage3Images[9].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                            }
                        }

                        if (i != 7 && i != 8 && i != 9)
                        {
                            stage3Images[i].interactable = false;
                        }
                    }
                }
            }
            else
            {
                stage3Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                stage3Images[i].interactable = false;
                stage3Texts[i].enabled = false;
            }
        }



        for (int i = 0; i < stage4TimeUsed.Length; i++)
        {
            if (UpgradesManager.stagesBought[3])
            {
                if (stage4TimeUsed[i])
                {
                    stage4Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                }

                else
                {
                    stage4Images[i].interactable = true;
                    stage4Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                }
                stage4Texts[i].enabled = stage4TimeUsed[i];
            }
            else
            {
                stage4Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                stage4Images[i].interactable = false;
                stage4Texts[i].enabled = false;
            }
        }


        for (int i = 0; i < stage5TimeUsed.Length; i++)
        {
            if (UpgradesManager.stagesBought[4])
            {
                if (stage5TimeUsed[i])
                {
                    stage5Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                }

                else
                {
                    stage5Images[i].interactable = true;
                    stage5Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                }
                stage5Texts[i].enabled = stage5TimeUsed[i];
            }
            else
            {
                stage5Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                stage5Images[i].interactable = false;
                stage5Texts[i].enabled = false;
            }
        }
    }

    public void UpdateSelectedTimeSlot(string objname, int num)
    {
        // curStage is 1-based. A number outside 1 to 5 skips the slot writes, but the talent
        // bookkeeping still happens and UpdateStages still runs.
        int curStage = currentSelectedTimeSlot.currentStageNumber;
        int curTime = currentSelectedTimeSlot.currentTimeNumber;

        // Cost and multiplier count once per talent. For example, talent 3 with multiplier 0.2
        // raises Global_BandMultiplier from 0 to 0.2 on its first booking; booking it in a second
        // slot adds nothing.
        if (!scheduledTalents[num])
        {
            scheduledTalents[num] = true;
            totalBandCosts += talentCost[num];

            // Talent numbers 0 to 10 feed the band multiplier; 11 and up feed the comedian
            // multiplier.
            if (num <= 10)
            {
                Global_BandMultiplier += talentMultipliers[num];
                debug_Band = Global_BandMultiplier;
            }
            else
            {
                Global_ComedianMultiplier += talentMultipliers[num];
                debug_Comedian = Global_ComedianMultiplier;
            }
        }

        // Set for every booking, comedians included, as is the "Band" event string below.
        FestivalManager.hasBand = true;

        // Each branch records the event and talent number in the matching FestivalManager stage
        // info, marks the slot used, labels it and disables its button; UpdateStages then
        // repaints.
        if (curStage == 1)
        {
            festMan.stageInfo_BigTop.eventTimeStrings[curTime] = "Band";
            festMan.stageInfo_BigTop.eventBandNumber[curTime] = num;
            stage1TimeUsed[curTime] = true;
            stage1Texts[curTime].text = objname;
            stage1Images[curTime].interactable = false;
        }

        else if (curStage == 2)
        {
            festMan.stageInfo_Carousel.eventTimeStrings[curTime] = "Band";
            festMan.stageInfo_Carousel.eventBandNumber[curTime] = num;
            stage2TimeUsed[curTime] = true;
            stage2Texts[curTime].text = objname;
            stage2Images[curTime].interactable = false;
        }

        else if (curStage == 3)
        {
            festMan.stageInfo_Pendulum.eventTimeStrings[curTime] = "Band";
            festMan.stageInfo_Pendulum.eventBandNumber[curTime] = num;
            stage3TimeUsed[curTime] = true;
            stage3Texts[curTime].text = objname;
            stage3Images[curTime].interactable = false;
        }

        else if (curStage == 4)
        {
            festMan.stageInfo_Funhouse.eventTimeStrings[curTime] = "Band";
            festMan.stageInfo_Funhouse.eventBandNumber[curTime] = num;
            stage4TimeUsed[curTime] = true;
            stage4Texts[curTime].text = objname;
            stage4Images[curTime].interactable = false;
        }

        else if (curStage == 5)
        {
            festMan.stageInfo_Comedy.eventTimeStrings[curTime] = "Band";
            festMan.stageInfo_Comedy.eventBandNumber[curTime] = num;
            stage5TimeUsed[curTime] = true;
            stage5Texts[curTime].text = objname;
            stage5Images[curTime].interactable = false;
        }
        UpdateStages();
    }

    public void SelectATalent(int talentS)
    {
        // Stored even when the talent is unaffordable; HireATalent acts on whichever talent was
        // selected last.
        selectedTalent = talentS;

        // Exactly enough cash passes: 500 against a cost of 500 opens the hire screen.
        if (PlayerManager.mCurrentCash >= talentCost[selectedTalent])
        {
            hireScript.ShowName(talentS, talentNameStrings[talentS]);
        }
        else
        {
            notEnoughMoney.SetActive(true);
        }

        // Runs on both outcomes, so every selection also saves.
        UpdateTalentBought();
    }

    public HireTalent hireScript;
    public static int totalBandCosts;


    // Attached to the hire screen for funnel in buying talent.
    public void HireATalent()
    {
        // Greying and disabling the dealership button stops a second hire. talentBought then
        // unlocks the talent for scheduling through UpdateTalentBought.
        talentDealershipButtons[selectedTalent].interactable = false;
        talentDealershipButtons[selectedTalent].GetComponent<Image>().color = Color.grey;
        talentBought[selectedTalent] = true;
        // The cost goes to playerMan.UpdateMoney with false; the cash check happens in
        // SelectATalent, not here.
        playerMan.UpdateMoney(talentCost[selectedTalent], false);
        UpdateTalentBought();
    }
    // End of HireTalent

    public bool[] scheduledTalents;

    /// <summary>
    /// A hired talent gets a white, clickable image, a grey dealer name and selector text in
    /// textCol; an unhired one gets the reverse. Every call ends by saving to disk.
    /// </summary>
    private void UpdateTalentBought()
    {
        for (int i = 0; i < talentBought.Length; i++)
        {
            if (talentBought[i])
            {
                talentBoughtImages[i].color = Color.white;
                talentBoughtImages[i].raycastTarget = true;
                talentBoughtButtons[i].interactable = true;
                talentDealer_NameText[i].color = Color.grey;
                selectorTexts[i].color = textCol;
            }

            else
            {
                talentBoughtImages[i].color = Color.grey;
                talentBoughtImages[i].raycastTarget = false;
                talentBoughtButtons[i].interactable = false;
                talentDealer_NameText[i].color = Color.white;
                selectorTexts[i].color = textColGrey;
            }
        }

        SaveManager.SaveDataToDisk();
    }

    // New Timeline
    private int talNum;
    private string talName;
    /// <summary>
    /// Non-null only while a talent is marked; ChooseSelectedTalent treats it as the sign that a
    /// pick exists.
    /// </summary>
    private GameObject curHighlight;

    public void SelectTilelineTile(CurrentEventTime eventTime)
    {
        // Opening a slot clears any earlier mark, so a pick made for a previous slot can't be
        // booked into this one.
        if(curHighlight)
        {
            curHighlight.SetActive(false);
            curHighlight = null;
        }

        currentSelectedTimeSlot = eventTime;

        talScrollBox.SetActive(true);
    }

    public void CancelTimelineTile()
    {
        // Name and number are reset, but an active highlight stays until the next slot is opened
        // or another talent is marked.
        currentSelectedTimeSlot = null;
        talName = string.Empty;
        talNum = 0;

        talScrollBox.SetActive(false);
    }

    public void ChooseATalent(string nm, int num, GameObject hlight)
    {
        // Only one talent is marked at a time.
        if (curHighlight)
        {
            curHighlight.SetActive(false);
            curHighlight = null;
        }

        talName = nm;
        talNum = num;
        curHighlight = hlight;
        curHighlight.SetActive(true);
    }

    /// <summary>
    /// Uses the pick from ChooseATalent, whose highlight shows since the slot was opened. With no
    /// pick, nothing is booked.
    /// </summary>
    public void ChooseSelectedTalent()
    {
        // The list closes whether or not a booking follows. Booking writes to
        // currentSelectedTimeSlot, so it must have been set by SelectTilelineTile.
        talScrollBox.SetActive(false);

        if (curHighlight)
            UpdateSelectedTimeSlot(talName, talNum);
    }

    public GameObject talScrollBox;

    /// <summary>
    /// Per-talent labels, coloured textCol when hired and textColGrey when not.
    /// </summary>
    public Text[] selectorTexts;
    public Color textCol;
    public Color textColGrey;

    public Color timeSlotUsedCol;


} // Of TimeliineCoordinator.cs
