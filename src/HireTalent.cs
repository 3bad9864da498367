using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hire screen of one act. Its hire button is wired in the scene to
/// TimelineCoordinator.HireATalent.
/// </summary>
public class HireTalent : MonoBehaviour
{
    [Header("Hire Screen")]
    public GameObject hireScreen;
    public Text talentNameText;

    public void ShowName(int talentNumber, string name)
    {
        talentNameText.text = name;
        hireScreen.SetActive(true);
    }
}
