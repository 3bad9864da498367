/*
 * Runs one festival stage. A twelve-slot schedule covers hours 12 to 23 (slot i is hour 12+i), and
 * decides when the stage's registered NPCs are called over, the lights and band come on, and music
 * plays. While a band plays, stage health wears down. At zero the band stops, a repair marker and
 * alert appear, and no band can start until RepairStage succeeds with a maintenance worker
 * available. UpdateBandPlaying picks the slot from DayNightCycle's hour. CompareCurrentEvent sets
 * isNextBandSame so that a band booked in consecutive slots keeps playing across the hour change
 * instead of being stopped and restarted.
 */
using System.Collections.Generic;
using UnityEngine;
using PopulationEngine;

public class StageInformation : MonoBehaviour
{
    public GameObject[] mFireworks;

    /// <summary>
    /// Runs from 1 down to 0. At 0.01 per second of play, a fully repaired stage breaks after 100
    /// seconds of bands playing.
    /// </summary>
    public float mStageHealth = 1f;

    public GameObject bandObject;

    public GameObject[] lightObjects;

    public Transform AreasToGoTo;

    /// <summary>
    /// True while a band plays. Update only wears the stage down while this is set.
    /// </summary>
    public bool stageBreakingDown;

    bool stageNeedsRepaired = false;
    public GameObject stageRepairMarker;
    public Transform repairMainManPosition;

    [SerializeField] private bool stageBroken;

    public string stageName;

    [Header("Music")]
    public int[] eventBandNumber = new int[12];
    /// <summary>
    /// Slot i is treated as unscheduled when its string is empty. Only emptiness is checked; the
    /// text itself is not read here.
    /// </summary>
    public string[] eventTimeStrings = new string[12];
    public AudioSource audSrc;

    public FestivalManager festMan;
    bool startedBand;

    public List<NPCMotor> curNPCmotors = new List<NPCMotor>();

    /// <summary>
    /// Slot of the current hour and of the next one. At hour 23 both are 11.
    /// </summary>
    [SerializeField] int curEvtNum, nextEvtNum;
    /// <summary>
    /// True when the next slot has the same band. The next hour then keeps the audio playing and
    /// skips SetBandToPlay and StopBandPlay.
    /// </summary>
    [SerializeField] bool isNextBandSame;
    // Start is called before the first frame update
    void Start()
    {
        festMan = GameObject.FindGameObjectWithTag("Manager").GetComponent<FestivalManager>();
    }

    public void AddMotorToList(NPCMotor mot)
    {
        curNPCmotors.Add(mot);
    }

    /// <summary>
    /// Does nothing on a broken stage. CompareCurrentEvent works from curEvtNum and nextEvtNum,
    /// which UpdateBandPlaying sets before calling this, not from bandNumber.
    /// </summary>
    public void SetBandToPlay(int bandNumber)
    {
        if (!stageBroken)
        {
            startedBand = true;
            CompareCurrentEvent();
            for (int i = 0; i < lightObjects.Length; i++)
            {
                lightObjects[i].GetComponent<LeadLight>().following = true;
                lightObjects[i].SetActive(true);
            }
            bandObject.SetActive(true);
            stageBreakingDown = true;
            // Band numbers above 10 still turn on the band and lights, but play no audio. Lower
            // values must be valid indices into festMan.musicSounds.
            if(eventBandNumber[bandNumber] <= 10)
            {
                audSrc.clip = festMan.musicSounds[eventBandNumber[bandNumber]];
                audSrc.Play();
            }
           
        }
    }

    /// <summary>
    /// Switches lights, band and audio off and stops wear. Every NPC marked atEvent is released,
    /// and its NPCWaypoint's ResetRandom is called.
    /// </summary>
    public void StopBandPlay()
    {
        for (int i = 0; i < lightObjects.Length; i++)
        {
            lightObjects[i].GetComponent<LeadLight>().following = false;
            lightObjects[i].SetActive(false);
        }
        for (int i = 0; i < curNPCmotors.Count; i++)
        {
            if (curNPCmotors[i].atEvent)
            {
                curNPCmotors[i].atEvent = false;
                curNPCmotors[i].GetComponent<NPCWaypoint>().ResetRandom();
            }
        }
        audSrc.Stop();
        bandObject.SetActive(false);
        stageBreakingDown = false;
        startedBand = false;
    }

    /// <summary>
    /// Without a current maintenance NPC this does nothing. Otherwise health returns to 1 and the
    /// break is cleared at once, before the worker is sent.
    /// </summary>
    public void RepairStage()
    {
        if(NPCManager.currentMaintNPC.Count > 0)
        {
            stageRepairMarker.SetActive(false);
            mStageHealth = 1f;
            stageBroken = false;
            RandomEvents.RemoveAlert();

            NPCManager.SendMaintainenanceWorker(this);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (stageBreakingDown)
        {
            if (!stageBroken)
            {
                // Wear runs only while a band plays on an unbroken stage.
                mStageHealth -= Time.deltaTime * 0.01f;
                if (mStageHealth <= 0f)
                {
                    if (!stageBroken)
                    {
                        // On breaking, the marker and alert appear, and the first-breakdown award
                        // is given once. Then the band stops. isNextBandSame is cleared so the
                        // next hour does a full stop and start instead of continuing the old
                        // music. stageBroken is set last.
                        stageRepairMarker.SetActive(true);
                        stageBreakingDown = false;
                        mStageHealth = 0f;
                        if (!AwardManager.gaveFirstStageBreakdown)
                        {
                            AwardManager.GiveAward("FirstStageBreakdown");
                        }

                        RandomEvents.ShowStageAlert(this);
                        StopBandPlay();
                        isNextBandSame = false;
                        stageBroken = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skipped on a broken stage. Only NPCs not already at the event are sent toward AreasToGoTo.
    /// </summary>
    public void SendAttendeesToStage()
    {
        if (!stageBroken)
        {
            for (int i = 0; i < curNPCmotors.Count; i++)
            {
                if (!curNPCmotors[i].atEvent)
                {
                    curNPCmotors[i].AlertNPCToStage(AreasToGoTo);
                }
            }
        }
    }
    /// <summary>
    /// Audio is stopped first unless the band carries over from the last hour. Hours 12 to 23 map
    /// to slot hour-12. A scheduled slot calls attendees and starts the band. An unscheduled one
    /// stops play unless a carried-over band is in progress. For example, if slots 3 and 4 both
    /// hold band 7, hour 15 starts it and finds the next band the same, and hour 16 leaves it
    /// playing.
    /// </summary>
    public void UpdateBandPlaying()
    {
        if (audSrc.isPlaying && !isNextBandSame)
        {
            audSrc.Stop();
        }

        if (DayNightCycle.currentHourActual == 12)
        {
            curEvtNum = 0;
            nextEvtNum = 1;
            if(eventTimeStrings[0] != string.Empty)
            {
                SendAttendeesToStage();
                // Hour 12 calls SetBandToPlay without checking isNextBandSame, unlike the later
                // hours.
                SetBandToPlay(0);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 13)
        {
            curEvtNum = 1;
            nextEvtNum = 2;
            if (eventTimeStrings[1] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(1);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 14)
        {
            curEvtNum = 2;
            nextEvtNum = 3;
            if (eventTimeStrings[2] != string.Empty)
            {
                SendAttendeesToStage();
                if(!isNextBandSame)
                    SetBandToPlay(2);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 15)
        {
            curEvtNum = 3;
            nextEvtNum = 4;
            if (eventTimeStrings[3] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(3);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 16)
        {
            curEvtNum = 4;
            nextEvtNum = 5;
            if (eventTimeStrings[4] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(4);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 17)
        {

            curEvtNum = 5;
            nextEvtNum = 6;
            if (eventTimeStrings[5] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(5);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 18)
        {
            curEvtNum = 6;
            nextEvtNum = 7;
            if (eventTimeStrings[6] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(6);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 19)
        {
            curEvtNum = 7;
            nextEvtNum = 8;
            if (eventTimeStrings[7] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(7);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 20)
        {
            curEvtNum = 8;
            nextEvtNum = 9;
            if (eventTimeStrings[8] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(8);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 21)
        {
            curEvtNum = 9;
            nextEvtNum = 10;
            if (eventTimeStrings[9] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(9);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 22)
        {
            curEvtNum = 10;
            nextEvtNum = 11;
            if (eventTimeStrings[10] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(10);
            }
            else
            {
                if (!isNextBandSame)
                    StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual == 23)
        {
            curEvtNum = 11;
            // Hour 23 has no later slot. CompareCurrentEvent returns false here through its
            // curEvtNum == 11 case, so the last band never carries over.
            nextEvtNum = 11;
            if (eventTimeStrings[11] != string.Empty)              
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                    SetBandToPlay(11);
            }
            else
            {
                if(!isNextBandSame)
                StopBandPlay();
            }
        }
        else if (DayNightCycle.currentHourActual >= 0 && DayNightCycle.currentHourActual < 12)
        {
            // Hours 0 to 11 have no slots, and play stops each time. An hour outside 0 to 23
            // matches no branch here.
            StopBandPlay();
        }

        // A band carried over into this hour was compared with this hour's slot only; compare this
        // slot with the next so the next hour knows whether the music goes on.
        if (isNextBandSame)
        {
            CompareCurrentEvent();
        }
    }


    /// <summary>
    /// isNextBandSame becomes true only when the next slot is scheduled, the current slot is not
    /// the last, and both slots hold the same band number. Otherwise it becomes false.
    /// </summary>
    void CompareCurrentEvent()
    {
        if (eventTimeStrings[nextEvtNum] == string.Empty)
        {
            isNextBandSame = false;
        }
        else if(curEvtNum == 11)
        {
            isNextBandSame = false;
        }
        else if (eventBandNumber[curEvtNum] == eventBandNumber[nextEvtNum])
        {
            isNextBandSame = true;
        }
        else
        {
            isNextBandSame = false;
        }
    }
}
