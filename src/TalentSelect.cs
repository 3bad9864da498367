/*
 * Hands this option's name, number and highlight object to the TimelineCoordinator when
 * SetCurTalent is called.
 */
using UnityEngine;

public class TalentSelect : MonoBehaviour
{
    public TimelineCoordinator coord;

    public string talName;
    public int talNumber;

    public GameObject highlight;
    public void SetCurTalent()
    {
        coord.ChooseATalent(talName, talNumber, highlight);
    }
}
