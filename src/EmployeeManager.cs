/*
 * Tracks how many stage crew, janitors and security staff the player employs, keeping the counts
 * in static fields and saving them to PlayerPrefs. Start registers the component as Instance and
 * reloads the counts, spawning maintenance and police NPCs through the population generators and
 * rebuilding NPCManager's lists by tag. UI calls to increase or decrease a count spawn or remove
 * one NPC and then go through UpdateEmployeePricing, which clamps, saves and displays the counts.
 * The static LoadLog needs Instance to be set by Start first; it fills the end-of-day log at $100
 * per head and sets time scale to zero until CloseEmpScreen resumes it.
 */
using BE;
using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeManager : MonoBehaviour
{
    /// <summary>
    /// Static, so other code can read the counts without a reference. The log labels this count
    /// "Stage Crew", and it drives the maintenance NPCs.
    /// </summary>
    public static int employeeBevGirlAmt = 0;

    public static int employeeJanitorAmt = 0;
    public static int employeeSecurityAmt = 0;
    /// <summary>
    /// Copies of the static counts, refreshed in UpdateEmployeePricing; statics are not serialized,
    /// so these public fields are what the Inspector shows.
    /// </summary>
    public int debugEmpBevGirl;
    public int debugEmpJanitor;
    public int debugEmpSecurity;
    public static EmployeeManager Instance;
    public FoodManager foodMan;
    public GameObject mLog;
    public Text mBevGirlText;
    public Text mJanitorText;
    public Text mSecurityText;
    public Text totalCostText;
    public Text moneyMadeText;
    public DayNightCycle mDayNight;
    public PlayerManager mPlayerManager;
    public PopulationGenerator mPoliceGen;
    public PopulationGenerator mMaintGen;
    public Text empValueText_BevGirl;
    public Text empValueText_Janitor;
    public Text empValueText_Security;
    public Text empValueCostDayText_BevGirl;
    public Text empValueCostDayText_Janitor;
    public Text empValueCostDayText_Security;

    /// <summary>
    /// Tutorial flags: one per staff type added at least once, plus updatedTutorial so the tutorial
    /// advances only once.
    /// </summary>
    private bool addedJanitor, addedSecurity, addedMaint, updatedTutorial;

    void Start()
    {
        Instance = this;

        LoadEmployees();
    }

    void LoadEmployees()
    {
        employeeBevGirlAmt = PlayerPrefs.GetInt("EmployeeBevGirl", 0);
        employeeJanitorAmt = PlayerPrefs.GetInt("EmployeeJanitor", 0);
        employeeSecurityAmt = PlayerPrefs.GetInt("EmployeeSecurity", 0);

        // The generator spawns the NPCs, then the list is cleared and refilled from every object
        // in the scene with the tag, so NPCs spawned earlier are listed too.
        if (employeeBevGirlAmt > 0)
        {
            mMaintGen.totalToSpawn = employeeBevGirlAmt;
            mMaintGen.ManualGeneration();
            NPCManager.currentMaintNPC.Clear();

            GameObject[] maint = GameObject.FindGameObjectsWithTag("NPC_Maintainence");
            foreach (GameObject g in maint)
            {
                NPCManager.currentMaintNPC.Add(g);
            }
        }

        if (employeeSecurityAmt > 0)
        {
            mPoliceGen.totalToSpawn = employeeSecurityAmt;
            mPoliceGen.ManualGeneration();
            NPCManager.currentPoliceNPC.Clear();

            GameObject[] police = GameObject.FindGameObjectsWithTag("NPC_Police");
            foreach (GameObject g in police)
            {
                NPCManager.currentPoliceNPC.Add(g);
            }
        }

        // Writes the loaded counts back, clamped to zero or more, and refreshes the counter texts.
        UpdateEmployeePricing();
    }

    public void SetEmployee(bool isString, string playerPref, string empName)
    {
        if (isString)
            PlayerPrefs.SetString(playerPref, empName);
        else
        {
            // The stored value is read, raised by one and saved. For example, 2 becomes 3. The
            // "EmployeeOfficer" key is not one of the three count keys.
            int val = PlayerPrefs.GetInt(playerPref, 0);
            val++;
            PlayerPrefs.SetInt(playerPref, val);

            if (playerPref == "EmployeeOfficer")
            {
                mPoliceGen.totalToSpawn = 2;
                mPoliceGen.ManualGeneration();
            }
        }

        // Rereads the three count keys, so the static counts match what is saved.
        LoadEmployees();
    }

    public void CloseEmpScreen()
    {
        MobileRTSCam.cameraCanMove = true;
        // Sets the time scale back to 1.2, undoing the zero that LoadLog sets.
        Time.timeScale = 1.2f;
    }

    public static void LoadLog()
    {
        Debug.Log("Loading Log");

        // Instance is null until an EmployeeManager's Start has run.
        Instance.DoMyLog();

        Time.timeScale = 0;
    }

    void DoMyLog()
    {
        // Each type costs $100 per head. With 2 stage crew, 1 janitor and 0 security, the fees are
        // 200, 100 and 0, and the total shown is $300.
        int bevGirlFee = employeeBevGirlAmt * 100;
        int janitorFee = employeeJanitorAmt * 100;
        int securityFee = employeeSecurityAmt * 100;

        mJanitorText.text = "Janitors:      $" + janitorFee.ToString();
        mBevGirlText.text = "Stage Crew:      $" + bevGirlFee.ToString();
        mSecurityText.text = "Security:      $" + securityFee.ToString();
        totalCostText.text = "Total Costs: $" + (bevGirlFee + janitorFee + securityFee).ToString();
        mPlayerManager.UpdateMoney(bevGirlFee + janitorFee + securityFee, false);

        // Cash left after the day's costs: the wages were taken out just above and the marketing
        // at day end, before the log opened. With 2 of each staff type, cash 5000 drops to 4400
        // and this shows 4400.
        moneyMadeText.text = "Money Total: $" + PlayerManager.mCurrentCash.ToString();

        portoText.text = "Portos Used: " + ReportsManager.portosUsed.ToString();
        atmText.text = "ATMs Used: " + ReportsManager.atmsUsed.ToString();

        foodMan.ShowEndOfDayProfits();

        mLog.SetActive(true);

    }

    public void OpenEmployeesMenu()
    {
        UpdateEmployeePricing();
    }

    public void IncreaseEmployee(string type)
    {
        if (type == "beveragegirl")
        {
            employeeBevGirlAmt++;
            NPCManager.SpawnMaintainence(1);
            addedMaint = true;

            // This runs only once all three types have been added during the tutorial. For
            // example, adding a janitor, then security, then stage crew advances the tutorial on
            // the third call, and never again after that.
            if (FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
            {
                var script = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                script.SelectNextStage();
                updatedTutorial = true;
            }
            
        }
        else if (type == "janitor")
        {
            // Janitors get no NPC spawn here, unlike the other two types.
            employeeJanitorAmt++;
            addedJanitor = true;

            if (FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
            {
                var script = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                script.SelectNextStage();
                updatedTutorial = true;
            }
        }
        else if (type == "security")
        {
            employeeSecurityAmt++;
            NPCManager.SpawnPolice(1);
            addedSecurity = true;

            if (FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
            {
                var script = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                script.SelectNextStage();
                updatedTutorial = true;
            }
        }

        UpdateEmployeePricing();

    }

    public void DecreaseEmployee(string type)
    {
        if (type == "beveragegirl")
        {
            // The count may drop to -1 here. The UpdateEmployeePricing call below clamps it back
            // to 0 and saves 0.
            employeeBevGirlAmt--;
            NPCManager.SpawnMaintainence(-1);
        }

        else if (type == "janitor")
            employeeJanitorAmt--;
        else if (type == "security")
        {
            employeeSecurityAmt--;
            NPCManager.SpawnPolice(-1);
        }

        UpdateEmployeePricing();
    }

    /// <summary>
    /// Clamps and saves the counts, then shows them with the $100-per-head daily cost. So every
    /// change to a count is written to PlayerPrefs, and no count shows below zero.
    /// </summary>
    public void UpdateEmployeePricing()
    {
        FinishEmployeeAdditions();

        empValueText_BevGirl.text = employeeBevGirlAmt.ToString();
        empValueText_Janitor.text = employeeJanitorAmt.ToString();
        empValueText_Security.text = employeeSecurityAmt.ToString();

        // Multiplication binds tighter than string concatenation, so 3 stage crew shows "Day:
        // $300", not "Day: $3100".
        empValueCostDayText_BevGirl.text = "Day: $" + employeeBevGirlAmt * 100;
        empValueCostDayText_Janitor.text = "Day: $" + employeeJanitorAmt * 100;
        empValueCostDayText_Security.text = "Day: $" + employeeSecurityAmt * 100;

        debugEmpBevGirl = employeeBevGirlAmt;
        debugEmpJanitor = employeeJanitorAmt;
        debugEmpSecurity = employeeSecurityAmt;
    }

    public void FinishEmployeeAdditions()
    {
        if (employeeBevGirlAmt < 0)
            employeeBevGirlAmt = 0;
        if (employeeJanitorAmt < 0)
            employeeJanitorAmt = 0;
        if (employeeSecurityAmt < 0)
            employeeSecurityAmt = 0;

        // These keys are the ones LoadEmployees reads, so the saved counts come back on the next
        // load.
        PlayerPrefs.SetInt("EmployeeBevGirl", employeeBevGirlAmt);
        PlayerPrefs.SetInt("EmployeeJanitor", employeeJanitorAmt);
        PlayerPrefs.SetInt("EmployeeSecurity", employeeSecurityAmt);
    }

    #region Portolex and ATM Calculations And Main Panel
    /// <summary>
    /// Filled by DoMyLog from ReportsManager's usage counters when the end-of-day log opens.
    /// </summary>
    public Text portoText, atmText;

    #endregion

}
