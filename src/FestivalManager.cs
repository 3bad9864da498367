/*
 * Runs the build phase and the daily cycle of a festival-management game. The player buys a stage
 * or prop, places it through TilesManager and PlacingObject, and then confirms it. Mouse clicks in
 * Update are raycast to open info popups and, before the festival starts, to enter edit mode on
 * placed objects. Ticket prices set a global multiplier. BeginFestival combines that multiplier
 * with band, comedian, location and marketing values to get a maximum attendance and a rating, and
 * a self-chaining coroutine then spawns attendees in batches. AddDayToFestival settles the day,
 * resets the per-day state and saves. Many static flags and static methods are shared with other
 * classes, and every static method reaches the instance through mThisManager, which is assigned
 * only in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PopulationEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BE;

public class FestivalManager : MonoBehaviour
{
    /// <summary>
    /// mPlayerManager receives purchase costs from SetStage and SetVendor, and ticket income from
    /// AddMoneyTicket, through UpdateMoney. It also holds propsLocked, which SetVendor indexes by
    /// prop type.
    /// </summary>
    [Header("Managers")]
    public PlayerManager mPlayerManager;
    public TimelineCoordinator timeCoord;
    /// <summary>
    /// This is assigned in Start. Every static method here dereferences it, so calling one before
    /// Start has run throws a NullReferenceException. If several instances exist, the last one to
    /// run Start wins.
    /// </summary>
    public static FestivalManager mThisManager;
    /// <summary>
    /// Set true only in DoneSettingStage. StartFestival requires both this and the static hasBand.
    /// </summary>
    public bool hasStage;
    /// <summary>
    /// While true, Update ignores clicks entirely. The Close* methods, CloseNPCThing and
    /// SetStageUnSelected clear it.
    /// </summary>
    public bool objectSelected;

    /// <summary>
    /// When set, clicking a placed object shows its popup without entering edit mode. Finishing a
    /// vendor also advances the scene object named "Tutorial".
    /// </summary>
    public static bool isInGameTutorial;
    /// <summary>
    /// Set by BeginFestival and cleared by AddDayToFestival. While true, OpenConstructWindow
    /// refuses to open and clicks never enter edit mode.
    /// </summary>
    public static bool StartedFestival;
    public static bool hasBand;
    /// <summary>
    /// Holds the object currently being placed or edited. Update raycasts only while it is null.
    /// RotateStage and the DoneSetting methods act on it, and StopEditing, SetStageUnSelected and
    /// the DoneSetting methods clear it.
    /// </summary>
    public Transform mObjToRotate;
    public GameObject mStage;

    /// <summary>
    /// Set true in BeginFestival and cleared in StartFestival and AddDayToFestival. Like
    /// StartedFestival, it blocks edit mode on click.
    /// </summary>
    public static bool waitedFestivalDay;
    public Button festStartButton;    
    /// <summary>
    /// SetStage sets this true at its start, and SetStageButtonsOn resets it before SetStage
    /// returns. Update's vendor raycast branch skips everything while it is true.
    /// </summary>
    private bool isMovingAStage;
    private bool isRotatingAStage;

    /// <summary>
    /// This class only reads these three flags. DoneSettingStage needs canPlaceObject.
    /// DoneSettingVendor needs canPlaceParkingObject as well for any parking lot, and
    /// entranceByStreet only for the first one.
    /// </summary>
    public static bool canPlaceObject = true; //used for checking if when putting down vendors they are going on top of something else
    public static bool canPlaceParkingObject = true; //used for the parking lot to check if it has a place it can park(aka road is next to it)
    public static bool entranceByStreet = true; //used for checking if its a space for a parking lot

    /// <summary>
    /// mCamera turns the mouse position into rays in Update. cameraTransform is moved straight to
    /// fixed world positions when a parking lot or camp area is spawned.
    /// </summary>
    [Header("Camera")]
    public Camera mCamera;   
    public Transform cameraTransform;

    [Header("UI")]
    public GameObject mDoneSettingStageButton;
    public GameObject mMoveStageButtons;
    public GameObject mDoneSettingVendButton;
    public Button sellBtn;
    /// <summary>
    /// These are the selected and regular sprites swapped onto bottomBtns by OpenBottomMenu and
    /// CloseBottomMenu.
    /// </summary>
    public Sprite selSprite, regSprite;
    /// <summary>
    /// bottomBtns and btmTabTexts are indexed by the same menu number, so both arrays must have an
    /// entry at every index passed to OpenBottomMenu.
    /// </summary>
    public Image[] bottomBtns;

    /// <summary>
    /// UpdateTicketCost rewrites these labels as "$" plus the price each time a price button is
    /// pressed.
    /// </summary>
    public Text mTicketInput, mTicketAllStar, mTicketBigBallas,mTicketRVTrailer,mTicketCar;

    [Header("Vendors")]
    public GameObject ConstructWindow;
    private Vector3 mVendPos;
    /// <summary>
    /// Only prop type 18 spawns here; every other prop spawns at vendSpawn, except type 21, which
    /// uses campSpawn.
    /// </summary>
    public Transform parkingLotSpawnPoint;
    public bool isSmall;

    /// <summary>
    /// popGenerator is given a count in totalToSpawn, and ManualGeneration is then called to create
    /// the people.
    /// </summary>
    [Header("Attendees")]
    public PopulationGenerator popGenerator;
    /// <summary>
    /// timesSpawned counts batches and totalSpawned counts the people spawned today.
    /// AddDayToFestival zeroes both, after adding totalSpawned to SaveManager.cumulAttendees.
    /// </summary>
    private int timesSpawned;
    public int totalSpawned;
    /// <summary>
    /// BeginFestival sets this to the rounded attendance figure for the day.
    /// </summary>
    public static int totalCrowd;
    public Text mRatingText, mMoneyAdded;

    /// <summary>
    /// mAudSource plays once for each batch that RandomSpawnTime spawns.
    /// </summary>
    [Header("Audio")]
    public AudioSource mAudSource;

    public int mActualCrowd;

    public InputField mTicketInputText;

    /// <summary>
    /// This is a static that starts at 1 and is raised by one in each AddDayToFestival call. It is
    /// shown in the day labels.
    /// </summary>
    public static int currentFestivalDay = 1;

    /// <summary>
    /// mStageInfo is the popup object. mStageInfoCurrent holds the StageInformation of the stage
    /// last placed by SetStage or last clicked in Update.
    /// </summary>
    public Toggle mToggleStage;
    public GameObject mStageInfo;
    public StageInformation mStageInfoCurrent;

    [Header("Touching a Stage")]
    TouchPhase touchPhase = TouchPhase.Ended;

    [Header("Other Stages")]
    public GameObject stage_Large;  //Median
    public GameObject stage_Large_alt; //Main Stage
    public GameObject stage_Funhouse;   //Median
    public GameObject stage_Funhouse_Alt; //Big Top
    public GameObject stage_BigTop;
    /// <summary>
    /// This is the instance created by SetStage. It stays null until the first SetStage call, so
    /// OpenStageInfo or DoneSettingStage before then would dereference null.
    /// </summary>
    GameObject mStageActive;
    /// <summary>
    /// SetStage spawns stage_Large at smallStagePos and every other stage prefab at largeStagePos.
    /// </summary>
    public Transform smallStagePos;
    public Transform largeStagePos;
    bool isMovingVendor;
    public string[] stageTypeValues;
    public int stageSelected;

    [Header("Destinations")]
    public List<Transform> destinations = new List<Transform>();
    public List<Transform> randomDestinations = new List<Transform>();
    public List<Transform> stageDestinations = new List<Transform>();

    #region "Props"
    /// <summary>
    /// SetVendSpawn instantiates these prefabs, choosing each by a fixed integer prop type that
    /// also indexes currentPropCosts and propsLocked.
    /// </summary>
    [Header("Props")]
    public GameObject Prop_Porta;
    public GameObject Prop_Tree;
    public GameObject Prop_VIPTent;
    public GameObject Prop_LostFound;
    public GameObject Prop_Billboard;
    public GameObject Prop_Plus;
    public GameObject Prop_Deluxe;
    public GameObject Prop_RotBillboard;
    public GameObject Prop_Ferris;
    public GameObject Prop_Trash;
    public GameObject Prop_Dumpster;
    public GameObject Prop_FoodTruck;
    public GameObject Prop_ATM;
    public GameObject Prop_Trailer1;
    public GameObject Prop_CTents1; //Campground 
    public GameObject parkingLot_Small;
    public GameObject campArea0;
    public GameObject Prop_AutographTent;
    public GameObject Prop_InfoTent;
    public GameObject Prop_Coaster;
    public GameObject Prop_FirstAidTent;
    public GameObject Prop_PavilionTent;
    public GameObject Prop_TarotTent;

    /// <summary>
    /// For each concession it spawns, and for the food truck, SetVendSpawn reports the vendorNumber
    /// to FoodManager.
    /// </summary>
    [Header("Concessions Props")]
    public GameObject Prop_HarrysHotDog;
    public GameObject Prop_CheesisBurger;
    public GameObject Prop_SuperSubs;
    public GameObject Prop_CrazyCookies;
    public GameObject Prop_DrinkStand;
    public GameObject Prop_Liquor;
    public GameObject Prop_GrillsAndCheeses;
    public GameObject Prop_GeekyGreek;
    public GameObject Prop_LegsAndThighs;
    public GameObject Prop_OrangeCarrot;
    public GameObject Prop_YogyYogurt;
    public GameObject Prop_DinkyDonuts;

    #endregion

    /// <summary>
    /// vendSpawn is the default spawn point for props. campSpawn is used only for prop type 21.
    /// </summary>
    public Transform vendSpawn;
    public Transform campSpawn;

    bool settingMisc;
    /// <summary>
    /// SetVendor sets this for prop type 18. It disables the rotate button, moves the camera,
    /// selects the parking-lot branch in DoneSettingVendor, and is cleared there after
    /// parkingMan.AddToParkingLot.
    /// </summary>
    [SerializeField] bool settingParkingLot;

    //set in inspector
    [Header("Stage Info Buttons")]
    public Image[] stageStartTimeBtns;
    public Image[] stagePlayTimeBtns;
    public Button[] buttonsToCancel;

    /// <summary>
    /// This mirrors currentFestivalDay and is updated in both BeginFestival and AddDayToFestival.
    /// </summary>
    [SerializeField] int debugFestivalDay;
    /// <summary>
    /// Start sets these labels to "Build your festival!", StartFestival to "Wait for it...", and
    /// BeginFestival and AddDayToFestival to "Festival Day: N".
    /// </summary>
    public Text curFestDayText;
    public Text curFestDayStarted_Text;

    /// <summary>
    /// CheckDestinations always copies defaultDestinations and adds each area array only when its
    /// matching flag is true.
    /// </summary>
    public Transform[] defaultDestinations;
    public Transform[] area1Destinations;
    public Transform[] area2Destinations;
    public Transform[] area3Destinations;

    [Header("NPC Things")]
    public PersonInfo personInfoScript;
    /// <summary>
    /// EnableDisableBottom sets the interactable state of every button in uiTurnOff together.
    /// </summary>
    public Button[] uiTurnOff;

    /// <summary>
    /// Raised by one when a trash can (prop type 12) is bought in SetVendor, before it is placed.
    /// Nothing in this class lowers it.
    /// </summary>
    public static int currentTrashCanCount;
    [Header("Prop Money Values")]
    public int curProp;
    /// <summary>
    /// Indexed by the prop type passed to SetVendor, with the same numbering as SetVendSpawn (0 to
    /// 32). A type beyond the array's length throws.
    /// </summary>
    public int[] currentPropCosts;

    /// <summary>
    /// TilesManager drives the actual moving of objects. Placement code sets objectToMove and
    /// objToMoveScript and then calls SetPropOffSet. Editing code sets objToEdit. FinishEditing
    /// ends a placement.
    /// </summary>
    public TilesManager tileManager;
    public MobileRTSCam cameraScript;
    public ParkingManager parkingMan;
    public EmotionManager emoManager;
    public TilePropInfo tilePropInfoScript;
    public TilePortoInfo tilePortoInfoScript;
    public GameObject tilePortoObject;
    public TileATMInfo tileATMInfoScript;
    public GameObject tileATMObject;
    public GameObject lockedNotifier;

    [Header("Layermasks")]
    public LayerMask vendMask;
    /// <summary>
    /// The parking, dumpster, portable-toilet and ATM popups are moved next to the clicked object
    /// before being shown. The vendor popup stays where it is.
    /// </summary>
    public GameObject vendPopup;
    public GameObject parkingPopup;
    public TilePropInfo_ParkingLot parkingLotInfoScript;
    public GameObject dumpsterPopup;
    public TilePropInfo_Dumpster dumpsterInfoScript;

    public Button RotateBtn;
    /// <summary>
    /// StartFestival shows this popup when there is no placed stage or no band yet.
    /// </summary>
    public GameObject noStagePopup;

    [Header("Stage Files")]
    public StageInformation stageInfo_BigTop;
    public StageInformation stageInfo_Carousel;
    public StageInformation stageInfo_Pendulum;
    public StageInformation stageInfo_Funhouse;
    public StageInformation stageInfo_Comedy;

    [Header("Vendors")]
    public GameObject cannotConstructWindow;
    public float[] festivalLocationMultipliers;
    /// <summary>
    /// Starts at 1 and multiplies into the attendance equation in BeginFestival.
    /// festivalLocationMultipliers is not read in this class.
    /// </summary>
    public static float Global_FestivalLocationMultiplier = 1f;
    /// <summary>
    /// While true, Update ignores clicks. SetWindowOpenClose sets it, and CloseWindow, SetStage,
    /// SetVendSpawn and CloseVendPopup clear it.
    /// </summary>
    public bool windowOpen;
    public AwardManager awardMan;

    /// <summary>
    /// Cleared in Start and set in StartFestival. AddDayToFestival leaves it unchanged.
    /// </summary>
    public static bool startedWaitPeriodForFestival;
    /// <summary>
    /// Update instantiates this at a clicked MoneyWhoop object.
    /// </summary>
    public GameObject animatedCoinObject;
    //for spawning off entrance point
    public Transform[] gateEntrancePoints;

    [Header("Time and stuff")]
    public GameObject time_Construct;
    public GameObject day_Construct;
    public GameObject time_Started;
    public GameObject day_Started;

    public Button finishBtn;
    public Button finishBtnVendor;

    /// <summary>
    /// These are copied into cameraScript.targetOffsetFollow when a stage or prop starts being
    /// placed.
    /// </summary>
    public Vector3 stageOffSetFollow;
    public Vector3 vendorOffsetFollow;

    /// <summary>
    /// This static only grows in this class, once for each spawned batch.
    /// CheckAmountOfFestivalGoers awards milestones from it.
    /// </summary>
    public static int totalAttendeePopulation;

    #region "Tickets"
    [Header("Tickets")]
    public float mTicketRegularPrice = 150;
    public float mTicketAllStarPrice = 100;
    public float mTicketBigBallasPrice = 400;
    public float mTicketRVTrailerPrice = 125;
    public float mTicketCarPrice = 80;
    #endregion

    [Header("Max Attendees")]
    [SerializeField] int maxAttendees;

    public AudioClip[] musicSounds;

    /// <summary>
    /// AddDayToFestival zeroes FoodManager's four per-day arrays. advTab is disabled by
    /// StartFestival and re-enabled at day end.
    /// </summary>
    public FoodManager foodMan;
    public Button advTab;


    [Header("Bottom Menu")]
    public Text[] btmTabTexts;
    public Color tabOnCol, tabOffCol;

    /// <summary>
    /// Returns every tab to its off colour and regular sprite, then highlights only menuNum. An
    /// index outside either array throws.
    /// </summary>
    public void OpenBottomMenu(int menuNum)
    {
        foreach (Text t in btmTabTexts)
        {
            t.color = tabOffCol;
        }
        foreach (Image i in bottomBtns)
        {
            i.sprite = regSprite;
        }
        bottomBtns[menuNum].sprite = selSprite;
        btmTabTexts[menuNum].color = tabOnCol;
    }

    /// <summary>
    /// Performs the same reset as OpenBottomMenu without highlighting any tab. SetStage and
    /// SetVendSpawn call it when placement starts.
    /// </summary>
    public void CloseBottomMenu()
    {
        foreach (Text t in btmTabTexts)
        {
            t.color = tabOffCol;
        }
        foreach (Image i in bottomBtns)
        {
            i.sprite = regSprite;
        }
    }

    public GameObject tutObj;

    /// <summary>
    /// Hands this manager to SaveManager during Awake, which runs before every Start.
    /// FindObjectOfType returns null if no SaveManager exists, and the call would then throw.
    /// </summary>
    private void Awake()
    {
        FindObjectOfType<SaveManager>().DoSaveManagerAwake(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Assigned before anything else, so that the static methods called during play can reach
        // this instance.
        mThisManager = this;

        // Computes the multiplier from the prices as they stand at Start. UpdateTicketCost
        // recomputes it again a few lines below.
        UpdateTicketMultiplier();

        // A time scale of 1.2 speeds up every scaled timer, including the WaitForSeconds in this
        // class's coroutines. For example, WaitForSeconds(40) ends after about 33.3 real seconds.
        Time.timeScale = 1.2f;
        curFestDayText.text = "Build your festival!";
        // These statics persist across scene loads, so they are reset here to put a newly loaded
        // scene back into build mode.
        startedWaitPeriodForFestival = false;
        StartedFestival = false;
        waitedFestivalDay = false;

        UpdateTicketCost();
    }

    /// <summary>
    /// Appends with no duplicate check. The next CheckDestinations call discards anything added
    /// this way.
    /// </summary>
    public static void AddRandomDestination(Transform dest)
    {
        mThisManager.randomDestinations.Add(dest);
    }

    /// <summary>
    /// Rebuilds randomDestinations from scratch. For example, with 3 defaults, 2 area-1 points and
    /// 4 area-3 points, has1 and has3 give 9 entries in that order.
    /// </summary>
    public static void CheckDestinations(bool has1, bool has2, bool has3)
    {
        mThisManager.randomDestinations.Clear();

        for (int i = 0; i < mThisManager.defaultDestinations.Length; i++)
        {
            mThisManager.randomDestinations.Add(mThisManager.defaultDestinations[i]);
        }
        if (has1)
        {
            for (int i = 0; i < mThisManager.area1Destinations.Length; i++)
            {
                mThisManager.randomDestinations.Add(mThisManager.area1Destinations[i]);
            }
        }
        if (has2)
        {
            for (int i = 0; i < mThisManager.area2Destinations.Length; i++)
            {
                mThisManager.randomDestinations.Add(mThisManager.area2Destinations[i]);
            }
        }
        if (has3)
        {
            for (int i = 0; i < mThisManager.area3Destinations.Length; i++)
            {
                mThisManager.randomDestinations.Add(mThisManager.area3Destinations[i]);
            }
        }
    }

    /// <summary>
    /// During a festival this only shows the refusal window. Otherwise it opens construction and
    /// locks the camera and the bottom buttons until a placement finishes.
    /// </summary>
    public void OpenConstructWindow()
    {
        if(StartedFestival)
        {
            cannotConstructWindow.SetActive(true);
        }
        else
        {
            ConstructWindow.SetActive(true);
            EnableDisableBottom(false);
        }
    }

    /// <summary>
    /// A value of true lets the camera move and enables every uiTurnOff button; false locks them
    /// all.
    /// </summary>
    public void EnableDisableBottom(bool disableBool)
    {
        MobileRTSCam.cameraCanMove = disableBool;
        for (int i = 0; i < uiTurnOff.Length; i++)
        {
            uiTurnOff[i].interactable = disableBool;
        }
    }

    public void CloseWindow()
    {
        windowOpen = false;
    }

    /// <summary>
    /// Instantiates a fresh copy of the chosen stage prefab, registers it with the tile manager as
    /// the object to move, records its StageInformation, passes mMoney to UpdateMoney, and points
    /// the camera at it. The confirm button then calls DoneSettingStage.
    /// </summary>
    public void SetStage(GameObject mCurrentStage, int mMoney, string curStageName)
    {
        isMovingAStage = true;        
        mStageActive = mCurrentStage;
        MobileRTSCam.cameraCanMove = true;

        festStartButton.interactable = false;

        windowOpen = false;

        cameraScript.targetOffsetFollow = stageOffSetFollow;
        // These are reference comparisons against the prefab fields, so the caller must pass one
        // of those exact prefabs. Anything else, including stage_Large_alt itself, falls to the
        // final branch.
        if (mCurrentStage == stage_Large)
        {
            mStageActive = Instantiate(stage_Large, smallStagePos.position, smallStagePos.rotation);

            // objectToMove must be set before SetPropOffSet, and the PlacingObject needs tileMan
            // before it is moved.
            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();

            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if (mCurrentStage == stage_Funhouse)
        {
            mStageActive = Instantiate(stage_Funhouse, largeStagePos.position, largeStagePos.rotation);

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();

            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if (mCurrentStage == stage_BigTop)
        {
            mStageActive = Instantiate(stage_BigTop, largeStagePos.position, largeStagePos.rotation);

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();

            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if (mCurrentStage == stage_Funhouse_Alt)
        {
            mStageActive = Instantiate(stage_Funhouse_Alt, largeStagePos.position, largeStagePos.rotation);

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();

            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else
        {
            mStageActive = Instantiate(stage_Large_alt, largeStagePos.position, largeStagePos.rotation);

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();

            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }

        // A name matching none of the five leaves every stage slot unchanged, but
        // mStageInfoCurrent is still set on the next line.
        if (curStageName == "BigTop")
        {
            stageInfo_BigTop = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Carousel")
        {
            stageInfo_Carousel = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Pendulum")
        {
            stageInfo_Pendulum = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Funhouse")
        {
            stageInfo_Funhouse = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Comedy")
        {
            stageInfo_Comedy = mStageActive.GetComponent<StageInformation>();
        }

        mStageInfoCurrent = mStageActive.GetComponent<StageInformation>();

        // The camera stays locked until DoneSettingStage calls EnableDisableBottom(true).
        MobileRTSCam.cameraCanMove = false;

        // Edit and sell stay off during placement, and rotating is allowed.
        tileManager.editMoveBtn.interactable = false;
        sellBtn.interactable = false;
        RotateBtn.interactable = true;

        CloseBottomMenu();

        StageEditWindow();

        // The price is applied only after the stage exists, so a failed Instantiate above would
        // leave the player uncharged.
        mPlayerManager.UpdateMoney(mMoney, false);


        mObjToRotate = mStageActive.transform;
        // isMoving marks the object as being dragged. The camera then follows it through curObj.
        mObjToRotate.GetComponent<PlacingObject>().isMoving = true;
        cameraScript.curObj = mObjToRotate;        
        cameraScript.SetTargetPosition();

        // This also resets isMovingAStage, so the flag is true only while SetStage itself runs.
        SetStageButtonsOn();
    }

    public void StageEditWindow()
    {
        mMoveStageButtons.SetActive(true);
    }
    /// <summary>
    /// Shows the stage confirm button and hides the vendor confirm button, so only DoneSettingStage
    /// can finish this placement.
    /// </summary>
    void SetStageButtonsOn()
    {
        isMovingAStage = false;
        isRotatingAStage = true;

        mDoneSettingStageButton.SetActive(true);
        mDoneSettingVendButton.SetActive(false);
    }

    /// <summary>
    /// Affordability uses &gt;=, so cash of 500 buys an item costing 500. The else branch covers
    /// both too little cash and a locked prop: it unlocks the UI and shows lockedNotifier, and
    /// nothing is spawned.
    /// </summary>
    public void SetVendor(int propType)
    {
        if (PlayerManager.mCurrentCash >= currentPropCosts[propType] && !mPlayerManager.propsLocked[propType])
        {
            // The cost is passed to UpdateMoney before the prop is spawned.
            mPlayerManager.UpdateMoney(currentPropCosts[propType], false);
            settingMisc = true;
            if (propType == 12) //trash
            {
                currentTrashCanCount += 1;
            }
            ConstructWindow.SetActive(false);
            isMovingVendor = true;
            isRotatingAStage = false;
            mDoneSettingStageButton.SetActive(false);
            mDoneSettingVendButton.SetActive(true);

            if (propType == 18) //parkinglot
            {
                settingParkingLot = true;
            }

            // SetVendSpawn sets RotateBtn.interactable to the same value again, so parking lots
            // can never be rotated.
            RotateBtn.gameObject.SetActive(true);

            if (settingParkingLot)
            {
                RotateBtn.interactable = false;
            }
            else
            {
                RotateBtn.interactable = true;
            }

            StageEditWindow();
            SetVendSpawn(propType);
            // SetVendSpawn locks the camera again, so it ends up locked until the placement is
            // confirmed.
            MobileRTSCam.cameraCanMove = true;
            
        }
        else
        {
            EnableDisableBottom(true);
            lockedNotifier.SetActive(true);
            MobileRTSCam.cameraCanMove = true;
        }
    }

    /// <summary>
    /// Reports the spawned prefab's vendorNumber to FoodManager. Only the food-vendor branches of
    /// SetVendSpawn call this.
    /// </summary>
    void AddToVendorBoughtList(PlacingObject vend)
    {
        FoodManager.AddedVendorBought(vend.vendorNumber);
    }

    /// <summary>
    /// Spawns the prefab matching TypeOfObject, moves the camera for special cases, and then
    /// registers the object for moving exactly as SetStage does. Types outside 0 to 32 create
    /// nothing, and the later steps then run on whatever mObjToRotate already holds.
    /// </summary>
    void SetVendSpawn(int TypeOfObject)
    {
        cameraScript.targetOffsetFollow = vendorOffsetFollow;
        if(TypeOfObject == 0)
        {
            GameObject mCreatedObject = Instantiate(Prop_Porta, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 1)
        {
            GameObject mCreatedObject = Instantiate(Prop_HarrysHotDog, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 2)
        {
            GameObject mCreatedObject = Instantiate(Prop_CheesisBurger, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if(TypeOfObject == 3)
        {
            GameObject mCreatedObject = Instantiate(Prop_SuperSubs, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if(TypeOfObject == 4)
        {
            GameObject mCreatedObject = Instantiate(Prop_Tree, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 5)
        {
            GameObject mCreatedObject = Instantiate(Prop_FirstAidTent, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 6)
        {
            GameObject mCreatedObject = Instantiate(Prop_Billboard, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 7)
        {
            GameObject mCreatedObject = Instantiate(Prop_RotBillboard, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 8)
        {
            GameObject mCreatedObject = Instantiate(Prop_Plus, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 9)
        {
            GameObject mCreatedObject = Instantiate(Prop_Deluxe, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 10)
        {
            GameObject mCreatedObject = Instantiate(Prop_Ferris, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 11)
        {
            GameObject mCreatedObject = Instantiate(Prop_AutographTent, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 12) //trash
        {
            GameObject mCreatedObject = Instantiate(Prop_Trash, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 13)
        {
            GameObject mCreatedObject = Instantiate(Prop_FoodTruck, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 14)
        {
            GameObject mCreatedObject = Instantiate(Prop_TarotTent, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if(TypeOfObject == 15)
        {
            GameObject mCreatedObject = Instantiate(Prop_LostFound, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if(TypeOfObject == 16)
        {
            GameObject mCreatedObject = Instantiate(Prop_Dumpster, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if(TypeOfObject == 17)
        {
            GameObject mCreatedObject = Instantiate(Prop_ATM, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 18)
        {
            // Parking lots use their own spawn point rather than vendSpawn.
            GameObject mCreatedObject = Instantiate(parkingLot_Small, parkingLotSpawnPoint.position, parkingLotSpawnPoint.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 19)
        {
            GameObject mCreatedObject = Instantiate(Prop_Trailer1, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 20)
        {
            GameObject mCreatedObject = Instantiate(Prop_CTents1, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 21)
        {
            GameObject mCreatedObject = Instantiate(campArea0, campSpawn.position, campSpawn.rotation);
            mCreatedObject.transform.position = campSpawn.position;
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 22)
        {
            GameObject mCreatedObject = Instantiate(Prop_PavilionTent, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 23)
        {
            GameObject mCreatedObject = Instantiate(Prop_InfoTent, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 24)
        {
            GameObject mCreatedObject = Instantiate(Prop_Coaster, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;
        }
        else if (TypeOfObject == 25)
        {
            GameObject mCreatedObject = Instantiate(Prop_CrazyCookies, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 26)
        {
            GameObject mCreatedObject = Instantiate(Prop_DrinkStand, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 27) //liquor
        {
            GameObject mCreatedObject = Instantiate(Prop_Liquor, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 28) //geeky greek
        {
            GameObject mCreatedObject = Instantiate(Prop_GeekyGreek, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 29) // legs thigh
        {
            GameObject mCreatedObject = Instantiate(Prop_LegsAndThighs, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 30) //orange carrot
        {
            GameObject mCreatedObject = Instantiate(Prop_OrangeCarrot, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 31) //yogyyogurt
        {
            GameObject mCreatedObject = Instantiate(Prop_YogyYogurt, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 32) //donuts
        {
            GameObject mCreatedObject = Instantiate(Prop_DinkyDonuts, vendSpawn.position, vendSpawn.rotation);
            mObjToRotate = mCreatedObject.transform;

            AddToVendorBoughtList(mCreatedObject.GetComponent<PlacingObject>());
        }

        // This repeats the UI lock from SetStage: the festival start, edit and sell buttons are
        // off, and rotation is on only when the prop is not a parking lot.
        windowOpen = false;

        festStartButton.interactable = false;
        tileManager.editMoveBtn.interactable = false;
        RotateBtn.interactable = !settingParkingLot;
        sellBtn.interactable = false;
        CloseBottomMenu();

        MobileRTSCam.cameraCanMove = false;
        // Parking lots and the camp area move the camera to fixed world positions. Every other
        // prop leaves the camera where it is.
        if (settingParkingLot)
        {
            cameraTransform.position = new Vector3(685, 80, -170);
        }
        else if (TypeOfObject == 21)
        {
            cameraTransform.position = new Vector3(825, 80, -169.7134f);
        }

        cameraScript.curObj = mObjToRotate;
        cameraScript.SetTargetPosition();

        // This is the same registration order as in SetStage: set objectToMove, compute the
        // offset, and then wire up PlacingObject before marking it as moving.
        tileManager.objectToMove = mObjToRotate.gameObject;
        tileManager.SetPropOffSet();

        PlacingObject objScript = mObjToRotate.GetComponent<PlacingObject>();
        tileManager.objToMoveScript = objScript;
        objScript.UpdateGroundCheck();
        objScript.tileMan = tileManager;
        objScript.isMoving = true;

        isMovingAStage = false;

        if (!settingParkingLot)
        {
            isRotatingAStage = true;
        }

        mDoneSettingStageButton.SetActive(false);
        mDoneSettingVendButton.SetActive(true);
    }

    /// <summary>
    /// Enters edit mode on a clicked object. It locks festival start, rotation and every
    /// finishPlacBtn, and shows the move buttons.
    /// </summary>
    public void SetVendorPlacementOn()
    {
        festStartButton.interactable = false;
        mDoneSettingStageButton.SetActive(false);
        mDoneSettingVendButton.SetActive(true);
        RotateBtn.interactable = false;
        foreach (Button btn in finishPlacBtn)
        {
            btn.interactable = false;
        }
        mMoveStageButtons.SetActive(true);
    }
    /// <summary>
    /// Re-enables the festival start button and hides the move buttons. The finishPlacBtn buttons
    /// are not re-enabled here.
    /// </summary>
    public void SetVendorPlacementOff()
    {
        festStartButton.interactable = true;
        mMoveStageButtons.SetActive(false);
    }

    /// <summary>
    /// Appends every destination to the motor's list, so calling this twice on the same NPC
    /// duplicates each entry.
    /// </summary>
    public void AddDestinationsToNPC(NPCMotor motor)
    {
        for(int i = 0; i < destinations.Count; i ++)
        {    
            motor.currentPlacesTransforms.Add(destinations[i]);
        }
    }

    /// <summary>
    /// These are called by placed objects to register themselves. Both need mThisManager, so they
    /// must run after Start.
    /// </summary>
    public static void AddObjectsToDestinations(Transform dest)
    {
        mThisManager.destinations.Add(dest);
    }
    
    public static void AddObjectsToStageDestinations(Transform dest)
    {
        mThisManager.stageDestinations.Add(dest);
    }

    public void CloseNPCThing()
    {
        objectSelected = false;
    }

    public void SetWindowOpenClose(bool type)
    {
        windowOpen = type;
    }

    // Update is called once per frame
    void Update()
    {
        if (!objectSelected && !windowOpen)
        {           
            if (mObjToRotate == null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                    {
                        // A stage opens its popup only when its collider is tagged "Stage" and its
                        // name contains "StageSetParent".
                        if (hit.collider.CompareTag("Stage"))
                        {
                            if (hit.collider.name.Contains("StageSetParent"))
                            {
                                StageInformation hitInfo = hit.collider.gameObject.GetComponent<StageInformation>();

                                mStageInfoCurrent = hitInfo;
                                mStageInfo.GetComponent<StageInfoPopup>().mFireworks = hitInfo.mFireworks;
                                mStageInfo.GetComponent<StageInfoPopup>().stageInfo = hitInfo;
                                mStageInfo.SetActive(true);

                                // Edit mode is allowed only in the build phase, with no festival
                                // running, no tutorial and no wait period.
                                if (!StartedFestival && !isInGameTutorial && !waitedFestivalDay)
                                {
                                    //for editing stage
                                    tileManager.editMoveBtn.interactable = true;
                                    sellBtn.interactable = false;

                                    // For stages the clicked collider object itself is edited.
                                    // Vendors below use its parent instead.
                                    tileManager.objToEdit = hit.collider.transform.gameObject;
                                    mObjToRotate = hit.collider.transform;
                                    RotateBtn.interactable = false;
                                    foreach (Button btn in finishPlacBtn)
                                    {
                                        btn.interactable = false;
                                    }
                                    SetVendorPlacementOn();
                                }
                                objectSelected = true;
                            }
                        }
                        // These tag checks are independent ifs, but a collider has one tag, so at
                        // most one of them applies.
                        if (hit.collider.CompareTag("PersonNPC"))
                        {
                            hit.collider.gameObject.GetComponent<CharacterEmotion>().SetPersonScriptToGo(personInfoScript);
                            objectSelected = true;
                        }
                        if (hit.collider.CompareTag("MoneyWhoop"))
                        {
                            // The coin adds 100 and hides the clicked object, so the same object
                            // cannot be collected twice.
                            PlayerManager.UpdateMoneyAmount(100);
                            Instantiate(animatedCoinObject, hit.collider.transform.position, Quaternion.identity);
                            hit.collider.gameObject.SetActive(false);
                        }
                        if (hit.collider.CompareTag("StageRepair"))
                        {
                            hit.collider.GetComponent<StageRepair>().RepairStage();
                        }
                        if (hit.collider.CompareTag("NPCProblem"))
                        {
                            hit.collider.GetComponent<NPCIssue>().SendHelpToNPC();
                        }
                    }
                }

                if (Input.GetMouseButtonDown(0) && !mObjToRotate)
                {
                    Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, vendMask))
                    {
                        // Props cannot be selected while a stage is being placed.
                        if (!isMovingAStage)
                        {
                            if (hit.collider.CompareTag("Concessions"))
                            {
                                VendorProperties vendInfo = hit.collider.GetComponent<VendorProperties>();
                                tilePropInfoScript.SetProperties(vendInfo);
                                vendPopup.SetActive(true);

                                if (!StartedFestival && !isInGameTutorial && !waitedFestivalDay)
                                {
                                    //for editing stage
                                    tileManager.editMoveBtn.interactable = true;
                                    sellBtn.interactable = true;

                                    // The collider's parent is taken as the editable root of the
                                    // prop, while mObjToRotate gets the collider's own transform.
                                    tileManager.objToEdit = hit.collider.transform.parent.gameObject;  
                                    mObjToRotate = hit.collider.transform;
                                    RotateBtn.interactable = false;
                                    foreach (Button btn in finishPlacBtn)
                                    {
                                        btn.interactable = false;
                                    }
                                    SetVendorPlacementOn();
                                }
                                



                                objectSelected = true;
                            }

                            else if (hit.collider.CompareTag("ParkingLot"))
                            {
                                // The popup sits at a fixed offset from the clicked object: 20
                                // less on x, 20 more on z, and a fixed height of 31.
                                parkingPopup.transform.position = new Vector3(hit.collider.transform.position.x - 20,
                                    31, hit.collider.transform.position.z + 20);

                                // GetComponentInParent lets a child collider of the lot find the
                                // ParkingLot on the lot's root.
                                ParkingLot parkingInfo = hit.collider.GetComponentInParent<ParkingLot>();
                                parkingLotInfoScript.SetParkingLotInfoShow(parkingInfo);
                                parkingPopup.SetActive(true);
                                objectSelected = true;
                            }
                            else if (hit.collider.CompareTag("Dumpster"))
                            {
                                dumpsterPopup.transform.position = new Vector3(hit.collider.transform.position.x - 20,
                                    31, hit.collider.transform.position.z + 20);

                                DumpsterFill dumpsterInfo = hit.collider.GetComponentInParent<DumpsterFill>();
                                dumpsterInfoScript.SetDumpsterInfoShow(dumpsterInfo);
                                dumpsterPopup.SetActive(true);
                                objectSelected = true;
                            }
                            else if (hit.collider.CompareTag("Autograph"))
                            {
                                AutographTent autoInfo = hit.collider.GetComponent<AutographTent>();
                                tilePropInfoScript.SetAutoProperties(autoInfo);
                                vendPopup.SetActive(true);
                                objectSelected = true;
                            }

                            else if (hit.collider.CompareTag("PortoPotty"))
                            {
                                tilePortoObject.transform.position = new Vector3(hit.collider.transform.position.x - 20,
                                31, hit.collider.transform.position.z + 20);

                                PortableToilet portoInfo = hit.collider.GetComponent<PortableToilet>();
                                tilePortoInfoScript.SetPortoInfoShow(portoInfo);
                                tilePortoObject.SetActive(true);

                                if (!StartedFestival && !isInGameTutorial && !waitedFestivalDay)
                                {
                                    //for editing stage
                                    tileManager.editMoveBtn.interactable = true;
                                    sellBtn.interactable = true;

                                    tileManager.objToEdit = hit.collider.transform.parent.gameObject;
                                    mObjToRotate = hit.collider.transform;
                                    RotateBtn.interactable = false;
                                    foreach (Button btn in finishPlacBtn)
                                    {
                                        btn.interactable = false;
                                    }
                                    SetVendorPlacementOn();
                                }
                                
                                objectSelected = true;
                            }
                            else if(hit.collider.CompareTag("ATM"))
                            {
                                tileATMObject.transform.position = new Vector3(hit.collider.transform.position.x - 20,
                                    31, hit.collider.transform.position.z + 20);

                                ATM_machine atmInfo = hit.collider.GetComponent<ATM_machine>();
                                tileATMInfoScript.SetATMInfoShow(atmInfo);
                                tileATMObject.SetActive(true);

                                if (!StartedFestival && !isInGameTutorial && !waitedFestivalDay)
                                {
                                    //for editing stage
                                    tileManager.editMoveBtn.interactable = true;
                                    sellBtn.interactable = true;
                                   
                                    tileManager.objToEdit = hit.collider.transform.parent.gameObject;
                                    mObjToRotate = hit.collider.transform;
                                    RotateBtn.interactable = false;
                                    foreach (Button btn in finishPlacBtn)
                                    {
                                        btn.interactable = false;
                                    }
                                    SetVendorPlacementOn();
                                }
                                
                                objectSelected = true;
                            }
                        }
                       
                    }
                }
            } 
        }
    }
    public void OpenVendPopup()
    {
        vendPopup.SetActive(true);
    }

    /// <summary>
    /// Closes the vendor popup and also ends any edit mode it started. During the tutorial it
    /// clears addedTutorialStep, so the price-edit step can be counted again.
    /// </summary>
    public void CloseVendPopup()
    {
        windowOpen = false;
        vendPopup.SetActive(false);

        StopEditing();

        if(isInGameTutorial)
        {
            tilePropInfoScript.vendPriceEditScript.addedTutorialStep = false;
        }
        objectSelected = false;
    }

    /// <summary>
    /// Clears every reference that edit mode set on the info script and the tile manager, hides the
    /// move buttons, and re-enables the festival start button through SetVendorPlacementOff.
    /// </summary>
    private void StopEditing()
    {
        tilePropInfoScript.vendProps = null;
        tilePropInfoScript.autoProps = null;
        tileManager.editingVendor = false;

        tileManager.editMoveBtn.interactable = false;
        sellBtn.interactable = false;
        tileManager.objToEdit = null;
        mObjToRotate = null;

        mMoveStageButtons.SetActive(false);
        SetVendorPlacementOff();
    }


    /// <summary>
    /// The portable-toilet and ATM popups can start edit mode, so closing them calls StopEditing.
    /// The parking and dumpster closers below never start edit mode and skip it.
    /// </summary>
    public void ClosePortoProp()
    {
        tilePortoObject.SetActive(false);
        tilePortoInfoScript.portoProps = null;
        StopEditing();
        objectSelected = false;
    }

    public void CloseATMProp()
    {
        tileATMObject.SetActive(false);
        tileATMInfoScript.atmProps = null;
        StopEditing();
        objectSelected = false;
    }

    public void CloseParkingPopup()
    {
        parkingPopup.SetActive(false);
        parkingLotInfoScript.parkingProps = null;
        objectSelected = false;
    }
    public void CloseDumpsterPopup()
    {
        dumpsterPopup.SetActive(false);
        dumpsterInfoScript.dumpsterProps = null;
        objectSelected = false;
    }

    /// <summary>
    /// Reads the last stage placed by SetStage, not the one last clicked, and unlike Update it does
    /// not set the popup's stageInfo.
    /// </summary>
    public void OpenStageInfo()
    {
        StageInformation hitInfo = mStageActive.GetComponent<StageInformation>();

        mStageInfoCurrent = hitInfo;
        mStageInfo.GetComponent<StageInfoPopup>().mFireworks = hitInfo.mFireworks;
        mStageInfo.SetActive(true);
    }


    /// <summary>
    /// Turns the held object a quarter turn about the vertical axis, so four calls return it to its
    /// starting heading. The ground check is refreshed because the footprint changes.
    /// </summary>
    public void RotateStage()
    {
        mObjToRotate.transform.Rotate(0, -90, 0);
        mObjToRotate.GetComponent<PlacingObject>().UpdateGroundCheck();
    }

    /// <summary>
    /// Settles the finished day in this order: raise the day number and award, bank attendance and
    /// marketing cost, save, clear the per-day state, then save again. It needs mThisManager to be
    /// set.
    /// </summary>
    public static void AddDayToFestival()
    {
        mThisManager.SetCameraMove(false);

        currentFestivalDay++;
        mThisManager.debugFestivalDay = currentFestivalDay;
        mThisManager.curFestDayText.text = "Festival Day: " + currentFestivalDay.ToString();
        mThisManager.curFestDayStarted_Text.text = "Festival Day: " + currentFestivalDay.ToString();

        if (!AwardManager.gaveFinishedFirstFestivalAward)
        {
            AwardManager.GiveAward("FirstFestivalFinished");
        }

        // Today's attendance (the day's spawn count, zeroed below) is added to the cumulative total
        // before saving. totalAttendeePopulation is not reset in this method, so it keeps counting
        // across days.
        SaveManager.cumulAttendees += mThisManager.totalSpawned;
        // The three marketing values are summed before rounding. For example, 1000.4 + 500 + 0
        // gives 1500, and UpdateMoneyAmount receives -1500.
        int socialCost = Mathf.RoundToInt(MarketingManager.socialVal + MarketingManager.streetVal + MarketingManager.teleVal);
        PlayerManager.UpdateMoneyAmount(-socialCost);

        // The first save records the new day, the cumulative attendance and the marketing charge
        // before anything is cleared.
        SaveManager.SaveDataToDisk();

        EmployeeManager.LoadLog();

        StartedFestival = false;
        waitedFestivalDay = false;

        RandomEvents.RemoveAllNPCs();
        RandomEvents.EndRandomEvents();
        
        // Satisfaction restarts at 1 and the crowd emotion list is emptied for the next day.
        EmotionManager.curSatisfactionAmt = 1;

        mThisManager.emoManager.crowdEmotions.Clear();
        

        // With maxAttendees at 0, BeginFestival spawns nobody unless its equation gives a positive
        // count.
        mThisManager.maxAttendees = 0;
        mThisManager.totalSpawned = 0;
        mThisManager.timesSpawned = 0;

        mThisManager.advTab.interactable = true;

        // Every stage's time-updated flag is cleared, and the DayNightCycle NPC list is emptied.
        for (int i = 0; i < mThisManager.dayCycleScript.updatedCurrentStageTime.Length; i ++)
        {
            mThisManager.dayCycleScript.updatedCurrentStageTime[i] = false;
        }
        DayNightCycle.npcScripts.Clear();

        // This restores the build-phase UI: the start button and the construct day and time
        // widgets.
        mThisManager.festStartButton.gameObject.SetActive(true);

        mThisManager.day_Construct.SetActive(true);
        mThisManager.time_Construct.SetActive(true);
        mThisManager.day_Started.SetActive(false);
        mThisManager.time_Started.SetActive(false);

        
        for (int i = 0; i < mThisManager.foodMan.currentAmtsSold.Length; i++)
        {
            mThisManager.foodMan.currentAmtsSold[i] = 0;
        }
        for (int i = 0; i < mThisManager.foodMan.currentRevSold.Length; i++)
        {
            mThisManager.foodMan.currentRevSold[i] = 0;
        }
        for (int i = 0; i < mThisManager.foodMan.totalCostOfEach.Length; i++)
        {
            mThisManager.foodMan.totalCostOfEach[i] = 0;
        }
        for (int i = 0; i < mThisManager.foodMan.currentAmtSpentOnFood.Length; i++)
        {
            mThisManager.foodMan.currentAmtSpentOnFood[i] = 0;
        }

        // The second save stores the cleared daily food figures and counters.
        SaveManager.SaveDataToDisk();
    }

    /// <summary>
    /// Does nothing unless placement is valid and an object is held, so the player stays in
    /// placement. On success it tags mStageActive, not mObjToRotate, as "Stage" and marks that a
    /// stage exists.
    /// </summary>
    public void DoneSettingStage()
    {
        if (canPlaceObject && mObjToRotate)
        {
            festStartButton.interactable = true;
            EnableDisableBottom(true);

            mDoneSettingStageButton.SetActive(false);
            mMoveStageButtons.SetActive(false);
            isRotatingAStage = false;
            PlacingObject placeScript = mObjToRotate.GetComponent<PlacingObject>();

            placeScript.DisableScriptAndResetMat();
            mStageActive.tag = "Stage";
            hasStage = true;
            cameraScript.curObj = null;
            mObjToRotate = null;
            tileManager.FinishEditing();

            isMovingAStage = false;
        }
    }
    /// <summary>
    /// The else-if chain tests only the band containing the current total, so at most one award is
    /// given per call. For example, a total of 30 checks only "50Attendees". A band already passed
    /// between calls is not checked again.
    /// </summary>
    private void CheckAmountOfFestivalGoers()
    {
        if (totalAttendeePopulation >= 10 && totalAttendeePopulation < 25 && !AwardManager.gaveAttendees_25)
        {
            AwardManager.GiveAward("25Attendees");
        }
        else if (totalAttendeePopulation >= 25 && totalAttendeePopulation < 50 && !AwardManager.gaveAttendees_50)
        {
            AwardManager.GiveAward("50Attendees");
        }
        else if(totalAttendeePopulation >= 50 && totalAttendeePopulation < 150 && !AwardManager.gaveAttendees_250)
        {
            AwardManager.GiveAward("250Attendees");
        }
        else if (totalAttendeePopulation >= 150 && totalAttendeePopulation < 300 && !AwardManager.gaveAttendees_500)
        {
            AwardManager.GiveAward("500Attendees");
        }
        else if (totalAttendeePopulation >= 300 && !AwardManager.gaveAttendees_1000)
        {
            AwardManager.GiveAward("1000Attendees");
        }
    }
    public void SetStageUnSelected()
    {
        objectSelected = false;
        mObjToRotate = null;
        SetVendorPlacementOff();
    }
    public void SetCameraMove(bool property)
    {
        MobileRTSCam.cameraCanMove = property;
    }

    /// <summary>
    /// Has three paths. The first parking lot also needs entranceByStreet, a later lot needs only
    /// canPlaceObject and canPlaceParkingObject, and any other prop needs only canPlaceObject. A
    /// failed check does nothing. Only the first-lot and non-lot paths advance the tutorial.
    /// </summary>
    public void DoneSettingVendor()
    {
        if (settingParkingLot)
        {
            if (ParkingManager.amountofparkinglots == 0)    //if we havent bought a parking lot yet
            {
                if (canPlaceObject && canPlaceParkingObject && entranceByStreet)  //if it can be placed, it has a spot nearby and has entrance near street
                {
                    mDoneSettingVendButton.SetActive(false);
                    mMoveStageButtons.SetActive(false);
                    isRotatingAStage = false;
                    isMovingVendor = false;
                    PlacingObject placeScript = mObjToRotate.GetComponent<PlacingObject>();

                    placeScript.DisableScriptAndResetMat();
                    // Placed props are retagged "Vendor", ending their placement state.
                    mObjToRotate.tag = "Vendor";
                    mObjToRotate = null;
                    // Only this path clears tileManager.editingVendor.
                    tileManager.editingVendor = false;
                    cameraScript.curObj = null;
                    if (settingParkingLot)
                    {
                        parkingMan.AddToParkingLot();
                        settingParkingLot = false;
                    }
                    festStartButton.interactable = true;
                    EnableDisableBottom(true);
                    tileManager.FinishEditing();

                    if (isInGameTutorial)
                    {
                        GameTutorial gameTut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                        gameTut.SelectNextStage();
                    }
                }
            }
            else if (canPlaceObject && canPlaceParkingObject)           //if you already own a parking lot
            {
                mDoneSettingVendButton.SetActive(false);
                mMoveStageButtons.SetActive(false);
                isRotatingAStage = false;
                isMovingVendor = false;
                PlacingObject placeScript = mObjToRotate.GetComponent<PlacingObject>();

                placeScript.DisableScriptAndResetMat();
                mObjToRotate.tag = "Vendor";
                mObjToRotate = null;
                cameraScript.curObj = null;
                if (settingParkingLot)
                {
                    parkingMan.AddToParkingLot();
                    settingParkingLot = false;
                }
                tileManager.FinishEditing();

                festStartButton.interactable = true;
                EnableDisableBottom(true);
            }
        }
        else if (canPlaceObject)                                        //if its not a parking lot, then just place it
        {
            mDoneSettingVendButton.SetActive(false);
            mMoveStageButtons.SetActive(false);
            isRotatingAStage = false;
            isMovingVendor = false;
            PlacingObject placeScript = mObjToRotate.GetComponent<PlacingObject>();

            placeScript.DisableScriptAndResetMat();
            mObjToRotate.tag = "Vendor";
            mObjToRotate = null;
            
            cameraScript.curObj = null;
           
            tileManager.FinishEditing();
            if (settingParkingLot)
            {
                parkingMan.AddToParkingLot();
                settingParkingLot = false;
            }

            festStartButton.interactable = true;
            EnableDisableBottom(true);

            if (isInGameTutorial)
            {
                GameTutorial gameTut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                gameTut.SelectNextStage();
            }
        }
    }

    /// <summary>
    /// Toggles the construction window. Unlike OpenConstructWindow, it does not check
    /// StartedFestival or lock the bottom UI.
    /// </summary>
    public void OpenVendorWindow()
    {
        if (ConstructWindow.activeSelf)
        {
            ConstructWindow.SetActive(false);
        }
        else
        {
            ConstructWindow.SetActive(true);
        }
    }

    public void UpdateParkingLots()
    {
        if (totalSpawned / 2 >= parkingMan.amountofSpaces - 6)
        {
        }
    }

    /// <summary>
    /// Each run waits, spawns one batch while under the caps, and then starts the next run by name.
    /// Once a cap is reached no further run is scheduled, so the chain ends.
    /// </summary>
    IEnumerator RandomSpawnTime()
    {
        // Random.Range with int arguments excludes the upper bound, so the wait is 5 to 14 whole
        // seconds. Each batch below is 10 to 14 people.
        yield return new WaitForSeconds(Random.Range(5, 15));
        // One batch can overshoot maxAttendees or the cap of 800. Example: max 92 with 90 already
        // spawned still adds 10 to 14, ending at 100 to 104.
        if (totalSpawned < maxAttendees && totalSpawned < 800)
        {
            mAudSource.Play();
            // The batch size is passed as totalToSpawn and ManualGeneration is run. The running
            // totals, the attendee report and the emotion list are then updated.
            int amountToSpawn = Random.Range(10, 15);
            totalAttendeePopulation += amountToSpawn;
            popGenerator.totalToSpawn = amountToSpawn;
            popGenerator.ManualGeneration();
            timesSpawned++;
            totalSpawned += amountToSpawn;
            ReportsManager.UpdateAttendees();
            emoManager.RefreshEmotionList();
            StartCoroutine("RandomSpawnTime");
        }
        else if (totalSpawned >= maxAttendees || totalSpawned >= 800)
        {
            StopSpawning();
        }

        // These run after every wake-up, including the final one that stops spawning, so the
        // reports and awards reflect the last batch.
        ReportsManager.UpdateAttendees();
        CheckAmountOfFestivalGoers();
        UpdateParkingLots();
    }

    /// <summary>
    /// Stops the coroutine by its string name through mThisManager.
    /// </summary>
    public static void StopSpawning()
    {
        mThisManager.StopCoroutine("RandomSpawnTime");
    }
    
    /// <summary>
    /// The regular price is rounded and credited with true. For example, 150 credits 150.
    /// </summary>
    public static void AddMoneyTicket()
    {
        int money = Mathf.RoundToInt(mThisManager.mTicketRegularPrice);
        mThisManager.mPlayerManager.UpdateMoney(money, true);
    }

    /// <summary>
    /// Starts the festival day. It computes maxAttendees from ticket, talent, location and
    /// marketing values, shows a rating, spawns an opening batch, and starts RandomSpawnTime and
    /// random events. With default prices, talent multipliers summing to 2, location 1 and
    /// marketing totalling 10000, the result is 0.1 + 0.8207 × 2 × 1 × 0.5 ≈ 0.9207, or 92
    /// attendees.
    /// </summary>
    public static void BeginFestival()
    {
        StartedFestival = true;
        waitedFestivalDay = true;
        mThisManager.debugFestivalDay = currentFestivalDay;
        mThisManager.curFestDayText.text = "Festival Day: " + currentFestivalDay.ToString();
        mThisManager.curFestDayStarted_Text.text = "Festival Day: " + currentFestivalDay.ToString();

        mThisManager.UpdateTicketMultiplier();

        float mySocialVal = MarketingManager.socialVal + MarketingManager.streetVal + MarketingManager.teleVal;
        // Marketing spend is scaled down by 20000. For example, a total of 10000 gives 0.5. With
        // no marketing the product term is zero and the base 0.1 still yields 10 attendees.
        float marketingVal = mySocialVal / 20000f;

        float attendanceEquation = 0.1f + (1 - Global_FestivalTicketMultiplier) *
                                   (TimelineCoordinator.Global_BandMultiplier +
                                     TimelineCoordinator.Global_ComedianMultiplier)
                                     * Global_FestivalLocationMultiplier * marketingVal;

        float attendanceEquationTimesHundred = attendanceEquation * 100;
        print("The Attendance Value is " + attendanceEquation);
        print("The Multiplied by 100 Attendance Value is " + attendanceEquationTimesHundred);

        print("The 1 - Ticket Multiplier is " + (1 - Global_FestivalTicketMultiplier));
        print("The Band Multiplier x Comedian multipliers is " + 
            (TimelineCoordinator.Global_BandMultiplier + TimelineCoordinator.Global_ComedianMultiplier));
        print("The Location Multiplier is " + Global_FestivalLocationMultiplier);
        print("The Marketing Multiplier is " + marketingVal);
        // An exact zero leaves maxAttendees as it was, which after AddDayToFestival is 0.
        if (attendanceEquationTimesHundred != 0)
        {
            mThisManager.maxAttendees = Mathf.RoundToInt(attendanceEquationTimesHundred);
        }

        int attendance = Mathf.RoundToInt(attendanceEquationTimesHundred);
        // Example: attendance = 92 gives ratingScore = round(143.52) = 144, which falls in
        // rating 1.
        int ratingScore = Mathf.RoundToInt(attendance * 1.56f);
        totalCrowd = attendance;
        int rating = 1;
        // The thresholds apply to the rounded score, so rating 5 needs attendance of at least 1603
        // (2501) and rating 2 needs at least 160 (250), while 159 gives 248.
        if (ratingScore >= 2500)
        {
            rating = 5;
        }
        else if (ratingScore >= 1000 && ratingScore < 2500)
        {
            rating = 4;
        }
        else if (ratingScore >= 500 && ratingScore < 1000)
        {
            rating = 3;
        }
        else if (ratingScore >= 250 && ratingScore < 500)
        {
            rating = 2;
        }
        else if (ratingScore < 250)
        {
            rating = 1;
        }

        mThisManager.mRatingText.text = "Rating: " + rating.ToString();
        // A zero or negative maxAttendees, which a ticket multiplier above 1 can cause, skips all
        // spawning for the day.
        if (mThisManager.maxAttendees > 0)
        {
            // The opening batch is 5 to 9 people, and then the timed batches take over.
            // totalToSpawn receives the running total, which after a day reset equals this batch.
            int amountToSpawn = Random.Range(5, 10);
            mThisManager.totalSpawned += amountToSpawn;
            totalAttendeePopulation += amountToSpawn;
            mThisManager.popGenerator.totalToSpawn = mThisManager.totalSpawned;
            mThisManager.popGenerator.ManualGeneration();
            mThisManager.StartCoroutine(mThisManager.RandomSpawnTime());
        }
        ReportsManager.UpdateAttendees();
    
        RandomEvents.StartRandomEventCalling();
        SaveManager.SaveDataToDisk();
    }

    /// <summary>
    /// Needs both a placed stage and a band, and otherwise shows noStagePopup. It does not call
    /// BeginFestival. It opens the wait period, switches the UI to started mode, and hands the next
    /// day and stage setup to DayNightCycle.
    /// </summary>
    public void StartFestival()
    {
        
        if (hasStage && hasBand)
        {
            if (!AwardManager.gaveStartFestivalAward)
            {
                AwardManager.GiveAward("FirstFestivalStarted");
            }
            // Starts the two delayed reminders, which run independently of the festival flags.
            StartCoroutine("WaitForTrashCampAlerts");
            advTab.interactable = false;
            mObjToRotate = null;
            isMovingAStage = false;
            waitedFestivalDay = false;
            curFestDayText.text = "Wait for it...";
            curFestDayStarted_Text.text = "Wait for it...";

            DayNightCycle.SetMextFestivalDay();

            startedWaitPeriodForFestival = true;
            festStartButton.gameObject.SetActive(false);

            day_Construct.SetActive(false);
            time_Construct.SetActive(false);
            day_Started.SetActive(true);
            time_Started.SetActive(true);

            DayNightCycle.SetStages();
        }
        else
        {
            noStagePopup.SetActive(true);
        }
        
    }

    /// <summary>
    /// Waits 40 and then 10 more scaled seconds, about 33.3 and 8.3 real seconds at the 1.2 time
    /// scale. Each reminder is given only if its flag is unset.
    /// </summary>
    IEnumerator WaitForTrashCampAlerts()
    {
        yield return new WaitForSeconds(40);
        if(!AwardManager.showedNeedTrashCans)
        {
            AwardManager.GiveAward("YouNeedTrashCans");
        }
        yield return new WaitForSeconds(10);
        if (!AwardManager.showedNeedCampground)
        {
            AwardManager.GiveAward("YouNeedCampground");
        }
    }

    IEnumerator EndMoney()
    {
        yield return new WaitForSeconds(1);
        mMoneyAdded.enabled = false;
        mMoneyAdded.GetComponent<Animation>().Stop();
    }
    /// <summary>
    /// Each price button moves its price by 10 and clamps it between 1 and 1000. From 995, +10
    /// gives 1005, which is clamped to 1000. From 10, -10 gives 0, which becomes 1, and +10 then
    /// gives 11.
    /// </summary>
    public void IncreaseRegularTicketCost()
    {
        mTicketRegularPrice += 10;
        if (mTicketRegularPrice >= 1000)
        {
            mTicketRegularPrice = 1000;
        }
        else if (mTicketRegularPrice <= 0)
        {
            mTicketRegularPrice = 1;
        }

        UpdateTicketCost();
    }

    /// <summary>
    /// After the clamp, UpdateTicketCost refreshes the labels and the multiplier, so the change
    /// takes effect at the next BeginFestival.
    /// </summary>
    public void DecreaseRegularTicketCost()
    {
        mTicketRegularPrice -= 10;
        if (mTicketRegularPrice >= 1000)
        {
            mTicketRegularPrice = 1000;
        }
        else if (mTicketRegularPrice <= 0)
        {
            mTicketRegularPrice = 1;
        }

        UpdateTicketCost();
    }
    public void IncreaseAllStarTicketCost()
    {
        mTicketAllStarPrice += 10;
        if (mTicketAllStarPrice >= 1000)
        {
            mTicketAllStarPrice = 1000;
        }
        else if (mTicketAllStarPrice <= 0)
        {
            mTicketAllStarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseAllStarTicketCost()
    {
        mTicketAllStarPrice -= 10;
        if (mTicketAllStarPrice >= 1000)
        {
            mTicketAllStarPrice = 1000;
        }
        else if (mTicketAllStarPrice <= 0)
        {
            mTicketAllStarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void IncreaseBigBallaTicketCost()
    {
        mTicketBigBallasPrice += 10;
        if(mTicketBigBallasPrice >= 1000)
        {
            mTicketBigBallasPrice = 1000;
        }
        else if (mTicketBigBallasPrice <= 0)
        {
            mTicketBigBallasPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseBigBallaTicketCost()
    {
        mTicketBigBallasPrice -= 10;
        if (mTicketBigBallasPrice >= 1000)
        {
            mTicketBigBallasPrice = 1000;
        }
        else if (mTicketBigBallasPrice <= 0)
        {
            mTicketBigBallasPrice = 1;
        }

        UpdateTicketCost();
    }

    public void IncreaseCarTicketCost()
    {
        mTicketCarPrice += 10;
        if (mTicketCarPrice >= 1000)
        {
            mTicketCarPrice = 1000;
        }
        else if (mTicketCarPrice <= 0)
        {
            mTicketCarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseCarTicketCost()
    {
        mTicketCarPrice -= 10;
        if (mTicketCarPrice >= 1000)
        {
            mTicketCarPrice = 1000;
        }
        else if (mTicketCarPrice <= 0)
        {
            mTicketCarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void IncreaseRVTicketCost()
    {
        mTicketRVTrailerPrice += 10;
        if (mTicketRVTrailerPrice >= 1000)
        {
            mTicketRVTrailerPrice = 1000;
        }
        else if (mTicketRVTrailerPrice <= 0)
        {
            mTicketRVTrailerPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseRVTicketCost()
    {
        mTicketRVTrailerPrice -= 10;
        if (mTicketRVTrailerPrice >= 1000)
        {
            mTicketRVTrailerPrice = 1000;
        }
        else if (mTicketRVTrailerPrice <= 0)
        {
            mTicketRVTrailerPrice = 1;
        }

        UpdateTicketCost();
    }
    
    /// <summary>
    /// Writes all five prices into their labels and then recomputes the global ticket multiplier.
    /// </summary>
    void UpdateTicketCost()
    {
        mTicketInput.text = "$" + mTicketRegularPrice.ToString();
        mTicketAllStar.text = "$" + mTicketAllStarPrice.ToString();
        mTicketBigBallas.text = "$" + mTicketBigBallasPrice.ToString();
        mTicketCar.text = "$" + mTicketCarPrice.ToString();
        mTicketRVTrailer.text = "$" + mTicketRVTrailerPrice.ToString();
        UpdateTicketMultiplier();
    }
    /// <summary>
    /// The regular price is divided by 1000 and the RV and car prices by 7000. The defaults 150,
    /// 125 and 80 give 0.15 + 0.0179 + 0.0114 ≈ 0.179, and every price at 1000 gives about 1.29,
    /// which makes 1 minus the multiplier negative.
    /// </summary>
    void UpdateTicketMultiplier()
    {
        float reg = mTicketRegularPrice / 1000;
        float rvT = mTicketRVTrailerPrice / 7000;
        float carT = mTicketCarPrice / 7000;
        Global_FestivalTicketMultiplier = reg + rvT + carT;
    }

    /// <summary>
    /// This static is written by UpdateTicketMultiplier and read by BeginFestival as 1 minus its
    /// value.
    /// </summary>
    public static float Global_FestivalTicketMultiplier;



    /// <summary>
    /// SetVendorPlacementOn and Update disable these buttons when edit mode starts.
    /// </summary>
    public Button[] finishPlacBtn;

    /// <summary>
    /// Clears the three employee PlayerPrefs keys and the JSON save, restores the starting cash,
    /// and clears the stage times, stages bought and talent bought. It then saves that state and
    /// sets SaveManager's reopen and reset flags before loading the "Menu" scene.
    /// </summary>
    public void ResetGame()
    {
        
        
        PlayerPrefs.DeleteKey("EmployeeBevGirl");
        PlayerPrefs.DeleteKey("EmployeeJanitor");
        PlayerPrefs.DeleteKey("EmployeeSecurity");
        
        SaveManager.ResetTheJson();
        
        PlayerManager.mCurrentCash =   95000;
        for (int i = 0; i < mThisManager.dayCycleScript.updatedCurrentStageTime.Length; i++)
        {
            mThisManager.dayCycleScript.updatedCurrentStageTime[i] = false;
        }
        for (int i = 0; i < UpgradesManager.stagesBought.Length; i++)
        {
            UpgradesManager.stagesBought[i] = false;
        }
        for (int i = 0; i < timeCoord.talentBought.Length; i++)
        {
            timeCoord.talentBought[i] = false;
        }

        // The save runs after every reset, so the disk holds the reset state when the menu loads.
        SaveManager.SaveDataToDisk();
        SaveManager.comingFromReopen = false;
        SaveManager.comingFromReset = true;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// This holds updatedCurrentStageTime, which AddDayToFestival and ResetGame both clear through
    /// mThisManager.
    /// </summary>
    public DayNightCycle dayCycleScript;
}
