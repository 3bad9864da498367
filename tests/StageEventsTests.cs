/*
 * Checks stage wear, breakdown and repair, random events and music changes by running a
 * finished-tutorial game for set spans of seconds. Stages are booked with acts and a festival is
 * started so bands play. Health is then forced low to cause a breakdown, and the alert panel,
 * repair marker and maintenance NPCs are inspected. Random events are awaited by polling until
 * their alert shows; security NPCs answer them.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// Stage wear and repair, random events, and the rules they rest on.
    /// </summary>
    public class StageEventsTests
    {
        /// <summary>
        /// Books the same act into all 12 slots so the stage keeps playing for the whole evening.
        /// </summary>
        static int[] AllEvening(int act)
        {
            return Enumerable.Repeat(act, 12).ToArray();
        }

        [Fact]
        public void APlayingStageWearsOutAndStageCrewRepairIt()
        {
            using (Game game = Game.TutorialDone())
            {
                StageInformation stage = Game.StageWithActs(AllEvening(0));
                RandomEvents events = Game.Find<RandomEvents>();
                Game.Fest.StartFestival();
                // Wear starts once a band is playing, and 5 s is enough for it to begin.
                game.Run(5);
                Assert.True(stage.stageBreakingDown);
                float health = stage.mStageHealth;
                game.Run(1);
                Assert.True(stage.mStageHealth < health);

                // A near-zero health breaks the stage within 5 s. This hides the band, shows the
                // repair marker and the alert, and gives the first-breakdown award.
                stage.mStageHealth = 0.05f;
                game.Run(5);
                Assert.True(stage.stageRepairMarker.activeSelf);
                Assert.False(stage.bandObject.activeSelf);
                Assert.Equal("Pendulum is broken down. Send maintanence!", events.alertText.text);
                Assert.True(events.needMtnText.activeSelf);
                Assert.True(AwardManager.gaveFirstStageBreakdown);
                // The alert hides on its own after a further 5 s.
                game.Run(5);
                Assert.False(events.alertObj.activeSelf);

                // Hiring a beveragegirl adds the maintenance NPC that can answer the repair.
                Game.Find<EmployeeManager>().IncreaseEmployee("beveragegirl");
                NPCWander crew = Object.FindObjectOfType<NPCWander>();
                Vector3 marker = stage.stageRepairMarker.transform.position;
                // Clicking the marker restores full health at once. The crew member then walks to
                // the repair position within 15 s.
                Program.Click(marker.x, marker.z);
                Assert.Equal(1f, stage.mStageHealth);
                Assert.False(stage.stageRepairMarker.activeSelf);
                Assert.True(crew.doingMaintainence);
                game.Run(15);
                Assert.True(Vector3.Distance(crew.transform.position, stage.repairMainManPosition.position) < 2f);

                // With two crew members and a second breakdown, the send button dispatches only
                // one of them.
                Game.Find<EmployeeManager>().IncreaseEmployee("beveragegirl");
                game.Run(10);
                stage.mStageHealth = 0.05f;
                game.Run(5);
                Program.Press("SendMaintenanceButton");
                Assert.Equal(1, Object.FindObjectsOfType<NPCWander>().Count(w => w.doingMaintainence));
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void SecuritySentToARandomEventFreesTheStoppedAttendee()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.StageWithActs(0);
                Game.Find<EmployeeManager>().IncreaseEmployee("security");
                RandomEvents events = Game.Find<RandomEvents>();
                Game.Fest.StartFestival();
                // Polls in 0.5 s steps for up to 40 s until an event alert appears. The attendee
                // caught in the event is the single NPCIssue.
                for (int i = 0; i < 80 && !events.alertObj.activeSelf; i++)
                {
                    game.Run(0.5f);
                }
                Assert.True(events.SendHelpBtn.gameObject.activeSelf);
                NPCIssue issue = Object.FindObjectsOfType<NPCIssue>().Single();
                Assert.True(issue.agent.isStopped);
                Assert.Equal(events.alertText.text, issue.charEmotion.curActionText);

                // Sending help closes the alert and the attendee's exclamation. Once the guard
                // finishes within 30 s, the attendee's agent moves again.
                Program.Press("SendHelpButton");
                Assert.False(events.alertObj.activeSelf);
                Assert.False(issue.exclamationAlert.activeSelf);
                NPCWander guard = Object.FindObjectOfType<NPCWander>();
                Assert.True(guard.doingPolicework);
                game.Run(30);
                Assert.False(guard.doingPolicework);
                Assert.False(issue.agent.isStopped);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ABrokenStageStartsNoBandAndRepairNeedsCrew()
        {
            using (Game game = Game.TutorialDone())
            {
                StageInformation stage = Game.StageWithActs(AllEvening(0));
                Game.Fest.StartFestival();
                game.Run(5);
                stage.mStageHealth = 0.01f;
                game.Run(1);
                Assert.False(stage.bandObject.activeSelf);

                // While broken, the stage refuses a new band. Repair without crew leaves health at
                // 0 with the marker still showing.
                stage.SetBandToPlay(3);
                Assert.False(stage.bandObject.activeSelf);
                stage.RepairStage();
                Assert.Equal(0f, stage.mStageHealth);
                Assert.True(stage.stageRepairMarker.activeSelf);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void TheSameActInTheNextSlotKeepsTheMusicAndAnotherActChangesIt()
        {
            using (Game game = Game.TutorialDone())
            {
                // Act 0 fills the first two slots and act 1 the third. At hour 13 the repeated act
                // keeps Song0 playing; at hour 14 the new act switches to Song1.
                StageInformation stage = Game.StageWithActs(0, 0, 1);
                Game.Fest.StartFestival();
                game.Run(5);
                Assert.Equal("Song0", stage.audSrc.clip.name);
                float health = stage.mStageHealth;
                game.Run(8.5f);
                Assert.Equal(13, DayNightCycle.currentHourActual);
                Assert.True(stage.audSrc.isPlaying);
                Assert.Equal("Song0", stage.audSrc.clip.name);
                game.Run(8.5f);
                Assert.Equal(14, DayNightCycle.currentHourActual);
                Assert.True(stage.audSrc.isPlaying);
                Assert.Equal("Song1", stage.audSrc.clip.name);
                // Health still falls across the change of act.
                Assert.True(stage.mStageHealth < health);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ARandomEventWithNoAttendeesStopsTheSchedule()
        {
            using (Game game = Game.TutorialDone())
            {
                RandomEvents events = Game.Find<RandomEvents>();
                // The schedule starts with no attendees. The population generated 30 s later never
                // gets an event, because the schedule has already stopped.
                RandomEvents.StartRandomEventCalling();
                game.Run(30);
                Game.Fest.popGenerator.ManualGeneration();
                game.Run(200);
                Assert.False(events.alertObj.activeSelf);
                Assert.Empty(Object.FindObjectsOfType<NPCIssue>());
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void WithoutSecurityARandomEventsNoticeClosesAfterFiveSeconds()
        {
            using (Game game = Game.TutorialDone())
            {
                Game.StageWithActs(0);
                RandomEvents events = Game.Find<RandomEvents>();
                Game.Fest.StartFestival();
                for (int i = 0; i < 80 && !events.alertObj.activeSelf; i++)
                {
                    game.Run(0.5f);
                }
                Assert.True(events.needSecurityText.activeSelf);
                Assert.False(events.SendHelpBtn.gameObject.activeSelf);
                // With no security there is no send button, and the notice closes on its own
                // within the next 4.5 s.
                game.Run(4.5f);
                Assert.False(events.alertObj.activeSelf);
                game.AssertNoErrors();
            }
        }
    }
}
