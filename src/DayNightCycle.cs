using System.Collections.Generic;
using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The festival clock. StartFestival sets it going: after the wait period the festival begins at
/// noon, each hour from 12 to 23 every stage plays its slot for that hour, at midnight the bands
/// stop and the day ends, and the clock runs on through the night to the morning, where it waits
/// for the next festival.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public static int currentHourActual;
    public static List<NPCMotor> npcScripts = new List<NPCMotor>();
    public static DayNightCycle dayCycleThis;

    [Header("Clock")]
    public float secondsPerHour = 10f;
    public float waitPeriod = 5f;
    public int morningHour = 8;
    public Text clockText;

    [Header("Stage Times")]
    public bool[] updatedCurrentStageTime = new bool[12];

    List<StageInformation> dayStages = new List<StageInformation>();
    bool clockRunning;
    bool waitingForFestival;
    float hourTimer;

    void Awake()
    {
        dayCycleThis = this;
        currentHourActual = morningHour;
    }

    /// <summary>
    /// Starts the day's clock with its wait period; BeginFestival follows when the wait is over.
    /// </summary>
    public static void SetMextFestivalDay()
    {
        dayCycleThis.clockRunning = true;
        dayCycleThis.waitingForFestival = true;
        dayCycleThis.hourTimer = 0f;
    }

    /// <summary>
    /// Takes the stages FestivalManager holds for the day.
    /// </summary>
    public static void SetStages()
    {
        FestivalManager festMan = FestivalManager.mThisManager;
        StageInformation[] stages = { festMan.stageInfo_BigTop, festMan.stageInfo_Carousel, festMan.stageInfo_Pendulum,
            festMan.stageInfo_Funhouse, festMan.stageInfo_Comedy };
        dayCycleThis.dayStages.Clear();
        foreach (StageInformation stage in stages)
        {
            if (stage)
            {
                dayCycleThis.dayStages.Add(stage);
            }
        }
    }

    void Update()
    {
        clockText.text = currentHourActual.ToString("00") + ":00";
        if (!clockRunning)
        {
            return;
        }

        hourTimer += Time.deltaTime;
        if (waitingForFestival)
        {
            if (hourTimer >= waitPeriod)
            {
                waitingForFestival = false;
                hourTimer = 0f;
                currentHourActual = 12;
                FestivalManager.BeginFestival();
            }
        }
        else if (hourTimer >= secondsPerHour)
        {
            hourTimer = 0f;
            currentHourActual = (currentHourActual + 1) % 24;
            if (currentHourActual == 0)
            {
                UpdateStages();
                FestivalManager.AddDayToFestival();
            }
            else if (currentHourActual == morningHour)
            {
                clockRunning = false;
            }
        }

        // Each show hour is marked once, so the stages change acts once an hour.
        if (currentHourActual >= 12 && !updatedCurrentStageTime[currentHourActual - 12])
        {
            updatedCurrentStageTime[currentHourActual - 12] = true;
            UpdateStages();
        }
    }

    void UpdateStages()
    {
        foreach (StageInformation stage in dayStages)
        {
            stage.UpdateBandPlaying();
        }
    }
}
