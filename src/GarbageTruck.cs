/*
 * Drives a NavMesh truck along a fixed route of entry points to a dumpster, empties it, then
 * follows the exit points back and snaps to its start pose. A request that arrives during a run
 * only sets a flag and does not start a second run. Update advances one waypoint each time the
 * agent is within 10 units of its current destination, with curPt indexing whichever leg
 * actionTypes names.
 */
using UnityEngine;
using UnityEngine.AI;
public class GarbageTruck : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform[] entryPositions;
    public Transform[] exitPositions;
    /// <summary>
    /// Index shared by both legs and reset to 0 at the start of each leg.
    /// </summary>
    int curPt;
    public enum ActionType { entering, exiting };
    public ActionType actionTypes;
    DumpsterFill trashTarget;
    Vector3 targetPos;
    bool doingTrashTakeout;
    bool beingCalled;
    public Transform startTransform;
    bool dumpingTrashPosition;
    public void TakeOutTrash(DumpsterFill target, Vector3 targetPositionM)
    {
        if (!doingTrashTakeout)
        {
            curPt = 0;
            // The last run stopped the truck at the start.
            agent.isStopped = false;
            trashTarget = target;
            targetPos = targetPositionM;
            actionTypes = ActionType.entering;
            agent.SetDestination(entryPositions[0].position);
            doingTrashTakeout = true;
        }
        else
        {
            beingCalled = true;
        }
    }

    void Update()
    {
        if (doingTrashTakeout)
        {
            if (agent.remainingDistance <= 10f)
            {
                if (actionTypes == ActionType.entering)
                {
                    if (!dumpingTrashPosition)
                    {
                        curPt++;
                        agent.SetDestination(entryPositions[curPt].position);
                        // entryPositions needs at least seven entries: index 6 is fetched before
                        // its destination is swapped for the dumpster position, so the truck heads
                        // for the dumpster after the sixth advance.
                        if (curPt == 6)
                        {
                            agent.SetDestination(targetPos);
                            dumpingTrashPosition = true;
                        }
                    }
                    else
                    {
                        // Reaching the dumpster empties it and starts the exit leg at its first
                        // point.
                        trashTarget.EmptyWaste();
                        curPt = 0;
                        agent.SetDestination(exitPositions[0].position);
                        actionTypes = ActionType.exiting;
                        dumpingTrashPosition = false;
                    }

                }
                else
                {
                    // Steps up to the last exit point; the stop branch runs only when the count
                    // equals 7, so the route has eight exit points.
                    if (curPt < exitPositions.Length - 1)
                    {
                        curPt++;
                        agent.SetDestination(exitPositions[curPt].position);
                    }
                    else
                    {
                        if (curPt == 7)
                        {
                            agent.isStopped = true;
                            if (beingCalled)
                            {
                                SetBeingCalled();
                            }
                            // Teleporting happens after the agent is stopped; the next
                            // TakeOutTrash restarts the agent from entry point 0.
                            transform.position = startTransform.position;
                            transform.rotation = startTransform.rotation;
                            doingTrashTakeout = false;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Clears the run flag the same way the end of the exit leg does.
    /// </summary>
    void SetBeingCalled()
    {
        doingTrashTakeout = false;
    }
}
