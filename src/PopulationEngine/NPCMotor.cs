/*
 * Drives one festival visitor through a NavMeshAgent. Start sends it to a random gate, and on
 * arrival Update switches it to wandering between random destinations with a short pause at each.
 * GoToFood, GoToPorto and GoToATM pick a random venue, hand the queue walk to NPCWaypoint and set
 * cateringToNeeds, which halts Update's wandering logic; the Wait*Function coroutines then run the
 * stay, change CharacterEmotion values and ask NPCWaypoint for the exit. AlertNPCToStage sends
 * idle visitors to a stage event and sets atEvent, which also halts that logic. LeaveFest sends
 * the visitor to an exit point, and Update deactivates it once within 10 units of it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace PopulationEngine
{
    [RequireComponent(typeof(NPCEvents))]
    public class NPCMotor : MonoBehaviour
    {
        public Animator avatar;
        public NavMeshAgent agent;

        [SerializeField]
        private NPCEvents npcEvents;

        private float currentSpeed;

        public bool useNavMeshAgent;
        public Vector3 currentDestination;

        [Header("Debug use")]
        public Transform currentWaypoint;
        public Transform mStageWaypoint;
        public Transform[] mGateWaypoint;

        [Header("Places To Go")]
        [SerializeField]
        private string currentPlace;

        [Header("Ignore Y Position? (Uncheck for airplanes)")]
        public bool ignoreY = true;

        public int currentWaypointIndex = -1;

        private bool firstWaypoint = true;

        public CharacterEmotion mEmotionScript;
        public FestivalManager mManager;

        private StageInformation mStageSelected;

        private bool alertedForStage;

        private Vector3 mSetPos;

        [Header("Detailed Places")]
        public List<VendorProperties> hungerPlaces_Properties = new List<VendorProperties>();
        [SerializeField]
        private VendorProperties curVendProps;

        [SerializeField]
        private PortableToilet curPortoProps;
        [SerializeField]
        private ATM_machine curATMProps;

        private bool doingRandom = true;

        public List<Transform> currentPlacesTransforms = new List<Transform>();
        public List<Transform> currentRandomPlacesTransforms = new List<Transform>();

        public List<StageInformation> stages = new List<StageInformation>();
        public List<Transform> currentRandomPlacesStageTransforms = new List<Transform>();

        public bool didReset;

        public List<ATM_machine> atmPlaces = new List<ATM_machine>();

        public List<PortableToilet> portoPlaces = new List<PortableToilet>();

        int curTarget;

        private int amountToSpend = 8;

        public bool leftFestival;

        [SerializeField]
        private NPCWaypoint npcWaypointScript;

        public bool atEvent;

        private bool entering;
        public bool cateringToNeeds;

        [Header("Leaving for Day")]
        public bool leftForDay;

        /// <summary>
        /// Static and overwritten by every Awake, so it refers to whichever visitor woke last, not
        /// to a particular one.
        /// </summary>
        public static NPCMotor npcThis;
        private Transform leaveArea;

        void Awake()
        {
            npcThis = this;
            npcEvents = GetComponent<NPCEvents>();
            mEmotionScript = GetComponent<CharacterEmotion>();
            npcWaypointScript = GetComponent<NPCWaypoint>();
            agent = GetComponent<NavMeshAgent>();
            // Needs a scene object tagged LeaveArea; without one the lookup returns null and
            // reading transform throws.
            leaveArea = GameObject.FindGameObjectWithTag("LeaveArea").transform;

            RandomEvents.curNPCs.Add(this);

            // Needs a scene object named exactly Manager that carries a FestivalManager, because
            // Start reads stages, gates and destinations from it.
            mManager = GameObject.Find("Manager").GetComponent<FestivalManager>();
        }

        // Use this for initialization
        private void Start()
        {
            DayNightCycle.npcScripts.Add(this);
            alertedForStage = false;

            mEmotionScript = GetComponent<CharacterEmotion>();

            mStageWaypoint = GameObject.Find("StagePoint").transform;
            mManager.AddDestinationsToNPC(this);

            // Only stages the manager actually has are collected, so the list holds zero to five
            // entries.
            if (mManager.stageInfo_BigTop != null) { 
                stages.Add(mManager.stageInfo_BigTop); } 
            if (mManager.stageInfo_Carousel != null) { 
                stages.Add(mManager.stageInfo_Carousel); }
            if (mManager.stageInfo_Comedy != null) { 
                stages.Add(mManager.stageInfo_Comedy); }
            if (mManager.stageInfo_Funhouse != null) {
                stages.Add(mManager.stageInfo_Funhouse); } 
            if (mManager.stageInfo_Pendulum != null) { 
                stages.Add(mManager.stageInfo_Pendulum); }
           
            for (int i = 0; i < stages.Count; i++)
            {
                // Registers this motor with each collected stage.
                stages[i].AddMotorToList(this);
            }

            mGateWaypoint = mManager.gateEntrancePoints;
            // Integer Random.Range excludes the upper bound, so the index is 0 to Length-1; an
            // empty gate array makes the next line throw.
            int randomGate = Random.Range(0, mGateWaypoint.Length);

            currentPlace = mGateWaypoint[randomGate].name;
            agent.SetDestination(mGateWaypoint[randomGate].transform.position);
            // Marks the walk to the gate; Update uses it to start wandering on the first arrival.
            entering = true;

            // Kept false during entry so Update's wait branch cannot fire before the gate is
            // reached.
            doingRandom = false;
            // These assign references to the manager's lists, so the visitor sees later changes to
            // them.
            currentRandomPlacesTransforms = mManager.randomDestinations;
            currentRandomPlacesStageTransforms = mManager.stageDestinations;

            // FindObjectsOfType returns only active venues at Start time; venues enabled later are
            // not picked up by this visitor.
            VendorProperties[] allRestaurants = FindObjectsOfType<VendorProperties>();
            for (int i = 0; i < allRestaurants.Length; i++)
            {
                hungerPlaces_Properties.Add(allRestaurants[i]);
            }


            PortableToilet[] allPortos = FindObjectsOfType<PortableToilet>();
            for(int i = 0; i < allPortos.Length;i++)
            {
                portoPlaces.Add(allPortos[i]);
            }

            ATM_machine[] allATMS = FindObjectsOfType<ATM_machine>();
            for(int i = 0; i < allATMS.Length; i++)
            {
                atmPlaces.Add(allATMS[i]);
            }

            // Passes the venue counts to the emotion script.
            mEmotionScript.numberFoodLocations = hungerPlaces_Properties.Count;
            mEmotionScript.numberPortoLocations = portoPlaces.Count;
            mEmotionScript.numberATMLocations = atmPlaces.Count;
        }

        /// <summary>
        /// Picks a random destination and scatters it inside a sphere of radius 25, then flattens y
        /// to 0. Example: a destination at (100,3,40) with offset (10,-5,7) gives (110,0,47). An
        /// empty destination list makes the indexing throw.
        /// </summary>
        public void SetRandomPlace()
        {
            // Flags a fresh place so Update starts exactly one wait when the visitor arrives
            // there.
            didReset = true;
            agent.isStopped = false;
            agent.ResetPath();
            int curPlace = UnityEngine.Random.Range(0, currentRandomPlacesTransforms.Count);
            mSetPos = Random.insideUnitSphere * 25f + currentRandomPlacesTransforms[curPlace].position;
            mSetPos.y = 0;
            agent.SetDestination(mSetPos);
            // Holds the list index as text, such as "3".
            currentPlace = curPlace.ToString();
        }

        private IEnumerator WaitForNextPlace()
        {
            // Integer Random.Range excludes the upper bound, so both branches wait exactly 2
            // seconds and the initial 5 is always overwritten.
            float timeToWait = 5f;
            if (doingRandom)
                timeToWait = Random.Range(2, 3);
            else
                timeToWait = Random.Range(2, 3);
            yield return new WaitForSeconds(timeToWait);
            // Checked again after the wait, so if doingRandom was cleared meanwhile no new place
            // is chosen.
            if (doingRandom)
                SetRandomPlace();
        }

        public void GoToStage()
        {
            // Same scatter as SetRandomPlace but with radius 15 around the single stage point.
            mSetPos = Random.insideUnitSphere * 15f + mStageWaypoint.position;
            mSetPos.y = 0;
            agent.SetDestination(mSetPos);
            currentPlace = "Stage";
        }

        void Update()
        {
            // Feeds the agent's speed to the animator's Speed parameter when an avatar is
            // assigned.
            currentSpeed = agent.velocity.magnitude;

            if(avatar != null)
            avatar.SetFloat("Speed", currentSpeed);


            // currentDestination is set only by LeaveFest, so this distance matters only in the
            // leaving branch below.
            float distanceToResetPath = Vector3.Distance(transform.position,currentDestination);
            if (!cateringToNeeds && !atEvent)
            {
                if (!leftFestival)
                {
                    if (!agent.pathPending)
                    {
                        // Arrival test: path computed, at most 6 units remaining, and either no
                        // path or squared speed at most 5 (about 2.24 units per second).
                        if (agent.remainingDistance <= 6)
                        {
                            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 5)
                            {
                                // didReset marks a new place, so the wait there starts once.
                                if (doingRandom && didReset)
                                {
                                    didReset = false;
                                    StartCoroutine(WaitForNextPlace());
                                }
                                else if (entering)
                                {
                                    // First arrival at the gate: switch to wandering and pick a
                                    // place at once, then clear entering so this runs only once.
                                    doingRandom = true;
                                    SetRandomPlace();
                                    entering = false;
                                }
                            }
                        }
                    }
                }
                else if (distanceToResetPath <= 10)
                {
                    // Deactivated rather than destroyed, so the object stays in lists such as
                    // RandomEvents.curNPCs and DayNightCycle.npcScripts.
                    this.gameObject.SetActive(false);
                }
            }
        }

        public void LeaveFest(Transform leavePos)
        {
            leftFestival = true;
            // A visitor at a show leaves it, so Update takes it out at the exit.
            atEvent = false;
            // Stops any pending wait or invoke so nothing sends the visitor elsewhere after it
            // heads out.
            StopAllCoroutines();
            CancelInvoke();
            // Stored for Update's within-10-units check that deactivates the visitor.
            currentDestination = leavePos.position;
            agent.SetDestination(leavePos.position);
        }

        public void GoToPorto()
        {
            // Clears the path and pending waits, so a running WaitForNextPlace cannot redirect the
            // visitor mid-errand.
            agent.ResetPath();
            StopAllCoroutines();
            doingRandom = false;
            if (portoPlaces.Count > 0)
            {

                // Halts Update's wandering logic while NPCWaypoint walks the visitor through the
                // toilet queue.
                cateringToNeeds = true;
                int curPlace = UnityEngine.Random.Range(0, portoPlaces.Count);
                curPortoProps = portoPlaces[curPlace];
                npcWaypointScript.GoThroughToiletPoints(curPortoProps);
                currentPlace = "Porto";
                if (atEvent)
                    atEvent = false;
            }
            else
            {
                // No toilets in the scene: the visitor shows anger and NPCWaypoint resets it to
                // random movement.
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent)
                    atEvent = false;
            }
        }

        /// <summary>
        /// Same pattern as GoToPorto, using the food vendors and NPCWaypoint's food points.
        /// </summary>
        public void GoToFood()
        {
            agent.ResetPath();
            StopAllCoroutines();
            doingRandom = false;
            if (hungerPlaces_Properties.Count > 0)
            {
                cateringToNeeds = true;
                int curPlace = UnityEngine.Random.Range(0, hungerPlaces_Properties.Count);
                curVendProps = hungerPlaces_Properties[curPlace];
                npcWaypointScript.GoThroughFoodPoints(curVendProps);
                currentPlace = "Food";
                if (atEvent)
                {
                    atEvent = false;
                }

            }
            else
            {
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent)
                    atEvent = false;
            }
        }

        /// <summary>
        /// Same pattern as GoToPorto, using the ATMs and NPCWaypoint's ATM points.
        /// </summary>
        public void GoToATM()
        {
            agent.ResetPath();
            StopAllCoroutines();
            doingRandom = false;
            if (atmPlaces.Count > 0)
            {
                
                cateringToNeeds = true;
                int curPlace = UnityEngine.Random.Range(0, atmPlaces.Count);
                curATMProps = atmPlaces[curPlace];
                npcWaypointScript.GoThroughATMPoints(curATMProps);
                currentPlace = "ATM";
                if (atEvent)
                    atEvent = false;
            }
            else
            {
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent)
                    atEvent = false;
            }
        }

        public void WaitForFoodFunction()
        {
            // Started by name, so it runs as a coroutine on this component.
            StartCoroutine("WaitForFood");
        }
        /// <summary>
        /// Stops the agent for 2.5 seconds, then buys if the price is within a limit set by wealth:
        /// 8 and up accepts at most 12, 4 to 7 at most 9, below 4 at most 6. Example: wealth 5 and
        /// price 10 exceeds 9, so nothing is charged and the money emotion shows; price 8 deducts 8
        /// cash, resets hunger and credits the vendor and reports. Both outcomes free the queue
        /// spot and exit.
        /// </summary>
        private IEnumerator WaitForFood()
        {
            agent.isStopped = true;
            yield return new WaitForSeconds(2.5f);
            // Read after the wait, so a price change during the 2.5 seconds takes effect.
            int curFoodCost = curVendProps.foodPrice;

            int wealthVal = mEmotionScript.npcWealth;

            if (wealthVal >= 8)
            {
                if (curFoodCost > 12)
                {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                }
                else
                {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }
            }
            else if (wealthVal < 8 && wealthVal >= 4)
            {
                if (curFoodCost > 9)
                {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                }
                else
                {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }            
            }
            else if (wealthVal < 4)
            {
                if (curFoodCost > 6)
                {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                }
                else
                {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }
            }
        }


        public void WaitForPortoFunction(SkinnedMeshRenderer rend)
        {
            // Started by name with the renderer as its single argument.
            StartCoroutine("WaitForPorto",rend);
        }
        private IEnumerator WaitForPorto(SkinnedMeshRenderer r)
        {
            agent.isStopped = true;
            // Hides the visitor's mesh for the 2-second stay, then shows it again before freeing
            // the spot.
            r.enabled = false;
            yield return new WaitForSeconds(2f);
            r.enabled = true;
            mEmotionScript.ResetBladder();
            npcWaypointScript.RemoveFirstPortoSpot();
            npcWaypointScript.SetToiletExit();
        }

        public void WaitForATMFunction()
        {
            StartCoroutine("WaitForATM");
        }
        private IEnumerator WaitForATM()
        {
            agent.isStopped = true;
            yield return new WaitForSeconds(2);
            // Integer Random.Range excludes 60, so the withdrawal is 25 to 59.
            mEmotionScript.cashAmount += Random.Range(25, 60);
            mEmotionScript.ResetATM();
            npcWaypointScript.RemoveFirstATMSpot();
            npcWaypointScript.SetATMExit();
        }

        /*
         *  STAGE INFORMATION
        */

        public void AlertNPCToStage(Transform pt)
        {
            // Visitors busy with a need ignore stage alerts, so they are not pulled out of a
            // queue, and so do visitors on their way out.
            if (!cateringToNeeds && !leftFestival)
            {
                // Cancels any pending wait so it cannot override the trip to the stage.
                StopAllCoroutines();
                npcWaypointScript.GoThroughPoints(pt, "Stage");

                // Restarts the agent, since a wait coroutine may have left it stopped.
                agent.isStopped = false;
                currentPlace = "Stage Event";
                mEmotionScript.IncreaseHappinessRandom();
                // Halts Update's wandering logic until LeaveFest or one of the GoTo methods clears
                // it.
                atEvent = true;
            }
        }

        private bool RandomBool()
        {
            // Random.value lies in 0 to 1, so this returns true about half the time.
            if (UnityEngine.Random.value >= 0.5f)
            {
                return true;
            }
            return false;
        }
    }
}
