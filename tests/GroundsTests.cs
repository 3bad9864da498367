/*
 * Checks dumpster filling and emptying, the garbage truck's trips, rain and mud, the Ferris wheel,
 * night camping and stage fireworks by running Game scenes and asserting on object state. RunUntil
 * advances the game in half-second steps until a condition holds and fails the test on timeout.
 * This lets the tests wait for events whose exact moment depends on movement and timers. Crowd
 * size and the hour are often set directly in the static fields so that one rule can be tested on
 * its own.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// Dumpsters and the garbage truck, weather, night camp, rides and fireworks, and the rules they
    /// rest on.
    /// </summary>
    public class GroundsTests
    {
        /// <summary>
        /// Runs in half-second steps, so a limit of 20 allows at most 40 runs. The final assertion
        /// turns a timeout into a test failure.
        /// </summary>
        static void RunUntil(Game game, System.Func<bool> done, float limit)
        {
            for (float t = 0f; t < limit && !done(); t += 0.5f)
            {
                game.Run(0.5f);
            }
            Assert.True(done());
        }

        [Fact]
        public void ADumpsterFillsWithTheCrowdAndTheTruckEmptiesItAndDrivesBack()
        {
            using (Game game = Game.TutorialDone())
            {
                DumpsterFill dumpster = Game.BuyAndPlace(16).GetComponent<DumpsterFill>();
                GarbageTruck truck = Game.Find<GarbageTruck>();
                Vector3 start = truck.transform.position;
                // A crowd of 500 is set directly, with no festival running, to drive the fill
                // rate.
                FestivalManager.totalCrowd = 500;
                game.Run(55);
                Assert.True(dumpster.trash0.activeSelf);
                Assert.False(dumpster.trash1.activeSelf);
                // Clicking the dumpster's spot opens its info panel, which reports how full it is.
                Program.Click(105, 85);
                game.Run(0.1f);
                Assert.Equal("Filled: 66%", Game.Fest.dumpsterInfoScript.dumpsterFilledText.text);

                // The dumpster fills to its second trash level, the truck sets off, and it empties
                // the dumpster below 0.1.
                RunUntil(game, () => dumpster.trash1.activeSelf, 20);
                RunUntil(game, () => truck.transform.position != start, 40);
                RunUntil(game, () => dumpster.curAmt < 0.1f, 30);
                Assert.False(dumpster.trash0.activeSelf);
                Assert.Equal(GarbageTruck.ActionType.exiting, truck.actionTypes);
                float nearestToFirstExit = float.MaxValue;
                // Follows the truck for up to 600 frames until it is back at its start, and
                // records its closest approach to the first exit point. It must pass within 10.5
                // of it.
                for (int frame = 0; frame < 600 && truck.transform.position != start; frame++)
                {
                    EngineLoop.Step();
                    nearestToFirstExit = System.Math.Min(nearestToFirstExit, Vector3.Distance(truck.transform.position, truck.exitPositions[0].position));
                }
                Assert.True(nearestToFirstExit <= 10.5f);
                RunUntil(game, () => truck.transform.position == start, 30);
                // A nearly full dumpster must make the truck leave again within ten seconds, so a
                // later call is taken after the first trip ends.
                dumpster.curAmt = 0.99f;
                RunUntil(game, () => truck.transform.position != start, 10);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void WeatherTentsTheFerrisWheelAndFireworksFollowTheirTimes()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.Find<DayNightCycle>().secondsPerHour = 3f;
                WeatherManager weather = Game.Find<WeatherManager>();
                // Rain shows together with mud on every overlay, and both clear again later.
                RunUntil(game, () => weather.mudOverlayObjects.All(m => m.activeSelf), 30);
                Assert.True(weather.rainObj.gameObject.activeSelf);
                RunUntil(game, () => weather.mudOverlayObjects.All(m => !m.activeSelf), 200);
                Assert.False(weather.rainObj.gameObject.activeSelf);

                PlayerManager.UnlockItem("Misc", 2);
                Transform wheel = Game.BuyAndPlace(10).GetComponent<FerrisWheel>().ferrisWheelObj;
                Quaternion before = wheel.rotation;
                game.Run(1);
                // The wheel turns during its first second but is still two seconds after a
                // 5.5-second ride, judged by the z component of its rotation.
                Assert.NotEqual(before.z, wheel.rotation.z);
                game.Run(4.5f);
                before = wheel.rotation;
                game.Run(2);
                Assert.Equal(before.z, wheel.rotation.z);

                CampGround camp = Game.BuyAndPlace(21).GetComponent<CampGround>();
                Game.StageWithActs(0);
                Vector3 stage = Game.Fest.stageInfo_Pendulum.transform.position;
                Program.Click(stage.x, stage.z);
                Program.Press("FireworksButton");
                Program.Press("FireworksYes");
                // Confirming fireworks at the stage's info panel switches on each firework object.
                Assert.All(Game.Fest.stageInfo_Pendulum.mFireworks, fw => Assert.True(fw.activeSelf));
                Program.Press("CloseStageInfo");

                Game.Fest.StartFestival();
                RunUntil(game, () => DayNightCycle.currentHourActual == 21, 40);
                RunUntil(game, () => camp.tentsToAppear.All(t => t.activeSelf), 10);
                // The day's end at midnight opens the log, and it is closed so the clock runs on
                // to the morning.
                RunUntil(game, () => DayNightCycle.currentHourActual == 0, 10);
                Program.Press("CloseLogButton");
                RunUntil(game, () => DayNightCycle.currentHourActual == 8, 30);
                RunUntil(game, () => camp.tentsToAppear.All(t => !t.activeSelf), 10);
                game.AssertNoErrors();
            }
        }

        [Theory]
        [InlineData(0, 0f)]
        [InlineData(50, 0.001f)]
        [InlineData(100, 0.005f)]
        [InlineData(500, 0.01f)]
        public void ADumpsterFillsAtItsCrowdBandsRate(int crowd, float perSecond)
        {
            using (Game game = Game.TutorialDone())
            {
                DumpsterFill dumpster = Game.BuyAndPlace(16).GetComponent<DumpsterFill>();
                // One frame lets the placed dumpster start before its amount is set to 0.2.
                EngineLoop.Step();
                dumpster.curAmt = 0.2f;
                FestivalManager.totalCrowd = crowd;
                float start = Time.time;
                game.Run(10);
                // The measured time is used rather than 10. With 500 people over 10 seconds the
                // amount goes from 0.2 to 0.2 + 0.01 * 10 = 0.3. With no crowd it is expected to
                // be 0, not 0.2. The check is to three decimal places.
                float expected = crowd == 0 ? 0f : 0.2f + perSecond * (Time.time - start);
                Assert.Equal(expected, dumpster.curAmt, 3);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void TheTruckEmptiesTheDumpsterItWasCalledToAndTakesNoSecondCallDuringARun()
        {
            using (Game game = Game.TutorialDone())
            {
                DumpsterFill first = Game.BuyAndPlace(16).GetComponent<DumpsterFill>();
                // The second dumpster is placed at (145, 85) so the two do not overlap.
                DumpsterFill second = Game.BuyAndPlace(16, 145, 85).GetComponent<DumpsterFill>();
                EngineLoop.Step();
                FestivalManager.totalCrowd = 500;
                first.curAmt = 0.99f;
                // The first fills within the first two seconds. At 0.01 per second, the second
                // needs about 8 seconds to reach 1.
                second.curAmt = 0.92f;
                GarbageTruck truck = Game.Find<GarbageTruck>();
                Vector3 start = truck.transform.position;
                game.Run(2);
                RunUntil(game, () => second.curAmt >= 1f, 10);
                Assert.True(first.curAmt >= 1f);
                RunUntil(game, () => truck.transform.position == start, 60);
                // The truck empties only the first dumpster. The second stays full, and even 20
                // seconds later no new trip has begun.
                Assert.True(first.curAmt < 0.3f);
                Assert.Equal(1f, second.curAmt);
                game.Run(20);
                Assert.Equal(start, truck.transform.position);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void TentsShowFromNineInTheEveningAndHideFromEightInTheMorning()
        {
            using (Game game = Game.TutorialDone())
            {
                CampGround camp = Game.BuyAndPlace(21).GetComponent<CampGround>();
                // Setting the hour directly tests the rule itself: tents are hidden at 20, shown
                // at 21, still shown at 7 and hidden again at 8.
                DayNightCycle.currentHourActual = 20;
                game.Run(10);
                Assert.All(camp.tentsToAppear, t => Assert.False(t.activeSelf));
                DayNightCycle.currentHourActual = 21;
                game.Run(10);
                Assert.All(camp.tentsToAppear, t => Assert.True(t.activeSelf));
                DayNightCycle.currentHourActual = 7;
                game.Run(10);
                Assert.All(camp.tentsToAppear, t => Assert.True(t.activeSelf));
                DayNightCycle.currentHourActual = 8;
                game.Run(10);
                Assert.All(camp.tentsToAppear, t => Assert.False(t.activeSelf));
                game.AssertNoErrors();
            }
        }
    }
}
