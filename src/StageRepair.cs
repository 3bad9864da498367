/*
 * Passes a repair request on to the linked StageInformation, whose RepairStage does all the
 * checks.
 */
using UnityEngine;

public class StageRepair : MonoBehaviour
{
    public StageInformation stageInfo;

    public void RepairStage()
    {
        stageInfo.RepairStage();
    }
}
