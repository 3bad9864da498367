/*
 * Shows one-off messages in a popup and unlocks items as the player reaches milestones. Other code
 * calls the static GiveAward with a type string; it writes the matching message into
 * awardTextDescription, starts the ShowAward coroutine on the instance held in awardMan, and sets
 * the flag for that type. Some types also call PlayerManager.UnlockItem with a category and an
 * index. ShowAward keeps the popup visible for five seconds, then hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script gives awards to the player for accomplishments, as well as handling any story texts.
/// </summary>
public class AwardManager : MonoBehaviour {

	public GameObject awardPopupBox; //the UI that pops up to give award
	public Text awardTextDescription;

	/// <summary>
	/// Set in Start to the scene's instance. GiveAward reaches the popup only through it, so
	/// GiveAward must not be called before that Start has run.
	/// </summary>
	public static AwardManager awardMan = null;

	//static names of bools that are given
	public static bool gaveStartFestivalAward;
	/// <summary>
	/// GiveAward only sets these static flags and never reads them. Calling it twice with the same
	/// type shows the message again and repeats any unlock.
	/// </summary>
	public static bool gaveFinishedFirstFestivalAward;
	public static bool gaveAttendees_25, gaveAttendees_50, gaveAttendees_250, gaveAttendees_500,
	gaveAttendees_1000;
	public static bool gaveFirstStageBreakdown;
	public static bool gaveFirstInventoryZero, gaveFirst1000Profit;
	public static bool showedNeedMoreBands, showedNeedTrashCans, showedNeedCampground;

	void Start() {
		awardMan = this;
	}

	/// <summary>
	/// Call this function to give an award with specified name type
	/// </summary>
	/// <param name="type">Type.</param>
	public static void GiveAward(string type) { 
		// Type strings are compared exactly and case-sensitively, and an unmatched string changes
		// nothing.
		if (type == "FirstFestivalStarted") {
			awardMan.awardTextDescription.text = "Congratulations on your new festival!";
			// The coroutine is started by its name, so renaming ShowAward would stop this call
			// from finding it at run time.
			awardMan.StartCoroutine("ShowAward");
			gaveStartFestivalAward = true;
		}
		if (type == "FirstFestivalFinished") {
			awardMan.awardTextDescription.text = "Congratulations finishing your festival!";
			awardMan.StartCoroutine("ShowAward");
			gaveFinishedFirstFestivalAward = true;
		}
		if (type == "25Attendees") {
			awardMan.awardTextDescription.text = "Congratulations on your first 25 attendees! You've unlocked the Grilled Cheese stand!";
			awardMan.StartCoroutine("ShowAward");
			gaveAttendees_25 = true;
			PlayerManager.UnlockItem("Concession", 6); //unlock the grilled cheese stand
		} 
		if (type == "50Attendees") {
			awardMan.awardTextDescription.text = "You're doing great! 50 attendees! You've unlocked the Cookie stand!";
			awardMan.StartCoroutine("ShowAward");
			gaveAttendees_50 = true;
			PlayerManager.UnlockItem ("Concession", 3); //unlock the cookie monster stand
		}
		if (type == "250Attendees") {
			awardMan.awardTextDescription.text = "Your festival has 250 visitors. You've unlocked the Super Subs stand!";
			awardMan.StartCoroutine("ShowAward");
			gaveAttendees_250 = true;
			PlayerManager.UnlockItem ("Concession", 2); //unlock the Super Subs stand
		}
		if (type == "500Attendees") {
			awardMan.awardTextDescription.text = "Your festival has 500 goers. You've unlocked the Big Top stage and Billboards!";
			awardMan.StartCoroutine("ShowAward");
			gaveAttendees_500 = true;
			// UnlockItem takes a category and an index within it. The 500Attendees and
			// 1000Attendees branches each unlock two items.
			PlayerManager.UnlockItem ("Stage", 0); //unlock the Big Top Stage
			PlayerManager.UnlockItem ("Misc", 0); //unlock the Billboard
		}
		if (type == "1000Attendees") {
			awardMan.awardTextDescription.text = "Your festival has 1000 attendees! You've unlocked the Trailer and Carousel stage!";
			awardMan.StartCoroutine("ShowAward");
			gaveAttendees_1000 = true;
			PlayerManager.UnlockItem ("Stage", 1); //unlock the Fire Trailer Stage
			PlayerManager.UnlockItem ("Misc", 11); //unlock the carousel
		}
		if (type == "FirstStageBreakdown") {
			awardMan.awardTextDescription.text = "Your stage is breaking down due to overuse, tap the exclamation to fix it!";
			awardMan.StartCoroutine("ShowAward");
			gaveFirstStageBreakdown = true;
		}
		if (type == "FirstInventoryZero") {
			awardMan.awardTextDescription.text = "A vendor has zero inventory. You need to buy more!";
			awardMan.StartCoroutine("ShowAward");
			gaveFirstInventoryZero = true;
		}
		if (type == "First1000Profit") {
			awardMan.awardTextDescription.text = "Wow, your first $1000! You unlocked the Funhouse stage!";
			awardMan.StartCoroutine("ShowAward");
			gaveFirst1000Profit = true;
			PlayerManager.UnlockItem ("Stage", 3);
		}
		if (type == "ScheduleMoreBands") {
			awardMan.awardTextDescription.text = "Remember to schedule more bands or your attendees will become unhappy!";
			awardMan.StartCoroutine("ShowAward");
			showedNeedMoreBands = true;
		}
		if (type == "YouNeedTrashCans") {
			awardMan.awardTextDescription.text = "You'll need to place trash cans around your festival.";
			awardMan.StartCoroutine("ShowAward");
			showedNeedTrashCans = true;
		}
		if (type == "YouNeedCampground") {
			awardMan.awardTextDescription.text = "Campgrounds allow more people to come! Build one!";
			awardMan.StartCoroutine("ShowAward");
			showedNeedCampground = true;
		}
	}

	/// <summary>
	/// Runs on the awardMan instance. WaitForSeconds counts scaled game time, so the five seconds
	/// stretch or shrink with Time.timeScale.
	/// </summary>
	IEnumerator ShowAward() {
		awardPopupBox.SetActive(true);
		yield return new WaitForSeconds(5f);
		awardPopupBox.SetActive(false);
	}
}
