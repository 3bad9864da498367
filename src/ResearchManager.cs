/*
 * Runs three research meters drawn as filled images. Tokens earned through AwardAToken are spent
 * in GiveToken to add 0.1 to one meter, while Update adds 0.003 per second to every meter; both
 * paths push the values into the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchManager : MonoBehaviour {

	public int currentTokens = 25;
	public Text tokenAmountText;
	[Header("Meters")]
	public Image[] images;
	public float[] imageMeterAmounts = new float[3];
	public float[] currentProgressAmounts = new float[3];


	void Start () {
	
		// This replaces the 25 from the field initializer, so play always starts with 10 tokens.
		currentTokens = 10;
		UpdateTokenText ();
		UpdateFillAmounts ();
	}


	public void AwardAToken(){

		currentTokens += 1;
		UpdateTokenText ();
	
	}

	public void GiveToken(int curMeterToFill){

		// Give token and progress meter only if there are tokens available
		//	and only if the meter isn't full
		if (currentTokens >= 1){
		
			// The test reads the image, which Unity clamps to 1. A meter at 0.95 goes to 1.05,
			// shows as full, and then refuses further tokens.
			if(images[curMeterToFill].fillAmount < 1){
			
				imageMeterAmounts [curMeterToFill] += 0.1f;

				UpdateFillAmounts ();
				currentTokens -= 1;
				UpdateTokenText ();
			}
		}
	}

	void Update () {
		for (int i = 0; i < imageMeterAmounts.Length; i++) {

			imageMeterAmounts[i] += Time.deltaTime * 0.003f;

			UpdateFillAmounts();

		}
	}



	void UpdateTokenText(){
		tokenAmountText.text = currentTokens.ToString();
	}

	void UpdateFillAmounts(){

		for (int i = 0; i < imageMeterAmounts.Length; i++) {
			images [i].fillAmount = imageMeterAmounts [i];
		}
	}
}
