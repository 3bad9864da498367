/*
 * Plays festival days through Game, which gives a fresh static state, saves in a temporary folder
 * and a finished tutorial. The tests then assert on interface text, static counters, cash and the
 * save file. Each test holds its Game in a using block, so Dispose resets the engine loop and
 * removes the folder even when an assertion fails. game.Run advances simulated seconds and
 * EngineLoop.Step advances one frame. Spawn, Hours and OnTop are small helpers for making one
 * attendee, setting the hour length and picking an attendee that a click would reach.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// A festival day, attendees, awards and reports, money whoops, and the rules they rest on.
    /// Hours are three seconds long here (a scene value), so a day passes quickly.
    /// </summary>
    public class FestivalDayTests
    {
        /// <summary>
        /// Asks the generator for exactly one attendee, runs one frame so it is set up, and takes
        /// the last CharacterEmotion found as the new one.
        /// </summary>
        static CharacterEmotion Spawn()
        {
            Game.Fest.popGenerator.totalToSpawn = 1;
            Game.Fest.popGenerator.ManualGeneration();
            EngineLoop.Step();
            return Object.FindObjectsOfType<CharacterEmotion>().Last();
        }

        static void Hours(float seconds)
        {
            Game.Find<DayNightCycle>().secondsPerHour = seconds;
        }

        [Fact]
        public void AFestivalDayWaitsThenPlaysItsShowsAndEndsChargingAndSaving()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                fest.StartFestival();
                // With no stage placed, starting only shows the no-stage popup.
                Assert.True(fest.noStagePopup.activeSelf);

                // At three seconds per hour, twelve hours take 36 seconds of game time.
                Hours(3);
                StageInformation stage = Game.StageWithActs(0);
                Game.Find<MarketingManager>().ChangeSocial(10000);
                Game.Find<EmployeeManager>().IncreaseEmployee("janitor");
                int cashAtStart = PlayerManager.mCurrentCash;
                fest.StartFestival();
                // After three seconds the festival has not begun. After two more it has, at hour
                // 12, which is when act 0 booked into slot 0 plays.
                game.Run(3);
                Assert.False(FestivalManager.StartedFestival);
                game.Run(2);
                Assert.True(FestivalManager.StartedFestival);
                Assert.Equal(12, DayNightCycle.currentHourActual);
                Assert.Equal("Rating: 1", fest.mRatingText.text);
                Assert.True(stage.audSrc.isPlaying);
                Assert.True(stage.bandObject.activeSelf);
                // The act fills one hour, so by hour 13 the band is hidden again.
                game.Run(4);
                Assert.Equal(13, DayNightCycle.currentHourActual);
                Assert.False(stage.bandObject.activeSelf);

                game.Run(35);
                // Midnight ends the day: the game pauses with timeScale 0, the log opens and the
                // day counter moves to 2.
                Assert.Equal(0, DayNightCycle.currentHourActual);
                Assert.Equal(0f, Time.timeScale);
                Assert.True(Game.Find<EmployeeManager>().mLog.activeSelf);
                Assert.Equal(2, FestivalManager.currentFestivalDay);
                // Each attendee pays a 150 ticket. For example, 30 attendees and 200 in
                // concessions earn 4700. From that the 10000 spent on social marketing and another
                // 100 are taken away.
                int earned = 150 * FestivalManager.totalAttendeePopulation + ReportsManager.concessionMoneyMade;
                Assert.Equal(cashAtStart + earned - 10000 - 100, PlayerManager.mCurrentCash);
                Assert.Equal("Money Total: $" + PlayerManager.mCurrentCash, Game.Find<EmployeeManager>().moneyMadeText.text);
                // The day's end also writes the save, whose day and cash must match the live
                // values.
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                Assert.Equal(2, (int)data["curDay"]);
                Assert.Equal(PlayerManager.mCurrentCash, (int)data["curCash"]);

                Program.Press("CloseLogButton");
                // Closing the log restores the running time scale of 1.2.
                Assert.Equal(1.2f, Time.timeScale);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AttendeesPayQueueBuyUseToiletsAndATMsAndCanBeClickedOrLeave()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.StageWithActs(0);
                // Prop type 1 goes on the default spot at (105, 85), the toilet at (65, 85) and
                // prop type 17 at (85, 45), so the three do not overlap.
                Game.BuyAndPlace(1);
                GameObject toilet = Game.BuyAndPlace(0, 65, 85);
                Game.BuyAndPlace(17, 85, 45);
                Game.Find<MarketingManager>().ChangeSocial(10000);
                int cash = PlayerManager.mCurrentCash;
                Game.Fest.StartFestival();
                game.Run(70);

                int people = FestivalManager.totalAttendeePopulation;
                Assert.True(people > 20);
                Assert.Equal("Ticket Sales: $ " + (people * 150f), ReportsManager.reportMan.ticketEarningsText.text);
                Assert.True(ReportsManager.concessionMoneyMade > 0);
                // Each stand starts with 50 of the first food, so what is still bought equals 50
                // minus what has been sold.
                Assert.Equal(50 - Game.Fest.foodMan.currentAmtsSold[0], Game.Fest.foodMan.currentFoodsBought[0]);
                Assert.True(ReportsManager.portosUsed > 0);
                Assert.Equal(ReportsManager.portosUsed, toilet.GetComponentInChildrenToilet().AmtUsed);
                // Tickets alone give people * 150, and concessions can only add to that.
                Assert.True(PlayerManager.mCurrentCash >= cash + people * 150);

                // Picks an attendee that nothing covers, so the click below lands on it and its
                // name appears in the info panel.
                CharacterEmotion someone = Object.FindObjectsOfType<CharacterEmotion>().First(OnTop);
                Program.Click(someone.transform.position.x, someone.transform.position.z);
                Assert.Equal(someone.personName, Game.Fest.personInfoScript.charName.text);
                Game.Fest.CloseNPCThing();

                // A different attendee with no cash and full hunger has to find an ATM before it
                // can buy food.
                CharacterEmotion broke = Object.FindObjectsOfType<CharacterEmotion>().First(e => e.checkingStatistics && e != someone);
                broke.cashAmount = 0;
                broke.hungerLevel = 1f;
                game.Run(15);
                Assert.True(ReportsManager.atmsUsed > 0);

                // An attendee standing in a queue is skipped. With happiness at 0 the chosen one
                // should leave within two seconds and raise the leave count to 1.
                CharacterEmotion unhappy = Object.FindObjectsOfType<CharacterEmotion>().First(e => !e.GetComponent<NPCWaypoint>().npcIsInLine);
                unhappy.happinessLevel = 0f;
                game.Run(2);
                Assert.Equal("Amount Who Left: 1", ReportsManager.reportMan.amountWhoLeftText.text);
                Assert.True(unhappy.GetComponent<PopulationEngine.NPCMotor>().leftFestival);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AnAttendeeWaitsOnceWhereItStopsAndOneLeavingIsNotHeldByAShow()
        {
            using (Game game = Game.TutorialDone())
            {
                StageInformation stage = Game.StageWithActs();
                PopulationEngine.NPCMotor[] people = Enumerable.Range(0, 8).Select(i => Spawn().GetComponent<PopulationEngine.NPCMotor>()).ToArray();
                foreach (PopulationEngine.NPCMotor person in people)
                {
                    // Setting the hunger and bladder rates to zero keeps needs from changing
                    // destinations during the checks.
                    person.mEmotionScript.hungerRate = 0f;
                    person.mEmotionScript.bladderRate = 0f;
                }
                PopulationEngine.NPCMotor walker = people[0];
                Vector3 heading = walker.agent.destination;
                // Waits, for at most 2000 frames, until the walker has picked a new destination
                // twice.
                for (int changes = 0, frame = 0; changes < 2 && frame < 2000; frame++)
                {
                    EngineLoop.Step();
                    if (walker.agent.destination != heading)
                    {
                        changes++;
                        heading = walker.agent.destination;
                    }
                }
                // After that second change, 0.6 seconds more must not bring a third. The attendee
                // waits at the place where it stopped.
                game.Run(0.6f);
                Assert.Equal(heading, walker.agent.destination);

                PopulationEngine.NPCMotor leaver = people[1];
                leaver.mEmotionScript.LeaveFestival();
                // An attendee already leaving must not be sent to the show.
                stage.SendAttendeesToStage();
                Assert.False(leaver.atEvent);
                PopulationEngine.NPCMotor[] watchers = people.Skip(2).ToArray();
                bool[] waited = new bool[watchers.Length];
                // Over 500 frames, every remaining attendee has to stop at least once on its way
                // to or at the show.
                for (int frame = 0; frame < 500; frame++)
                {
                    EngineLoop.Step();
                    for (int i = 0; i < watchers.Length; i++)
                    {
                        waited[i] |= watchers[i].agent.isStopped;
                    }
                }
                Assert.All(waited, Assert.True);

                // One that is watching the show leaves. After 40 seconds both leavers are
                // deactivated, so the show does not hold it.
                PopulationEngine.NPCMotor watching = watchers.First(w => w.atEvent);
                watching.mEmotionScript.LeaveFestival();
                game.Run(40);
                Assert.False(leaver.gameObject.activeSelf);
                Assert.False(watching.gameObject.activeSelf);
                game.AssertNoErrors();
            }
        }

        /// <summary>
        /// Nothing stands above the attendee where it is, so a click there reaches it.
        /// </summary>
        static bool OnTop(CharacterEmotion person)
        {
            RaycastHit hit;
            // The screen point is built from the world x and z, the same pair Program.Click
            // receives.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(person.transform.position.x, person.transform.position.z, 0f));
            // True only when the first collider hit belongs to this attendee itself.
            return Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject == person.gameObject;
        }

        [Fact]
        public void AwardsShowForFiveSecondsUnlockTheirItemOnceAndAreSaved()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.StageWithActs(0);
                Game.Find<MarketingManager>().ChangeSocial(10000);
                Game.Fest.StartFestival();
                AwardManager awards = Game.Find<AwardManager>();
                Assert.True(awards.awardPopupBox.activeSelf);
                Assert.Equal("Congratulations on your new festival!", awards.awardTextDescription.text);
                // The start award's popup is hidden after 4.5 more seconds.
                game.Run(4.5f);
                Assert.False(awards.awardPopupBox.activeSelf);

                game.Run(20);
                PlayerManager player = Game.Find<PlayerManager>();
                // The profit award unlocks stage 3 and the 25-attendee award unlocks prop 13.
                Assert.True(AwardManager.gaveFirst1000Profit);
                Assert.False(player.lockStatus_Stages[3]);
                Assert.True(AwardManager.gaveAttendees_25);
                Assert.False(player.propsLocked[13]);
                // Relocking stage 3 and running the attendee update again must leave it locked, so
                // an award's item is unlocked only once.
                player.lockStatus_Stages[3] = true;
                ReportsManager.UpdateAttendees();
                Assert.True(player.lockStatus_Stages[3]);

                SaveManager.SaveDataToDisk();
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                // Both award flags are written to the save.
                Assert.True((bool)data["gaveStartFestAwd"]);
                Assert.True((bool)data["gaveFirst1000ProfitAwd"]);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ClickingAMoneyWhoopPaysAHundredHidesItAndPlaysACoin()
        {
            using (Game game = Game.TutorialDone())
            {
                // Act 0 is booked into the first two slots, so there is a show to make attendees
                // happy.
                Game.StageWithActs(0, 0);
                Game.Fest.StartFestival();
                game.Run(14);
                CharacterEmotion happy = Object.FindObjectsOfType<CharacterEmotion>().First(e => e.moneyWhoop.activeSelf);
                Assert.Contains("Whoops: ", ReportsManager.reportMan.whoopAmtText.text);
                int cash = PlayerManager.mCurrentCash;
                Vector3 at = happy.moneyWhoop.transform.position;
                // Holding the mouse down over the whoop for one frame collects it: cash rises by
                // 100, the whoop hides and a coin sprite appears.
                EngineLoop.SetMouse(at.x, at.z, true);
                EngineLoop.Step();
                Assert.Equal(cash + 100, PlayerManager.mCurrentCash);
                Assert.False(happy.moneyWhoop.activeSelf);
                Assert.NotNull(Game.Find<PlayCoinSprite>());
                game.AssertNoErrors();
            }
        }

        [Theory]
        [InlineData(0f, 10, 1)]
        [InlineData(46302f, 200, 2)]
        [InlineData(95034f, 400, 3)]
        [InlineData(168150f, 700, 4)]
        [InlineData(265630f, 1100, 4)]
        [InlineData(411850f, 1700, 5)]
        public void AttendanceFollowsTheEquationAndItsRatingBand(float marketing, int attendance, int rating)
        {
            using (Game game = Game.TutorialDone())
            {
                // The band multiplier is fixed at 1 and socialVal is set directly, so the crowd
                // depends only on the marketing value in each row.
                TimelineCoordinator.Global_BandMultiplier = 1f;
                MarketingManager.socialVal = marketing;
                FestivalManager.BeginFestival();
                // Six marketing values pin the attendance curve. Crowds of 700 and 1100 both fall
                // in rating 4.
                Assert.Equal(attendance, FestivalManager.totalCrowd);
                Assert.Equal("Rating: " + rating, Game.Fest.mRatingText.text);
                game.AssertNoErrors();
            }
        }

        /// <summary>
        /// Each wealth level has a price ceiling. Wealth 8 buys at 12 but not at 13, wealth 3 buys
        /// at 6 but not at 7.
        /// </summary>
        [Theory]
        [InlineData(8, 12, true)]
        [InlineData(8, 13, false)]
        [InlineData(4, 9, true)]
        [InlineData(7, 10, false)]
        [InlineData(3, 6, true)]
        [InlineData(3, 7, false)]
        public void AttendeesBuyUpToTheirWealthsPriceCeiling(int wealth, int price, bool buys)
        {
            using (Game game = Game.TutorialDone())
            {
                GameObject stand = Game.BuyAndPlace(1);
                VendorProperties vendor = stand.GetComponentInChildrenVendor();
                vendor.foodPrice = price;
                CharacterEmotion person = Spawn();
                person.npcWealth = wealth;
                // With 50 cash and full hunger, only the price ceiling decides. For wealth 8 at
                // price 12 the vendor makes 12, the attendee keeps 38 and its hunger drops.
                person.cashAmount = 50;
                person.hungerLevel = 1f;
                game.Run(25);

                Assert.Equal(buys ? price : 0, vendor.MoneyMade);
                Assert.Equal(buys ? 50 - price : 50, person.cashAmount);
                Assert.Equal(buys, person.hungerLevel < 1f);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AQueuesSpotsAreTakenInOrderAndFreed()
        {
            using (Game game = Game.TutorialDone())
            {
                GameObject stand = Game.BuyAndPlace(1);
                VendorProperties vendor = stand.GetComponentInChildrenVendor();
                CharacterEmotion first = Spawn();
                CharacterEmotion second = Spawn();
                foreach (CharacterEmotion person in new[] { first, second })
                {
                    person.cashAmount = 50;
                    person.npcWealth = 8;
                    person.hungerLevel = 1f;
                }
                game.Run(10.5f);
                // Two hungry attendees fill the first two of the stand's three queue spots in
                // order.
                Assert.Equal(new[] { true, true, false }, vendor.lineSpotsUsed);
                NPCWaypoint front = vendor.npcsInLine[0];
                NPCWaypoint back = vendor.npcsInLine[1];
                Assert.NotSame(front, back);
                game.Run(3);
                // Three seconds later the front one is served and the second moves to the front.
                Assert.Same(back, vendor.npcsInLine[0]);
                game.Run(6);
                Assert.All(vendor.lineSpotsUsed, used => Assert.False(used));
                // Once both are served every spot is free, and the stand has made two prices.
                Assert.Equal(2 * vendor.foodPrice, vendor.MoneyMade);
                game.AssertNoErrors();
            }
        }
    }

    static class ToiletExtensions
    {
        /// <summary>
        /// Finds the PortableToilet whose parent transform is the given prop. First throws if there
        /// is none.
        /// </summary>
        public static PortableToilet GetComponentInChildrenToilet(this GameObject prop)
        {
            return Object.FindObjectsOfType<PortableToilet>().First(t => t.transform.parent == prop.transform);
        }
    }
}
