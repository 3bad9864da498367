using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crowd's mood: the attendees present, and their mean happiness, which is the festival's
/// satisfaction and goes into the save.
/// </summary>
public class EmotionManager : MonoBehaviour
{
    public static float curSatisfactionAmt = 1f;

    [Header("Crowd")]
    public List<CharacterEmotion> crowdEmotions = new List<CharacterEmotion>();

    public void RefreshEmotionList()
    {
        crowdEmotions.Clear();
        crowdEmotions.AddRange(FindObjectsOfType<CharacterEmotion>());

        if (crowdEmotions.Count > 0)
        {
            float total = 0f;
            foreach (CharacterEmotion emotion in crowdEmotions)
            {
                total += emotion.happinessLevel;
            }
            curSatisfactionAmt = total / crowdEmotions.Count;
        }
        SaveManager.festivalSatisfaction = curSatisfactionAmt;
    }
}
