/*
 * Keeps the report panel current. Other code calls the static Update methods whenever an event
 * happens; each one bumps or reads a counter and rewrites its label through the single instance
 * held in reportMan. Attendance updates also check the first-1000 ticket revenue award, and once
 * the number who left reaches the attendee total, the random events are ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportsManager : MonoBehaviour {

	public static ReportsManager reportMan = null;
	public static int concessionMoneyMade; // Concession money amount

	public Text concessionEarningsText;
	public FestivalManager festMan;
	public PlayerManager playerMan;
	public Text curAttendeesText;
	public Text ticketEarningsText;
	public Text whoopAmtText;
	public int whoopAmounts;
	public int amountWhoLeft;
	public Text amountWhoLeftText;
	public static int portosUsed;
	public Text portoText;
	public static int atmsUsed;
	public Text atmText;


	void Start(){

		// Every static method goes through reportMan, so none of them may run before this Start
		// has set it.
		reportMan = this;



	}


	public static void UpdateConcessionMoney(){

		reportMan.concessionEarningsText.text = "Concessions: $ " + concessionMoneyMade.ToString();
	}


	public static void UpdateAttendees(){
		reportMan.curAttendeesText.text = "Attendees: " + FestivalManager.totalAttendeePopulation.ToString();
		reportMan.ticketEarningsText.text = "Ticket Sales: $ " + 
			(FestivalManager.totalAttendeePopulation * reportMan.festMan.mTicketRegularPrice).ToString();

		// For example, 400 attendees at a price of 2.5 round to 1000, which grants the award
		// unless its flag is already set.
		int rev = Mathf.RoundToInt(FestivalManager.totalAttendeePopulation * reportMan.festMan.mTicketRegularPrice);

		if(!AwardManager.gaveFirst1000Profit){
			if(rev >= 1000){
				AwardManager.GiveAward("First1000Profit");
			}
		}
	}


	// When someone gets whooped
	public static void UpdateWhoops(){
		reportMan.whoopAmounts += 1;
		reportMan.whoopAmtText.text = "Whoops: " + reportMan.whoopAmounts.ToString();
	}

	public static void UpdateAmountWhoLeft(){
		reportMan.amountWhoLeft += 1;
		reportMan.amountWhoLeftText.text = "Amount Who Left: " + reportMan.amountWhoLeft.ToString();

		// With 0 attendees, the very first leaver already meets this test and ends the events.
		if(reportMan.amountWhoLeft >=  FestivalManager.totalAttendeePopulation){

			RandomEvents.EndRandomEvents();

		}
	}

	public static void UpdatePortosUsed(){
		portosUsed += 1;
		reportMan.portoText.text = "Portos Used: " + portosUsed.ToString();
	}

	public static void UpdateATMsUsed(){
		atmsUsed += 1;
		reportMan.atmText.text = "ATMs Used: " + atmsUsed.ToString();
	}





}
