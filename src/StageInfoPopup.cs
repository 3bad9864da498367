using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a clicked stage: its name and health, and its fireworks. Its fireworks button is
/// wired in the scene to FireworksHelper.DoFireWorks with this popup.
/// </summary>
public class StageInfoPopup : MonoBehaviour
{
    [Header("Stage")]
    public StageInformation stageInfo;
    public GameObject[] mFireworks;

    [Header("UI")]
    public Text stageNameText;
    public Text stageHealthText;

    void Update()
    {
        if (stageInfo)
        {
            stageNameText.text = stageInfo.stageName;
            stageHealthText.text = "Health: " + Mathf.RoundToInt(stageInfo.mStageHealth * 100f).ToString() + "%";
        }
    }

    /// <summary>
    /// Sets off the stage's fireworks.
    /// </summary>
    public void StartTheFireworks()
    {
        foreach (GameObject fw in mFireworks)
        {
            fw.SetActive(true);
        }
    }
}
