/*
 * Shows the stats of one of six bands in five UI text fields. Start wires each button to SetBand
 * with the matching entries of the parallel name, cost, buzz, popularity and excitement arrays, so
 * index i of every array describes the band behind button i.
 */
using UnityEngine;
using UnityEngine.UI;

public class BandManager : MonoBehaviour {
	public Button[] mBtns;
	public string[] mNames;
	public int[] mCost;
	public int[] mBuzz;
	public int[] mPop;
	public int[] mExcite;
	public Text mNameText;
	public Text mCostText;
	public Text mBuzzText;
	public Text mPopText;
	public Text mExciText;


	public BandManager(){}

	// Use this for initialization
	void Start () {
		SetBandButtons ();
	}

	/// <summary>
	/// All six arrays need at least six entries. Each lambda reads the arrays only when clicked, so
	/// it shows whatever the entries hold at that moment.
	/// </summary>
	void SetBandButtons(){

		mBtns [0].onClick.AddListener (() => SetBand(mNames[0], mCost[0], mBuzz[0], mPop[0], mExcite[0]));
		mBtns [1].onClick.AddListener (() => SetBand(mNames[1], mCost[1], mBuzz[1], mPop[1], mExcite[1]));
		mBtns [2].onClick.AddListener (() => SetBand(mNames[2], mCost[2], mBuzz[2], mPop[2], mExcite[2]));
		mBtns [3].onClick.AddListener (() => SetBand(mNames[3], mCost[3], mBuzz[3], mPop[3], mExcite[3]));
		mBtns [4].onClick.AddListener (() => SetBand(mNames[4], mCost[4], mBuzz[4], mPop[4], mExcite[4]));
		mBtns [5].onClick.AddListener (() => SetBand(mNames[5], mCost[5], mBuzz[5], mPop[5], mExcite[5]));


	}

	void SetBand(string name, int cost, int buzz, int pop, int excite){

		mNameText.text = name;
		mCostText.text = "Cost: " + cost;
		mBuzzText.text = "Buzz: " + buzz;
		mPopText.text = "Popularity: " + pop;
		mExciText.text = "Excitement: " + excite;


	}
}
