/*
 * Switches a NavMeshAgent between idle wandering and two jobs. Update wanders only while neither
 * job flag is set and the agent has arrived. Each job method sets its flag and starts a coroutine
 * that walks to the target, finishes the job and then clears the flag, so wandering resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Security and stage crew. Idle, they wander among the festival's random destinations. Sent on a
/// job they walk there: stage crew work a while at a stage's repair point, and security lets a
/// stopped attendee move again.
/// </summary>
public class NPCWander : MonoBehaviour
{
    [Header("Wandering")]
    public NavMeshAgent agent;
    public float wanderRadius = 20f;
    public float waitAtPlace = 3f;

    [Header("Jobs")]
    public bool doingMaintainence;
    public bool doingPolicework;
    public float maintainenceTime = 5f;

    float waited;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    bool Arrived()
    {
        // Arrival is refused while a path is still being computed, and allows one unit of slack
        // beyond stoppingDistance.
        return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance + 1f;
    }

    void Update()
    {
        if (doingMaintainence || doingPolicework || !Arrived())
        {
            return;
        }
        // The wait counts only while idle and arrived.
        waited += Time.deltaTime;
        List<Transform> places = FestivalManager.mThisManager.randomDestinations;
        if (waited >= waitAtPlace && places.Count > 0)
        {
            waited = 0f;
            // With wanderRadius 20 the point lies up to 20 units from a random destination, then
            // is flattened to height 0.
            Vector3 pos = places[Random.Range(0, places.Count)].position + Random.insideUnitSphere * wanderRadius;
            pos.y = 0f;
            agent.SetDestination(pos);
        }
    }

    public void DoMaintainenceToStage(Transform repairPoint)
    {
        doingMaintainence = true;
        StartCoroutine(Maintain(repairPoint));
    }

    IEnumerator Maintain(Transform repairPoint)
    {
        agent.SetDestination(repairPoint.position);
        while (!Arrived())
        {
            yield return null;
        }
        yield return new WaitForSeconds(maintainenceTime);
        doingMaintainence = false;
    }

    public void DoPoliceWork(Vector3 pos, NavMeshAgent stoppedAgent)
    {
        doingPolicework = true;
        StartCoroutine(Police(pos, stoppedAgent));
    }

    IEnumerator Police(Vector3 pos, NavMeshAgent stoppedAgent)
    {
        agent.SetDestination(pos);
        while (!Arrived())
        {
            yield return null;
        }
        // The stopped attendee moves again only once this agent reaches pos.
        stoppedAgent.isStopped = false;
        doingPolicework = false;
    }
}
