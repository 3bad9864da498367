/*
 * Fills an info panel for one selected NPC. SetValues writes the fixed fields once, picks a random
 * head sprite and shows the panel. While the panel is active, Update refreshes cash, hunger,
 * bladder, happiness and the current action every frame from the stored CharacterEmotion.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonInfo : MonoBehaviour {
	
	CharacterEmotion mEmoScript;
	
	public Slider bladderSlider, hungerSlider, funSlider;
	public Text charName, vip, wealthText, ageText, cashText, actText, sexText;

	/// <summary>
	/// These hold the last values read, so they can be seen in the Inspector.
	/// </summary>
	[SerializeField]
	float debugHunger = 0;
	[SerializeField]
	float debugBladder = 0;
	[SerializeField]
	float debugFun = 0;
	[SerializeField]
	float debugCash = 0;
	[SerializeField]
	string curAct;

	public Image headPic;
	public Sprite[] headsFemale;
	public Sprite[] headsMale;

	public void SetValues(float bladder, float hunger,string nameValue, bool isVip, CharacterEmotion motion, int age, int wealth, int curCash, string curAc, string sex) {
		mEmoScript = motion;

		wealthText.text = "Wealth: " + wealth;
		ageText.text = "Age: " + age;

		charName.text = nameValue;
		sexText.text = sex;

		// An exact match on the sex string picks from the female heads, and any other value from
		// the male heads; an empty array makes the index lookup throw.
		if (sex == "Juggalette") {
			int ran = Random.Range (0, headsFemale.Length);
			headPic.sprite = headsFemale [ran];
		} else {
			int ran = Random.Range (0, headsMale.Length);
			headPic.sprite = headsMale [ran];
		}
		
		if(isVip) {
			vip.text = "VIP:  Yes";
		} else {
			vip.text = "VIP:  No";
		}
		
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}
	
	void Update () {
		// Until SetValues has supplied a CharacterEmotion, nothing refreshes.
		if (gameObject.activeSelf && mEmoScript) {
			
			debugCash = mEmoScript.cashAmount;
			
			debugHunger = mEmoScript.hungerLevel;
			
			debugBladder = mEmoScript.bladderLevel;
			
			debugFun = mEmoScript.happinessLevel;
			
			curAct = mEmoScript.curActionText;
			
			actText.text = "Action: " + curAct;
			
			bladderSlider.value = debugBladder;
			
			hungerSlider.value = debugHunger;
			
			funSlider.value = debugFun;
			
			cashText.text = "Cash: $" + debugCash;
		}
	}
}
