using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An attendee's person and needs. On arrival it pays its ticket. While checkingStatistics, hunger
/// and bladder rise and happiness falls; a need past its threshold sends the attendee for food, to a
/// toilet, or to an ATM when its cash is too low for food. A very happy attendee lets a money whoop
/// appear; one with no happiness left leaves the festival.
/// </summary>
public class CharacterEmotion : MonoBehaviour
{
    public enum emotionType { happy, angry, money }

    [Header("Person")]
    public string[] personNames;
    public string personName;
    public bool isVIP;
    public bool isJuggalette;
    public int age;
    public int npcWealth;
    public int cashAmount;
    public string curActionText;

    [Header("Needs")]
    public bool checkingStatistics;
    public float hungerLevel;
    public float bladderLevel;
    public float happinessLevel = 1f;
    public float hungerRate = 0.025f;
    public float bladderRate = 0.02f;
    public float boredomRate = 0.005f;
    public float needThreshold = 1f;
    public float checkEvery = 1f;
    public int cashForFood = 12;

    [Header("Places")]
    public int numberFoodLocations;
    public int numberPortoLocations;
    public int numberATMLocations;

    [Header("Emotions")]
    public GameObject[] emotionIcons;
    public float emotionDrop = 0.1f;
    public float whoopHappiness = 0.9f;
    public GameObject moneyWhoop;
    public NPCIssue npcIssue;

    NPCMotor motor;
    NPCWaypoint waypoint;
    float sinceCheck;
    bool leaving;

    void Awake()
    {
        motor = GetComponent<NPCMotor>();
        waypoint = GetComponent<NPCWaypoint>();
    }

    void Start()
    {
        personName = personNames.Length > 0 ? personNames[Random.Range(0, personNames.Length)] : name;
        isJuggalette = Random.value < 0.5f;
        isVIP = Random.value < 0.1f;
        age = Random.Range(18, 61);
        npcWealth = Random.Range(1, 11);
        cashAmount = Random.Range(10, 60);
        curActionText = "Arriving";

        FestivalManager.AddMoneyTicket();
        checkingStatistics = true;
    }

    /// <summary>
    /// Needs rise every frame while checkingStatistics; they are acted on once every checkEvery
    /// seconds. An attendee with no happiness left leaves, from a queue once it reaches the exit.
    /// </summary>
    void Update()
    {
        if (leaving)
        {
            return;
        }
        if (checkingStatistics)
        {
            hungerLevel += Time.deltaTime * hungerRate;
            bladderLevel += Time.deltaTime * bladderRate;
            happinessLevel = Mathf.Clamp01(happinessLevel - Time.deltaTime * boredomRate);
        }

        sinceCheck += Time.deltaTime;
        if (sinceCheck < checkEvery)
        {
            return;
        }
        sinceCheck = 0f;

        if (happinessLevel <= 0f)
        {
            if (waypoint.npcIsInLine)
            {
                waypoint.npcTriggeredToLeave = true;
            }
            else
            {
                LeaveFestival();
            }
        }
        else if (checkingStatistics && hungerLevel >= needThreshold)
        {
            checkingStatistics = false;
            if (cashAmount < cashForFood)
            {
                curActionText = "Going to the ATM";
                motor.GoToATM();
            }
            else
            {
                curActionText = "Getting food";
                motor.GoToFood();
            }
        }
        else if (checkingStatistics && bladderLevel >= needThreshold)
        {
            checkingStatistics = false;
            curActionText = "Going to the toilet";
            motor.GoToPorto();
        }
    }

    public void ResetHunger()
    {
        hungerLevel = 0f;
        curActionText = "Ate";
    }

    public void ResetBladder()
    {
        bladderLevel = 0f;
        curActionText = "Used the toilet";
    }

    public void ResetATM()
    {
        curActionText = "Got cash";
    }

    /// <summary>
    /// Shows the emotion for two seconds; every emotion shown costs some happiness.
    /// </summary>
    public void ShowEmotion(emotionType emotion)
    {
        for (int i = 0; i < emotionIcons.Length; i++)
        {
            emotionIcons[i].SetActive(i == (int)emotion);
        }
        happinessLevel = Mathf.Clamp01(happinessLevel - emotionDrop);
        Invoke("HideEmotions", 2f);
    }

    void HideEmotions()
    {
        foreach (GameObject icon in emotionIcons)
        {
            icon.SetActive(false);
        }
    }

    /// <summary>
    /// A show lifts the mood; a very happy attendee lets its money whoop appear.
    /// </summary>
    public void IncreaseHappinessRandom()
    {
        happinessLevel = Mathf.Clamp01(happinessLevel + Random.Range(0.05f, 0.25f));
        if (happinessLevel >= whoopHappiness && !moneyWhoop.activeSelf)
        {
            moneyWhoop.SetActive(true);
            ReportsManager.UpdateWhoops();
        }
    }

    /// <summary>
    /// Walks to the leave area, once, and is counted as a leaver.
    /// </summary>
    public void LeaveFestival()
    {
        if (leaving)
        {
            return;
        }
        leaving = true;
        checkingStatistics = false;
        curActionText = "Leaving";
        motor.LeaveFest(GameObject.FindGameObjectWithTag("LeaveArea").transform);
        ReportsManager.UpdateAmountWhoLeft();
    }

    public void SetPersonScriptToGo(PersonInfo info)
    {
        info.SetValues(bladderLevel, hungerLevel, personName, isVIP, this, age, npcWealth, cashAmount, curActionText,
            isJuggalette ? "Juggalette" : "Juggalo");
    }

    /// <summary>
    /// Shows the attendee's exclamation and points the Send Help button at it.
    /// </summary>
    public void ShowProblem(string title, Button sendHelp)
    {
        curActionText = title;
        npcIssue.exclamationAlert.SetActive(true);
        sendHelp.onClick.RemoveAllListeners();
        sendHelp.onClick.AddListener(npcIssue.SendHelpToNPC);
    }
}
