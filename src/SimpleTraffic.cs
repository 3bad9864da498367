/*
 * Drives a car around a loop of waypoints and, once it is told to park, guides it into a parking
 * lot and freezes it there. Update sets goToPark when the festival has started, has attendees and
 * has at least one lot, then fetches that lot's entrance points and spots from ParkingManager.
 * Moving steers the car through the waypoints, turns off toward the first and second entrance
 * points, and raises goParkNow. From then on, MoveNavMesh hands control to the NavMeshAgent. It
 * claims a free spot, drives via the spot's approach point to the spot itself, and finally makes
 * the Rigidbody kinematic and disables this component.
 */
using UnityEngine;
using UnityEngine.AI;

public class SimpleTraffic : MonoBehaviour
{
    Vector3 targetPos;
    public Transform[] pts;
    public float speed = 50f;
    /// <summary>
    /// Starting waypoint index. Index 0 is also where the car is placed each time the loop wraps,
    /// and the loop then resumes at index 1.
    /// </summary>
    public int startPt = 1;

    [SerializeField]private int curPt;

    public bool goToPark;
    /// <summary>
    /// Set when the car turns off its loop toward the entrance. While it is set, Moving keeps the
    /// entrance as the target instead of taking it from pts.
    /// </summary>
    [SerializeField] private bool parkingClose;
    /// <summary>
    /// Set on reaching the second entrance point. It makes Update call MoveNavMesh instead of
    /// Moving.
    /// </summary>
    [SerializeField] private bool goParkNow;
    public Transform parkingLotEntrancePosition;
    public Transform parkingLotEntrancePosition2;

    public ParkingManager parkManager;

    float parkEntranceDist;
    [SerializeField] Transform target;

    [Header("NavMesh")]
    public NavMeshAgent agent;
    public Transform[] parkingLotSpots;
    public Transform[] parkingLotGoToSpots;

    /// <summary>
    /// Index of the claimed spot. It is used for both parkingLotSpots and parkingLotGoToSpots, so
    /// those two arrays must line up entry for entry.
    /// </summary>
    int GoToInt;
    Transform goToSpot;
    bool foundSpot;

    bool isParked;
    Rigidbody rigid;

    ParkingLot parkLotScript;

    public bool parkingLocationInFront;
    void Awake()
    {
        curPt = startPt;
        rigid = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Turns only the yaw toward targetY by the fraction maxDelta. LerpAngle takes the shorter way
    /// round, and pitch and roll are kept as they are.
    /// </summary>
    private Quaternion SlerpYAxis(Quaternion fromRotation, float targetY, float maxDelta)
    {
        Vector3 eulerAngles = fromRotation.eulerAngles;
        float yCoordinate = Mathf.LerpAngle(eulerAngles.y, targetY, maxDelta);
        return Quaternion.Euler(eulerAngles.x, yCoordinate, eulerAngles.z);
    }

    public void SetGoToPark()
    {
        goToPark = true;
    }
    void Moving()
    {
        // With an empty pts array the car does not move at all, and the parking hand-off never
        // starts.
        if (pts.Length > 0)
        {
            if (!parkingClose)
            {
                target = pts[curPt];
            }

            // Aims and moves toward the target flattened to the car's own height, so the car never
            // pitches or climbs toward a point. Reaching the target means coming within 2 units on
            // that plane.
            targetPos = target.position;
            transform.LookAt(new Vector3(targetPos.x, transform.position.y, targetPos.z));
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.position.x, transform.position.y, target.position.z), speed * Time.deltaTime);
            float dist = Vector3.Distance(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z));

            // Two-step approach: reaching the first entrance point retargets to the second, and
            // reaching the second sets goParkNow.
            if (parkingClose)
            {
                if (parkingLotEntrancePosition != null)
                {
                    if (dist < 2f && target == parkingLotEntrancePosition)
                    {
                        target = parkingLotEntrancePosition2;
                    }
                    else if (dist < 2f && target == parkingLotEntrancePosition2)
                    {
                        goParkNow = true;
                    }
                }
            }

            if (goToPark)
            {
                if(parkingLotEntrancePosition != null)
                {
                    parkEntranceDist = Vector3.Distance(transform.position, parkingLotEntrancePosition.position);

                    // The direction points from the entrance toward the car, so an angle above 90
                    // degrees means the car faces the entrance. Vector3.Angle only returns 0 to
                    // 180, so the tests reduce to greater or less than 90, and exactly 90 leaves
                    // the flag unchanged.
                    Vector3 _direction = ( transform.position - parkingLotEntrancePosition.position ).normalized;

                    float headingAngle = Vector3.Angle(transform.forward, _direction);

                    if((Mathf.Abs(headingAngle) > 90f && Mathf.Abs(headingAngle) < 270f))
                    {
                        parkingLocationInFront = true;
                    }
                    else if((Mathf.Abs(headingAngle) < 90f || Mathf.Abs(headingAngle) > 270f))
                    {
                        parkingLocationInFront = false;
                    }
                }
            }
           

            // The current target has been reached. A car heading to park either turns toward the
            // entrance or keeps looping; once parkingClose is set, nothing here changes.
            if (dist < 2f)
            {
                if (goToPark)
                {
                  
                    if (!parkingClose)
                    {
                        // The car leaves its loop only at a waypoint within 100 units of a known
                        // entrance; otherwise it keeps circling.
                        if (parkingLotEntrancePosition != null && parkEntranceDist <= 100f)
                        {
                            target = parkingLotEntrancePosition;
                            parkingClose = true;
                        }
                        else
                        {
                            // Passing the last waypoint teleports the car to pts[0], lifted by
                            // 0.1, and aims it at pts[1]. For example, with 5 points, reaching
                            // pts[4] makes curPt 5, the car jumps to pts[0], and curPt becomes 1.
                            // The 0.1 lift adds to the current height on every wrap.
                            curPt++;
                            if (curPt >= pts.Length)
                            {
                                transform.position = new Vector3(pts[0].position.x, transform.position.y, pts[0].position.z) + new Vector3(0, 0.1f, 0);
                                curPt = 1;
                            }
                        }
                    }
                }else if (!goToPark)
                {
                    // Same advance and wrap-around for a car that has not been told to park.
                    curPt++;
                    if (curPt >= pts.Length)
                    {
                        transform.position = new Vector3(pts[0].position.x, transform.position.y, pts[0].position.z) + new Vector3(0, 0.1f, 0);
                        curPt = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first call picks a spot and sends the agent to that spot's approach point. Later calls
    /// watch the distance to agent.destination and step on to the spot, then stop.
    /// </summary>
    void MoveNavMesh()
    {
        if (!agent.enabled)
        {
            agent.enabled = true;
        }
        if (!foundSpot)
        {
            // The loop keeps the last free index, so with spotsTaken {false, true, false} GoToInt
            // becomes 2. If no spot is free, GoToInt keeps its previous value (0 at first), and
            // that index is claimed anyway.
            for (int i = 0; i < parkLotScript.spotsTaken.Length; i++)
            {

                if (!parkLotScript.spotsTaken[i])
                {
                    GoToInt = i;
                }
            }
            parkLotScript.SetSpotTaken(GoToInt);
   
            goToSpot = parkingLotGoToSpots[GoToInt];
            agent.SetDestination(goToSpot.position);
            target = parkingLotGoToSpots[GoToInt];
            foundSpot = true;
        }
        else
        {
            float dist = Vector3.Distance(transform.position, agent.destination);
            if(dist < 2f && target == parkingLotGoToSpots[GoToInt])
            {
                // Final leg into the spot: the agent now brakes on arrival and stops within 0.5
                // units instead of its earlier stopping distance.
                agent.autoBraking = true;
                agent.stoppingDistance = 0.5f;
                agent.SetDestination(parkingLotSpots[GoToInt].position);
                target = parkingLotSpots[GoToInt];
            }
            else if (dist < 2f && target == parkingLotSpots[GoToInt])
            {
                // Parked for good. The agent and this component are disabled, so Update no longer
                // runs and the car stays where it is.
                agent.isStopped = true;
                isParked = true;
                rigid.isKinematic = true;
                agent.enabled = false;
                this.enabled = false;
            }
        }
    }

    private void Update()
    {
        if (!goToPark)
        {
            // The parking order is given only once a festival has started with attendees and at
            // least one parking lot exists. No code here ever clears goToPark.
            if(FestivalManager.StartedFestival && FestivalManager.totalAttendeePopulation > 0)
            {
                if(ParkingManager.amountofparkinglots >= 1)
                {
                    SetGoToPark();
                }   
            }
        }


        if (!isParked)
        {
            if (!goParkNow)
            {
                Moving();
            }
            else
            {
                MoveNavMesh();
            }
            if (goToPark)
            {
                // Lot data is fetched while the entrance is still unset. The lot script comes from
                // the parent of entrancePoint2. Moving has already run this frame, so the car can
                // only turn off toward the entrance from the next frame on.
                if (parkingLotEntrancePosition == null)
                {

                    if (ParkingManager.amountofparkinglots >= 1)
                    {
                        parkingLotEntrancePosition2 = parkManager.entrancePoint2;

                        parkLotScript = parkingLotEntrancePosition2.GetComponentInParent<ParkingLot>();

                        parkingLotSpots = parkLotScript.spots;

                        parkingLotGoToSpots = parkLotScript.goToSpots;
                        parkingLotEntrancePosition = parkManager.entrancePoint;
                    }
                }
            }
        }
    }
}
