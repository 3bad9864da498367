/*
 * Checks the start scene's routing and the save cycle. A new game writes default values and two
 * save files. Those files are edited as JSON between runs, and a restarted game must read the
 * edits back. Resetting the game rewrites both files with defaults, deletes staff counts from
 * PlayerPrefs and returns to the menu.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// Start routing, new and saved games, reset.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// A saved non-empty player name sends the start scene to Town; an empty one sends it to
        /// Menu.
        /// </summary>
        [Theory]
        [InlineData("Ann", "Town")]
        [InlineData("", "Menu")]
        public void StartSceneRoutesByTheSavedPlayerName(string playerName, string expected)
        {
            using (Game game = new Game())
            {
                PlayerPrefs.SetString("PlayerName", playerName);
                game.Load("Start");
                Assert.Equal(expected, EngineLoop.CurrentScene);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void NewGameWritesDefaultsAndASavedGameComesBack()
        {
            // A fresh load starts with 95000 cash on day 1, 50 of every food, only the first two
            // props unlocked and the tutorial showing.
            using (Game first = new Game().Load())
            {
                Assert.Equal(95000, PlayerManager.mCurrentCash);
                Assert.Equal(1, FestivalManager.currentFestivalDay);
                Assert.All(Game.Fest.foodMan.currentFoodsBought, stock => Assert.Equal(50, stock));
                PlayerManager player = Game.Find<PlayerManager>();
                Assert.False(player.propsLocked[0]);
                Assert.False(player.propsLocked[1]);
                Assert.True(player.propsLocked[2]);
                Assert.True(Game.Fest.tutObj.activeSelf);
                Assert.True(File.Exists(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                Assert.True(File.Exists(Game.SavePath("SELLAVIAGame_TileSave.json")));

                Game.BuyAndPlace(0);
                FestivalManager.AddDayToFestival();
                Assert.Equal(2, FestivalManager.currentFestivalDay);
                first.AssertNoErrors();

                // The player save is JSON. Editing it between runs proves the restarted game reads
                // these fields back from disk.
                string save = Game.SavePath("SELLAVIAGame_PlayerSave.Save");
                JObject data = JObject.Parse(File.ReadAllText(save));
                data["didTutorial"] = true;
                data["currentFoodRevSold"][1] = 30;
                data["currentFoodAmtsSpent"][1] = 12.5f;
                File.WriteAllText(save, data.ToString());

                using (Game second = first.Restart())
                {
                    // Placing item 0 cost 500, and both that cash and day 2 came back from the
                    // save.
                    Assert.Equal(95000 - 500, PlayerManager.mCurrentCash);
                    Assert.Equal(2, FestivalManager.currentFestivalDay);
                    Assert.Equal(30, Game.Fest.foodMan.currentRevSold[1]);
                    Assert.Equal(12.5f, Game.Fest.foodMan.currentAmtSpentOnFood[1]);
                    Assert.False(Game.Fest.tutObj.activeSelf);
                    PortableToilet potty = Game.Find<PortableToilet>();
                    // The placed toilet comes back at the vendor spawn point, and exactly one tile
                    // is marked used.
                    Assert.Equal(Game.Fest.vendSpawn.position, potty.transform.parent.position);
                    Assert.Single(Game.Find<GridTiles>().tiles, t => t.tileUsed);
                    second.AssertNoErrors();
                }
            }
        }

        [Fact]
        public void ResetGameClearsTheSaveAndLoadsTheMenu()
        {
            using (Game game = new Game())
            {
                game.Load();
                Game.Find<EmployeeManager>().IncreaseEmployee("janitor");
                Game.BuyAndPlace(0);
                Game.Fest.timeCoord.SelectATalent(0);
                Game.Fest.timeCoord.HireATalent();

                Game.Fest.ResetGame();
                // The reset takes effect by loading the menu, which needs one engine step.
                EngineLoop.Step();

                Assert.Equal("Menu", EngineLoop.CurrentScene);
                // GetInt returns the -1 default only when the janitor key has been deleted.
                Assert.Equal(-1, PlayerPrefs.GetInt("EmployeeJanitor", -1));
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                // The rewritten save holds the default cash, no talents bought and no used tiles,
                // whatever was bought before the reset.
                Assert.Equal(95000, (int)data["curCash"]);
                Assert.All(data["talentsBought"], bought => Assert.False((bool)bought));
                JObject tiles = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_TileSave.json")));
                Assert.DoesNotContain(tiles["tileProps"], t => (bool)t["tileObjectUsed"]);
                game.AssertNoErrors();
            }
        }
    }
}
