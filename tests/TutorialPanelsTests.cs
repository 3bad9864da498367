/*
 * Checks the tutorial and the menu panels by pressing named buttons, clicking and dragging at
 * world positions, and running frames between steps. The full tutorial test follows every step in
 * order: hiring, building a stage, booking slots, placing parking, staff and vendors. It then
 * checks that completion is saved and survives a restart. The panel test reads the text and state
 * each manager shows after single actions. Two short tests check rules: a tutorial stage advances
 * only once, and a full research meter refuses tokens.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// The tutorial, the panels, and the rules they rest on.
    /// </summary>
    public class TutorialPanelsTests
    {
        /// <summary>
        /// Presses the named buttons in the given order.
        /// </summary>
        static void Press(params string[] buttons)
        {
            foreach (string button in buttons)
            {
                Program.Press(button);
            }
        }

        /// <summary>
        /// Books an act by selecting the slot, picking the act and confirming.
        /// </summary>
        static void Book(string slot, string act)
        {
            Press(slot, act, "SetTalentButton");
        }

        [Fact]
        public void ANewGamesTutorialWalksToItsEndSavesItAndEnablesEveryControl()
        {
            using (Game game = new Game().Load())
            {
                GameTutorial tutorial = Game.Fest.tutObj.GetComponent<GameTutorial>();
                game.Run(5);
                // Hires acts 0 and 1 from the band list, then act 11 from the comedians tab, and
                // buys the Pendulum stage.
                Press("TalentMenuButton", "Hire0", "HireButton", "Hire1", "HireButton");
                game.Run(0.1f);
                Press("ComediansTab", "Hire11", "HireButton", "TutorialNext", "ConstructMenuButton", "StagesTab", "BuyPendulum",
                    "DoneStageButton", "ManageMenuButton");
                Assert.Equal(11, tutorial.currentTutorialStage);
                // Pendulum slots 12 to 14 get act 0, slot 17 gets comedian 11 and slots 19 to 21
                // get act 1. After these the tutorial is at stage 16.
                Book("Pendulum12", "Pick0");
                Book("Pendulum13", "Pick0");
                Book("Pendulum14", "Pick0");
                game.Run(0.1f);
                Book("Pendulum17", "Pick11");
                Book("Pendulum19", "Pick1");
                Book("Pendulum20", "Pick1");
                Book("Pendulum21", "Pick1");
                game.Run(0.1f);
                Assert.Equal(16, tutorial.currentTutorialStage);
                Press("TutorialButton10", "ConstructMenuButton", "TutorialNext", "BuyParkingLot");
                // The parking lot moves from its spawn at 65, 135 to 15, 155, inside the entrance
                // zone.
                Program.Drag(65, 135, 15, 155);
                game.Run(0.2f);
                Press("DoneVendorButton", "ManageMenuButton", "MarketingTab", "TutorialNext", "StaffTab");
                EmployeeManager staff = Game.Find<EmployeeManager>();
                staff.IncreaseEmployee("janitor");
                staff.IncreaseEmployee("security");
                staff.IncreaseEmployee("beveragegirl");
                // Every vendor spawns at 105, 85. The hot dog stand stays there and each later one
                // is dragged 20 further along x so none overlap. Clicking a stand opens its popup,
                // where PriceUp raises its price.
                Press("TicketsTab", "TutorialButton10", "ConstructMenuButton", "BuyHotDogStand", "DoneVendorButton");
                Program.Click(105, 85);
                Press("PriceUp", "CloseVendorPopup", "ConstructMenuButton", "BuyDrinkStand");
                Program.Drag(105, 85, 125, 85);
                Press("DoneVendorButton");
                Program.Click(125, 85);
                Press("PriceUp", "CloseVendorPopup", "ConstructMenuButton", "BuyPortaPotty");
                Program.Drag(105, 85, 145, 85);
                Press("DoneVendorButton", "ConstructMenuButton", "BuyTrashCan");
                Program.Drag(105, 85, 165, 85);
                Press("DoneVendorButton");

                // Stage 37 is the end. Reaching it saves the tutorial as done, ends tutorial mode
                // and enables every control.
                Assert.Equal(37, tutorial.currentTutorialStage);
                Assert.True(SaveManager.didTutorial);
                Assert.False(FestivalManager.isInGameTutorial);
                Assert.All(tutorial.bottomButtons, b => Assert.True(b.interactable));
                Assert.All(tutorial.miscItems, b => Assert.True(b.interactable));
                Assert.True(tutorial.startFestBtn.interactable);
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                Assert.True((bool)data["didTutorial"]);
                // The tutorial object hides itself within 8 s. It stays hidden after a restart
                // because the save records the tutorial as done.
                game.Run(8);
                Assert.False(Game.Fest.tutObj.activeSelf);
                game.AssertNoErrors();

                using (Game again = game.Restart())
                {
                    Assert.False(Game.Fest.tutObj.activeSelf);
                    again.AssertNoErrors();
                }
            }
        }

        [Fact]
        public void ThePanelsShowWhatTheirCodeSays()
        {
            using (Game game = Game.TutorialDone())
            {
                // Each panel is checked against the text its manager writes after a single action.
                Assert.Equal("$ 50500", Game.Find<BudgetsManager>().musicTextAmt.text);
                Press("Band2");
                Assert.Equal("Cost: 3000", Game.Find<BandManager>().mCostText.text);
                ResearchManager research = Game.Find<ResearchManager>();
                Assert.Equal("10", research.tokenAmountText.text);
                // Giving a token to meter 1 moves one token from the count into that meter, and
                // awarding one brings the count back to 10.
                research.GiveToken(1);
                Assert.Equal("9", research.tokenAmountText.text);
                research.AwardAToken();
                Assert.Equal(10, research.currentTokens);
                Assert.Equal("10", research.tokenAmountText.text);
                Assert.True(research.images[1].fillAmount >= 0.1f);

                Press("ManageMenuButton", "TicketsTab");
                TabMenu tabs = Game.Find<TabMenu>();
                // Index 3 is the tickets tab, and opening it hides the first tab.
                Assert.True(tabs.tabItems[3].activeSelf);
                Assert.False(tabs.tabItems[0].activeSelf);
                UIManager menus = Game.Find<UIManager>();
                // SettingsMenu toggles, so a second call closes it again.
                menus.SettingsMenu();
                Assert.True(menus.SettingsObject.activeSelf);
                menus.SettingsMenu();
                Assert.False(menus.SettingsObject.activeSelf);
                menus.MiscMenu();
                menus.CloseMisc();
                Assert.False(menus.miscPopup.activeSelf);
                // Opening a bottom menu swaps its button to the selected sprite, and closing it
                // swaps the sprite back.
                Game.Fest.OpenBottomMenu(1);
                Assert.Same(Game.Fest.selSprite, Game.Fest.bottomBtns[1].sprite);
                Game.Fest.CloseBottomMenu();
                Assert.Same(Game.Fest.regSprite, Game.Fest.bottomBtns[1].sprite);

                GameObject balloon = GameObject.Find("Balloon");
                // Dropping the balloon moves it to the drop point at height 2.
                Program.Drag(230, 150, 200, 140);
                Assert.Equal(new Vector3(200, 2, 140), balloon.transform.position);
                // Clicking 55, 55 selects the tile at column 5, row 5, whose index is the row
                // times TilesX plus the column.
                Program.Click(55, 55);
                Assert.Equal("TileSelected", Game.Find<GridTiles>().tiles[5 * TownScene.TilesX + 5].rendererProp.material.name);
                Assert.False(Game.Find<FadeOut2>().m_Image.enabled);

                // Item 0 is placed at 105, 85 and item 17 at 125, 85. Each info panel starts at
                // zero uses.
                Game.BuyAndPlace(0);
                Program.Click(105, 85);
                game.Run(0.1f);
                Assert.Equal("# Used: 0", Game.Fest.tilePortoInfoScript.amtUsedText.text);
                Game.Fest.ClosePortoProp();
                Game.BuyAndPlace(17, 125, 85);
                Program.Click(125, 85);
                game.Run(0.1f);
                Assert.Equal("# Used: 0", Game.Fest.tileATMInfoScript.amtUsedText.text);

                // Restarting reloads the Town scene exactly once.
                int loads = EngineLoop.LoadCount;
                Game.Find<PopulationEngine.RestartScene>().Restart();
                game.Run(0.1f);
                Assert.Equal(loads + 1, EngineLoop.LoadCount);
                Assert.Equal("Town", EngineLoop.CurrentScene);
                // Releasing Escape asks the engine to quit.
                EngineLoop.ReleaseKey(KeyCode.Escape);
                game.Run(0.05f);
                Assert.True(EngineLoop.QuitRequested);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ATutorialStepAdvancesOnceHoweverOftenItsConditionHolds()
        {
            using (Game game = new Game().Load())
            {
                GameTutorial tutorial = Game.Fest.tutObj.GetComponent<GameTutorial>();
                game.Run(5);
                Press("TalentMenuButton", "Hire0", "HireButton", "Hire1", "HireButton");
                game.Run(1);
                // Hiring two acts moves the tutorial to stage 3. A further second of frames, with
                // the condition still true, must not move it on again.
                Assert.Equal(3, tutorial.currentTutorialStage);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AFullResearchMeterTakesNoToken()
        {
            using (Game game = Game.TutorialDone())
            {
                ResearchManager research = Game.Find<ResearchManager>();
                // Ten tokens into meter 0 fill it and use up every token.
                for (int i = 0; i < 10; i++)
                {
                    research.GiveToken(0);
                }
                game.Run(0.1f);
                Assert.Equal(1f, research.images[0].fillAmount);
                Assert.Equal(0, research.currentTokens);
                // A token given to a full meter is kept, so the count stays at 1.
                research.AwardAToken();
                research.GiveToken(0);
                Assert.Equal(1, research.currentTokens);
                game.AssertNoErrors();
            }
        }
    }
}
