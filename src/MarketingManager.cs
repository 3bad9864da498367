using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The marketing panel: the day's spend on social media, street teams and television, one slider
/// each. The spend raises BeginFestival's attendance and is charged at the end of the day.
/// </summary>
public class MarketingManager : MonoBehaviour
{
    public static float socialVal;
    public static float streetVal;
    public static float teleVal;

    [Header("Sliders")]
    public Slider socialSlider;
    public Slider streetSlider;
    public Slider teleSlider;

    [Header("Amounts")]
    public Text socialText;
    public Text streetText;
    public Text teleText;

    void Start()
    {
        ChangeSocial(socialSlider.value);
        ChangeStreet(streetSlider.value);
        ChangeTele(teleSlider.value);
    }

    /// <summary>
    /// The social slider's On Value Changed. Each slider keeps its spend within its own range.
    /// </summary>
    public void ChangeSocial(float amount)
    {
        socialVal = Spend(socialSlider, socialText, amount);
    }

    public void ChangeStreet(float amount)
    {
        streetVal = Spend(streetSlider, streetText, amount);
    }

    public void ChangeTele(float amount)
    {
        teleVal = Spend(teleSlider, teleText, amount);
    }

    float Spend(Slider slider, Text amountText, float amount)
    {
        slider.value = amount;
        amountText.text = "$ " + slider.value.ToString();
        return slider.value;
    }
}
