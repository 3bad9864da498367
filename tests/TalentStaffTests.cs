/*
 * Checks hiring and booking acts, staff counts, marketing spend and act multipliers on a
 * finished-tutorial game. Hiring takes the act's cost and saves it at once. Booking an act into a
 * stage slot goes through the timeline tile, the pick list and the set button. Staff counts live
 * in static fields and PlayerPrefs and come back after a restart. Marketing is stored when set but
 * charged only when the day ends.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// Talent, staff, marketing, and the rules they rest on.
    /// </summary>
    public class TalentStaffTests
    {
        /// <summary>
        /// Counts active objects with the tag: NPC_Police for security, NPC_Maintainence for
        /// beveragegirl staff.
        /// </summary>
        static int Count(string tag)
        {
            return GameObject.FindGameObjectsWithTag(tag).Length;
        }

        [Fact]
        public void AnActIsHiredForItsCostAndBookedIntoAStageSlot()
        {
            using (Game game = Game.TutorialDone())
            {
                TimelineCoordinator timeline = Game.Fest.timeCoord;
                Game.StageWithActs();
                timeline.SelectATalent(0);
                Assert.True(timeline.hireScript.hireScreen.activeSelf);
                Assert.Equal("Anybody Killa", timeline.hireScript.talentNameText.text);
                Program.Press("HireButton");
                // Act 0 costs 2000, taken from the 80000 a finished tutorial leaves.
                Assert.Equal(80000 - 2000, PlayerManager.mCurrentCash);
                Assert.True(timeline.talentBought[0]);

                // Choosing the first Pendulum slot opens the pick list. Pick0 selects hired act 0
                // and SetTalentButton books it.
                timeline.SelectTilelineTile(timeline.stage3Images[0].GetComponent<CurrentEventTime>());
                Assert.True(timeline.talScrollBox.activeSelf);
                Program.Press("Pick0");
                Program.Press("SetTalentButton");

                StageInformation stage = Game.Fest.stageInfo_Pendulum;
                Assert.Equal("Band", stage.eventTimeStrings[0]);
                Assert.Equal(0, stage.eventBandNumber[0]);
                Assert.Equal("Anybody Killa", timeline.stage3Texts[0].text);
                Assert.False(timeline.stage3Images[0].interactable);
                Assert.True(FestivalManager.hasBand);
                Assert.Equal(1f, TimelineCoordinator.Global_BandMultiplier);

                // Confirming the second slot without picking an act books nothing.
                timeline.SelectTilelineTile(timeline.stage3Images[1].GetComponent<CurrentEventTime>());
                Program.Press("SetTalentButton");
                Assert.False(timeline.stage3TimeUsed[1]);
                // The hire is already written to the player save.
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                Assert.True((bool)data["talentsBought"][0]);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void StaffCountsAreSavedWithTheirDailyCostAndKeptOnTheNextStart()
        {
            using (Game game = Game.TutorialDone())
            {
                EmployeeManager staff = Game.Find<EmployeeManager>();
                staff.IncreaseEmployee("security");
                staff.IncreaseEmployee("security");
                staff.IncreaseEmployee("beveragegirl");
                staff.IncreaseEmployee("janitor");
                // Two guards at $100 a day each show $200, and the count is also written to
                // PlayerPrefs.
                Assert.Equal("Day: $200", staff.empValueCostDayText_Security.text);
                Assert.Equal(2, PlayerPrefs.GetInt("EmployeeSecurity", 0));
                Assert.Equal(2, Count("NPC_Police"));
                Assert.Equal(1, Count("NPC_Maintainence"));
                game.AssertNoErrors();

                // Restart reads the counts back and respawns the NPCs; a further hire adds one
                // more.
                using (Game again = game.Restart())
                {
                    Assert.Equal(2, EmployeeManager.employeeSecurityAmt);
                    Assert.Equal(1, EmployeeManager.employeeJanitorAmt);
                    Assert.Equal(2, Count("NPC_Police"));
                    Game.Find<EmployeeManager>().IncreaseEmployee("security");
                    Assert.Equal(3, Count("NPC_Police"));
                    again.AssertNoErrors();
                }
            }
        }

        [Fact]
        public void MarketingSpendRaisesTheDaysAttendanceAndIsChargedAtDayEnd()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.StageWithActs(0);
                // The spend is stored at once but charged only when the day ends.
                Game.Find<MarketingManager>().ChangeSocial(10000);
                Assert.Equal(10000f, MarketingManager.socialVal);
                Game.Fest.StartFestival();
                game.Run(5);
                Assert.True(FestivalManager.StartedFestival);
                Assert.Equal(51, FestivalManager.totalCrowd);

                // Adding a day takes the 10000 marketing spend off the cash.
                int cash = PlayerManager.mCurrentCash;
                FestivalManager.AddDayToFestival();
                Assert.Equal(cash - 10000, PlayerManager.mCurrentCash);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AnActsMultiplierCountsOnceAndBandsAndComediansCountApart()
        {
            using (Game game = Game.TutorialDone())
            {
                // Act 0 appears twice, but its multiplier of 1 and its 2000 cost count once. Act
                // 10 adds 2 to the band multiplier, and comedian act 11 sets the comedian
                // multiplier to 0.5.
                Game.StageWithActs(0, 0, 10, 11);
                Assert.Equal(1f + 2f, TimelineCoordinator.Global_BandMultiplier);
                Assert.Equal(0.5f, TimelineCoordinator.Global_ComedianMultiplier);
                Assert.Equal(2000 + 7000 + 1500, TimelineCoordinator.totalBandCosts);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AnUnaffordableActOpensNoHireScreen()
        {
            using (Game game = Game.TutorialDone())
            {
                TimelineCoordinator timeline = Game.Fest.timeCoord;
                // One below act 0's 2000 cost shows the not-enough-money notice instead of the
                // hire screen.
                PlayerManager.mCurrentCash = 1999;
                timeline.SelectATalent(0);
                Assert.True(timeline.notEnoughMoney.activeSelf);
                Assert.False(timeline.hireScript.hireScreen.activeSelf);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void StaffComeAndGoWithTheirCountsWhichAreNeverSavedBelowZero()
        {
            using (Game game = Game.TutorialDone())
            {
                EmployeeManager staff = Game.Find<EmployeeManager>();
                staff.IncreaseEmployee("security");
                staff.IncreaseEmployee("security");
                // Removing one of two guards despawns one, which is gone after a short run of
                // frames.
                staff.DecreaseEmployee("security");
                game.Run(0.1f);
                Assert.Equal(1, Count("NPC_Police"));

                // Decreasing a zero count saves 0, never a negative count. A -1 here would mean
                // the key is absent.
                staff.DecreaseEmployee("beveragegirl");
                staff.DecreaseEmployee("janitor");
                Assert.Equal(0, PlayerPrefs.GetInt("EmployeeBevGirl", -1));
                Assert.Equal(0, PlayerPrefs.GetInt("EmployeeJanitor", -1));
                // A beveragegirl is tagged NPC_Maintainence, so one hire gives one such object.
                staff.IncreaseEmployee("beveragegirl");
                Assert.Equal(1, EmployeeManager.employeeBevGirlAmt);
                Assert.Equal(1, Count("NPC_Maintainence"));
                game.AssertNoErrors();
            }
        }
    }
}
