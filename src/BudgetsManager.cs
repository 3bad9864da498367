using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets your overall budgets.
/// </summary>
public class BudgetsManager : MonoBehaviour {
	[Header("Music")]
	public Slider musicSlider;
	public Text musicTextAmt;
	[Header("Misc Talent")]
	public Slider miscSlider;
	public Text miscTextAmt;
	[Header("Food")]
	public Slider foodSlider;
	public Text FoodTextAmt;
	[Header("Insurance")]
	public Slider insurSlider;
	public Text insurTextAmt;
	[Header("Artists")]
	public Slider artistSlider;
	public Text artistTextAmt;

	/// <summary>
	/// Slider.value is clamped to the slider's min and max, so the inspector range must include
	/// these defaults or the starting amounts change.
	/// </summary>
	void Start() {
		musicSlider.value = 50500;
		miscSlider.value = 65500;
		foodSlider.value = 25500;
		insurSlider.value = 80000;
		artistSlider.value = 50000;

		// Called directly so the labels match the start values whether or not the sliders' change
		// events are wired to these methods.
		ChangeMusic();
		ChangeMiscTalent();
		ChangeFood();
		ChangeInsurance();
		ChangeArtist();
	}

	/// <summary>
	/// Modify the music budget
	/// </summary>
	public void ChangeMusic() {
		musicTextAmt.text = "$ " + musicSlider.value.ToString();
	}

	/// <summary>
	/// modify the misc budget
	/// </summary>
	public void ChangeMiscTalent() {
		miscTextAmt.text = "$ " + miscSlider.value.ToString();
	}

	/// <summary>
	/// change the food budget
	/// </summary>
	public void ChangeFood() {
		FoodTextAmt.text = "$ " + foodSlider.value.ToString();
	}

	/// <summary>
	/// change the insurance budget
	/// </summary>
	public void ChangeInsurance() {
		insurTextAmt.text = "$ " + insurSlider.value.ToString();
	}

	/// <summary>
	/// change artist budget
	/// </summary>
	public void ChangeArtist() {
		artistTextAmt.text = "$ " + artistSlider.value.ToString();
	}
}
