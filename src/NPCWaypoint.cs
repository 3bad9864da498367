/*
 * Drives one NPC's trips to food vendors, portable toilets, ATMs and the stage, as a state machine
 * run in Update while goingThroughPoints is set. A Go...Points call picks the target and heads for
 * its line start. On arrival the NPC claims the lowest free spot in the target's lineSpotsUsed and
 * npcsInLine arrays and steps forward whenever the spot ahead frees up. At spot 0 it stops and
 * hands off to NPCMotor through WaitForAction. The Set...Exit methods then send it to the line
 * exit, where it either leaves the festival or gets a new random target through ResetRandom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using PopulationEngine;

public class NPCWaypoint : MonoBehaviour
{
	/// <summary>
	/// random marks an NPC with no current target, as set by ResetRandom.
	/// </summary>
	public enum actionType { food, thirst, toilet, stage, ATM, random};
	/// <summary>
	/// The three queue enums share the same phases: walking to the line start, waiting in line,
	/// then walking to the exit.
	/// </summary>
	public enum foodAction { GoingToLineStart, InLine, Exiting }
	public enum toiletAction { GoingToLineStart, InLine, Exiting }
	public enum atmAction { GoingToLineStart, InLine, Exiting }

	public FestivalManager festMan;
	public CharacterEmotion emoScript;
	public List<Transform> waypointList = new List<Transform>();
	[SerializeField]
	int currentPoint = 0;
	/// <summary>
	/// Gates all work in Update. It is cleared when the NPC stops at the front, gives up, or
	/// finishes exiting, and set again by each method that gives a new destination.
	/// </summary>
	bool goingThroughPoints = false;
    float dist;
	NavMeshAgent agent;

	public actionType curAction;

	public SkinnedMeshRenderer skinRenderer;
	NPCMotor npcMotorScript;

	[Header("Cur Props")]
	[SerializeField]
	VendorProperties curVendProp;
	[SerializeField]
	PortableToilet curPortoProp;
	[SerializeField]
	ATM_machine curATMProp;

	[Header("Current Destination Point")]
	[SerializeField]
	Vector3 destinationPosition;

	public foodAction curFoodAction;
	public toiletAction curToiletAction;
	public atmAction curATMAction;
	public bool npcIsInLine = false;

	public bool npcTriggeredToLeave;
	/// <summary>
	/// Index of the claimed spot in the current target's line arrays, where 0 is the front; the
	/// starting 10 is overwritten when a spot is claimed.
	/// </summary>
	public int placeInLine = 10;
	private Vector3 targetOldPosition = Vector3.zero;

	/// <summary>
	/// Time gathered while waiting behind another NPC; the spot ahead is checked once per
	/// checkEvery seconds rather than every frame.
	/// </summary>
	float curTime = 0;

	public float checkEvery = 1f;

	void Start()
    {
		emoScript = GetComponent<CharacterEmotion> ();
        agent = GetComponent<NavMeshAgent>();
		npcMotorScript = GetComponent<NPCMotor> ();
		// festMan comes from NPCMotor's mManager, so an NPCMotor must sit on the same object.
		festMan = npcMotorScript.mManager;
	}

	/// <summary>
	/// Only the stage action is handled here: act "Stage" switches to it, and any other act does
	/// nothing unless curAction is already stage. The target is a random point within 15 units,
	/// flattened to the point's height; an offset of (10, 7, -4) from a point at y 2 gives (px+10,
	/// 2, pz-4).
	/// </summary>
	public void GoThroughPoints(Transform point, string act)
    {
		if (act == "Stage") {
			curAction = actionType.stage;
		}

		if (curAction == actionType.stage) {
			destinationPosition = Random.insideUnitSphere * 15 + point.position;
			destinationPosition.y = point.position.y;
			agent.SetDestination (destinationPosition);

			goingThroughPoints = true;
		}
	}

    public void GoThroughToiletPoints(PortableToilet portoProp)
    {
		curAction = actionType.toilet;
		curPortoProp = portoProp;

        // locations[0] is the toilet's line start, and Update takes over once the NPC comes within
        // 2 units of it.
        agent.SetDestination(curPortoProp.locations[0].position);
		destinationPosition = curPortoProp.locations[0].position;
		curToiletAction = toiletAction.GoingToLineStart;

		goingThroughPoints = true;
    }

    public void GoThroughATMPoints(ATM_machine atmProp)
    {
        curAction = actionType.ATM;
		curATMProp = atmProp;

        // The ATM trip starts the same way, at locations[0].
        agent.SetDestination(curATMProp.locations[0].position);
		destinationPosition = curATMProp.locations[0].position;
		curATMAction = atmAction.GoingToLineStart;

        goingThroughPoints = true;
    }

    public void GoThroughFoodPoints(VendorProperties vendProp)
    {
		curAction = actionType.food;
		curVendProp = vendProp;

			// The food trip starts at the vendor's NPCDestination_Start instead of a locations
			// entry.
			agent.SetDestination(curVendProp.NPCDestination_Start.position);
			destinationPosition = curVendProp.NPCDestination_Start.position;
			curFoodAction = foodAction.GoingToLineStart;

			goingThroughPoints = true;
    }

	/// <summary>
	/// Sends the NPC to the ATM's locations[1] through a one-entry waypointList and leaves
	/// curATMAction unchanged.
	/// </summary>
	public void SetATMLineWaitEnd() {
		waypointList.Clear ();

		if (curATMProp == null) {
			print ("This is null" + transform.name);
		}

		waypointList.Add (curATMProp.locations[1]);

		currentPoint = 0;

		goingThroughPoints = true;

		destinationPosition = waypointList [currentPoint].position;

		agent.SetDestination (destinationPosition);
	}

	/// <summary>
	/// Steps one spot forward: it frees the current spot, decrements placeInLine and claims the
	/// spot ahead. Update calls it only when placeInLine is above 0 and the spot ahead is free. For
	/// example, an NPC at spot 3 releases 3 and takes 2.
	/// </summary>
	public void SetNextFoodSpotInLine() {
		curVendProp.lineSpotsUsed [placeInLine] = false;
		curVendProp.npcsInLine [placeInLine] = null;

		placeInLine--;

		agent.SetDestination (curVendProp.lineSpots[placeInLine].position);
		destinationPosition = curVendProp.lineSpots [placeInLine].position;

		curVendProp.lineSpotsUsed [placeInLine] = true;
		curVendProp.npcsInLine [placeInLine] = this;
	}

	/// <summary>
	/// Frees the front spot without touching placeInLine, so the NPC behind can advance on its next
	/// check.
	/// </summary>
	public void RemoveFirstFoodSpot() {
		curVendProp.lineSpotsUsed [0] = false;
		curVendProp.npcsInLine [0] = null;
	}

	/// <summary>
	/// True when any spot is free; Update then claims the lowest-indexed free spot.
	/// </summary>
	private bool CheckFoodLineSpots() {
		for (int i = 0; i < curVendProp.lineSpotsUsed.Length; i++) {
			if (curVendProp.lineSpotsUsed [i] == false) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same step forward as the food line, but on the toilet's arrays.
	/// </summary>
	public void SetNextPortoSpotInLine() {
		curPortoProp.lineSpotsUsed [placeInLine] = false;
		curPortoProp.npcsInLine [placeInLine] = null;

		placeInLine--;

		agent.SetDestination (curPortoProp.lineSpots[placeInLine].position);
		destinationPosition = curPortoProp.lineSpots [placeInLine].position;

		curPortoProp.lineSpotsUsed [placeInLine] = true;
		curPortoProp.npcsInLine [placeInLine] = this;
	}

	public void RemoveFirstPortoSpot() {
		curPortoProp.lineSpotsUsed [0] = false;
		curPortoProp.npcsInLine [0] = null;
	}

	private bool CheckPortoLineSpots() {
		for (int i = 0; i < curPortoProp.lineSpotsUsed.Length; i++) {
			if (curPortoProp.lineSpotsUsed [i] == false) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same step forward, on the ATM's arrays.
	/// </summary>
	public void SetNextATMSpotInLine() {
		curATMProp.lineSpotsUsed [placeInLine] = false;
		curATMProp.npcsInLine [placeInLine] = null;

		placeInLine--;

		agent.SetDestination (curATMProp.lineSpots[placeInLine].position);
		destinationPosition = curATMProp.lineSpots [placeInLine].position;

		curATMProp.lineSpotsUsed [placeInLine] = true;
		curATMProp.npcsInLine [placeInLine] = this;
	}

	public void RemoveFirstATMSpot() {
		curATMProp.lineSpotsUsed [0] = false;
		curATMProp.npcsInLine [0] = null;
	}

	private bool CheckATMLineSpots() {
		for (int i = 0; i < curATMProp.lineSpotsUsed.Length; i++) {
			if (curATMProp.lineSpotsUsed [i] == false) {
				return true;
			}
		}

		return false;
	}

    // Update is called once per frame
    void Update()
    {
		if (goingThroughPoints)
		{
			// This is the straight-line distance to destinationPosition, compared below against
			// thresholds of 2 to 5 units.
			dist = Vector3.Distance (transform.position, destinationPosition);

			if (curAction == actionType.food) {
                if (curFoodAction == foodAction.GoingToLineStart)
                {
                    if (dist <= 2f)
                    {
						// A vendor with canGotoVendor false, or a full line, sends the NPC back to
						// a random place and ends the trip.
						if (curVendProp.canGotoVendor) {
							if (CheckFoodLineSpots ()) {
								// Claims the lowest free spot; joining at spot 0 puts the NPC at
								// the front at once.
								for (int i = 0; i < curVendProp.lineSpotsUsed.Length; i++) {
									if (curVendProp.lineSpotsUsed [i] == false) {
										agent.SetDestination (curVendProp.lineSpots [i].position);
										destinationPosition = curVendProp.lineSpots [i].position;
										curVendProp.lineSpotsUsed [i] = true;
										curVendProp.npcsInLine [i] = this;
										placeInLine = i;
										npcIsInLine = true;
										break;
									}
								}
								curFoodAction = foodAction.InLine;
							} else {
								ResetRandom ();
								goingThroughPoints = false;
							}
						} else {
							ResetRandom ();
							goingThroughPoints = false;
						}
					}
				}
				else if(curFoodAction == foodAction.InLine) {

					// At the front, the NPC must be within 3 units and either have no path or be
					// nearly still before it halts and starts the service. Nearly still means a
					// squared speed of at most 0.5, which is under about 0.71 units per second.
					if (placeInLine <= 0) {
						if (dist <= 3f) {
							if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f){
								agent.isStopped = true;
								StartCoroutine("WaitForAction");
								goingThroughPoints = false;
							}
						}
					} else {
						// curTime resets after every check, whether or not the NPC moved.
						curTime += Time.deltaTime;

						if (curTime >= checkEvery) {
							if (curVendProp.lineSpotsUsed [placeInLine - 1] == false) {
								SetNextFoodSpotInLine ();
							}
							curTime = 0;
						}
					}
				}

				else if (curFoodAction == foodAction.Exiting) {
					if (dist <= 3f) {
						// npcTriggeredToLeave decides where the exit leads: out of the festival
						// through CharacterEmotion, or to a fresh random target.
						if (npcTriggeredToLeave) {
							emoScript.LeaveFestival ();
						} else {
							npcIsInLine = false;
							ResetRandom ();
							goingThroughPoints = false;
						}
					}
				}
			}

			else if (curAction == actionType.toilet) {
					// Mirrors the food branch, but has no canGotoVendor check and uses 2 units at
					// the front instead of 3.
					if (curToiletAction == toiletAction.GoingToLineStart) {
						if (dist <= 2f) {
							if (CheckPortoLineSpots ()) {
								for (int i = 0; i < curPortoProp.lineSpotsUsed.Length; i++) {
									if (curPortoProp.lineSpotsUsed [i] == false) {
										agent.SetDestination (curPortoProp.lineSpots [i].position);
										destinationPosition = curPortoProp.lineSpots [i].position;
										curPortoProp.lineSpotsUsed [i] = true;
										curPortoProp.npcsInLine [i] = this;
										placeInLine = i;
										npcIsInLine = true;
										break;
									}
								}
								curToiletAction = toiletAction.InLine;
							} else {
								ResetRandom ();
								goingThroughPoints = false;
							}
						}
					}

					else if (curToiletAction == toiletAction.InLine) {

						if (placeInLine <= 0) {
							if (dist <= 2f) {
								if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f){
									agent.isStopped = true;
									StartCoroutine("WaitForAction");
									goingThroughPoints = false;
								}
							}
						} else {
							curTime += Time.deltaTime;

							if (curTime >= checkEvery) {
								if (curPortoProp.lineSpotsUsed [placeInLine - 1] == false) {
									SetNextPortoSpotInLine ();
								}
								curTime = 0;
							}
						}
					}

					else if (curToiletAction == toiletAction.Exiting) {
						if (dist <= 2f) {
							if (npcTriggeredToLeave) {
								emoScript.LeaveFestival ();
							} else {
								npcIsInLine = false;
								ResetRandom ();
								goingThroughPoints = false;
							}
						}
					}
           }
			else if (curAction == actionType.ATM) {
                // Follows the same steps as the food branch, with 3 units at the front and 2 at
                // the exit.
                if (curATMAction == atmAction.GoingToLineStart)
                {
                    if (dist <= 2f)
                    {
						if (CheckATMLineSpots ()) {
							for (int i = 0; i < curATMProp.lineSpotsUsed.Length; i++) {
								if (curATMProp.lineSpotsUsed [i] == false) {
									agent.SetDestination (curATMProp.lineSpots [i].position);
									destinationPosition = curATMProp.lineSpots [i].position;
									curATMProp.lineSpotsUsed [i] = true;
									curATMProp.npcsInLine [i] = this;
									placeInLine = i;
									npcIsInLine = true;
									break;
								}
							}
							curATMAction = atmAction.InLine;
						} else {
							ResetRandom ();
							goingThroughPoints = false;
						}
                    }
                }

                else if (curATMAction == atmAction.InLine)
                {

					if (placeInLine <= 0) {
						if (dist <= 3f) {
							if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f){
								agent.isStopped = true;
								StartCoroutine("WaitForAction");
								goingThroughPoints = false;
							}
						}
					} else {
						curTime += Time.deltaTime;

						if (curTime >= checkEvery) {
							if (curATMProp.lineSpotsUsed [placeInLine - 1] == false) {
								SetNextATMSpotInLine ();
							}
							curTime = 0;
						}
					}
                }

                else if (curATMAction == atmAction.Exiting)
                {
                    if (dist <= 2f)
                    {
                        if (npcTriggeredToLeave)
                        {
                            emoScript.LeaveFestival();
                        }
                        else
                        {
							npcIsInLine = false;
                            ResetRandom();
                            goingThroughPoints = false;
                        }
                    }
                }
            }
            else if (curAction == actionType.stage)
            {
				// A stage visit ends once the NPC is within 5 units and nearly still; no path
				// check applies here.
				if (dist < 5)
				{
					if (agent.velocity.sqrMagnitude <= 0.5f){
						agent.isStopped = true;
						StartCoroutine("WaitForAction");
						goingThroughPoints = false;
					}
				}
			}
		}
    }

	/// <summary>
	/// Toilet and ATM visits count a use and update the reports before NPCMotor takes over, and
	/// food goes straight to NPCMotor. Only the stage case waits here itself: 15 seconds, after
	/// which the agent may move again without a new target.
	/// </summary>
	IEnumerator WaitForAction() {
		if (curAction == actionType.toilet) {
			curPortoProp.AmtUsed++;

			ReportsManager.UpdatePortosUsed ();

			npcMotorScript.WaitForPortoFunction (skinRenderer);
		} else if (curAction == actionType.stage) {
			agent.isStopped = true;
			yield return new WaitForSeconds (15);
			agent.isStopped = false;
		} else if (curAction == actionType.food) {
			npcMotorScript.WaitForFoodFunction ();
		} else if (curAction == actionType.ATM) {
			curATMProp.amtUsed++;
			ReportsManager.UpdateATMsUsed ();
			npcMotorScript.WaitForATMFunction ();
		}
	}

	/// <summary>
	/// Releases the agent that Update stopped at the front and sends it to the toilet's exit in the
	/// Exiting phase.
	/// </summary>
	public void SetToiletExit() {
		curToiletAction = toiletAction.Exiting;
		agent.isStopped = false;
		destinationPosition = curPortoProp.lineExit.position;
		agent.SetDestination (curPortoProp.lineExit.position);
		goingThroughPoints = true;
	}

	public void SetATMExit() {
		curATMAction = atmAction.Exiting;
		agent.isStopped = false;
		destinationPosition = curATMProp.lineExit.position;
		agent.SetDestination (curATMProp.lineExit.position);
		goingThroughPoints = true;
	}

	public void SetFoodExit() {
		curFoodAction = foodAction.Exiting;
		agent.isStopped = false;
		destinationPosition = curVendProp.lineExit.position;
		agent.SetDestination (curVendProp.lineExit.position);
		goingThroughPoints = true;
	}


	/// <summary>
	/// Drops every target reference and picks the next goal. The NPC goes to the pendulum stage's
	/// areas if that stage is breaking down, and to a random place otherwise. It frees no line spot
	/// itself.
	/// </summary>
	public void ResetRandom() {

		curVendProp = null;
		curATMProp = null;
		curPortoProp = null;
		npcIsInLine = false;
		emoScript.checkingStatistics = true;

		npcMotorScript.cateringToNeeds = false;
		npcMotorScript.didReset = true;

		curAction = actionType.random;

		if (CheckIfDoingEvent ()) {
			npcMotorScript.AlertNPCToStage (festMan.stageInfo_Pendulum.AreasToGoTo);
		} else {
			npcMotorScript.SetRandomPlace ();
		}
	}

	/// <summary>
	/// False when festMan or its pendulum stage is missing, so a random place is the fallback.
	/// </summary>
	private bool CheckIfDoingEvent() {
		bool stageEvent = false;

		if (festMan && festMan.stageInfo_Pendulum && festMan.stageInfo_Pendulum.stageBreakingDown) {
			stageEvent = true;
		}

		return stageEvent;
	}
}
