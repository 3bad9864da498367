/*
 * xUnit tests that drive the festival building game through the Game harness, each inside a using
 * block on Game.TutorialDone() so the game is disposed after it. Each test calls manager methods
 * directly and simulates clicks and drags through Program. It then checks static state such as
 * PlayerManager.mCurrentCash and FestivalManager flags, along with tile occupancy, tags, UI
 * windows and the JSON save files. Cash checks in these tests count from 95000. Every test ends
 * with game.AssertNoErrors, so any error the game logs fails it even when the other checks pass.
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
    /// Building, stages, moving and selling, vendor prices, tickets, and the rules they rest on.
    /// New props appear on tile (10, 8), at (105, 85).
    /// </summary>
    public class BuildingTests
    {
        /// <summary>
        /// Tiles are stored row by row, so tile (i, j) sits at index j * TownScene.TilesX + i. For
        /// example, Tile(12, 8) reads index 8 * TilesX + 12.
        /// </summary>
        static TileProperty Tile(int i, int j)
        {
            return Game.Find<GridTiles>().tiles[j * TownScene.TilesX + i];
        }

        [Fact]
        public void ABoughtPropIsChargedDraggedAndPlacedOnItsTile()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                fest.OpenConstructWindow();
                Assert.True(fest.ConstructWindow.activeSelf);
                fest.SetVendor(1);
                // Buying charges at once, before the prop is placed: 1500 comes off the 95000. The
                // purchase is flagged in slot 0 of vendorsPurchased, one below the vendor number
                // passed to SetVendor.
                Assert.Equal(95000 - 1500, PlayerManager.mCurrentCash);
                Assert.True(fest.foodMan.vendorsPurchased[0]);
                GameObject stand = fest.mObjToRotate.gameObject;

                // The held stand spawns on tile (10, 8) at (105, 85). Dragging it to (125, 85)
                // moves it 20 units along x onto tile (12, 8), and it stays at height 0.
                Program.Drag(105, 85, 125, 85);
                Assert.Equal(new Vector3(125, 0, 85), stand.transform.position);
                // Confirming tags the stand Vendor and marks tile (12, 8) as used, with objectOn
                // set to 1, the vendor number. The spawn tile is left free.
                fest.DoneSettingVendor();

                Assert.Equal("Vendor", stand.tag);
                Assert.True(Tile(12, 8).tileUsed);
                Assert.Equal(1, Tile(12, 8).objectOn);
                Assert.False(Tile(10, 8).tileUsed);
                // Placing prop 12 raises the static currentTrashCanCount, so it reads 1 after one
                // such prop.
                Game.BuyAndPlace(12);
                Assert.Equal(1, FestivalManager.currentTrashCanCount);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AStageIsBoughtOncePlacedAndClickedForItsPopup()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                UpgradesManager upgrades = Game.Find<UpgradesManager>();
                upgrades.BuyAStage(2);
                // Stage 2 costs 15000, taking the 95000 down to 80000. It is the Pendulum stage,
                // and its timetable slots are stage3Images, not stage1Images.
                Assert.Equal(80000, PlayerManager.mCurrentCash);
                StageInformation stage = fest.stageInfo_Pendulum;
                Program.Drag(115, 105, 115, 125);
                fest.DoneSettingStage();

                Assert.Equal("Stage", stage.tag);
                Assert.True(fest.hasStage);
                Assert.True(fest.timeCoord.stage3Images[0].interactable);
                Assert.False(fest.timeCoord.stage1Images[0].interactable);
                // A second purchase of the same stage is refused: the notEnoughMoney window shows
                // and the cash stays at 80000.
                upgrades.BuyAStage(2);
                Assert.True(upgrades.notEnoughMoney.activeSelf);
                Assert.Equal(80000, PlayerManager.mCurrentCash);

                // Clicking the stage at the spot it was dragged to opens the stage popup, bound to
                // that same StageInformation.
                Program.Click(115, 125);
                Assert.True(fest.mStageInfo.activeSelf);
                Assert.Same(stage, fest.mStageInfo.GetComponent<StageInfoPopup>().stageInfo);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AMovedPropTakesTheNewTileAndASoldOneIsRefundedAndFreesIt()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                Game.BuyAndPlace(1);
                // The click opens the vendor popup. EditObjectPlacement then picks the stand up
                // again, so the same drag and confirm used for a new prop moves it and frees tile
                // (10, 8).
                Program.Click(105, 85);
                fest.tileManager.EditObjectPlacement();
                Program.Drag(105, 85, 125, 85);
                fest.DoneSettingVendor();
                Assert.False(Tile(10, 8).tileUsed);
                Assert.True(Tile(12, 8).tileUsed);
                fest.CloseVendPopup();

                Program.Click(125, 85);
                fest.tileManager.StartSellObject();
                Assert.True(fest.tileManager.sellObjWindow.activeSelf);
                fest.tileManager.SellItem();

                // Selling refunds half of the 1500 price, 750, frees the tile and clears the
                // purchase flag. The tile save file then lists no used tile.
                Assert.Equal(95000 - 1500 + 750, PlayerManager.mCurrentCash);
                Assert.False(Tile(12, 8).tileUsed);
                Assert.False(fest.foodMan.vendorsPurchased[0]);
                JObject tiles = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_TileSave.json")));
                Assert.DoesNotContain(tiles["tileProps"], t => (bool)t["tileObjectUsed"]);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AVendorPriceMovesByOneWithinOneToAThousand()
        {
            using (Game game = Game.TutorialDone())
            {
                GameObject stand = Game.BuyAndPlace(1);
                Program.Click(105, 85);
                TilePropInfo info = Game.Fest.tilePropInfoScript;
                Assert.True(Game.Fest.vendPopup.activeSelf);
                VendorProperties vendor = stand.GetComponentInChildrenVendor();
                // Price steps are one. Ten steps down stop at the floor of 1, one step up gives 2,
                // and 1200 steps up stop at the ceiling of 1000, shown as $1000.
                for (int i = 0; i < 10; i++)
                {
                    info.vendPriceEditScript.DecreaseItemCost();
                }
                Assert.Equal(1, vendor.foodPrice);
                info.vendPriceEditScript.IncreaseItemCost();
                Assert.Equal(2, vendor.foodPrice);
                for (int i = 0; i < 1200; i++)
                {
                    info.vendPriceEditScript.IncreaseItemCost();
                }
                Assert.Equal(1000, vendor.foodPrice);
                Assert.Equal("$1000", info.vendPriceEditScript.itemCostText.text);
                // After 0.1 seconds of running, the popup shows a fresh vendor with inventory 50
                // and no money made.
                game.Run(0.1f);
                Assert.Equal("Inventory: 50", info.inventoryVendUI.text);
                Assert.Equal("Money Made: $0", info.moneyMadeVendUI.text);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void TicketPricesStepByTenWithinOneToAThousandAndSetTheMultiplier()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                // Steps are ten but clamp at 1, so twenty steps down reach 1 and one step up then
                // gives 11, not 10.
                for (int i = 0; i < 20; i++)
                {
                    fest.DecreaseRegularTicketCost();
                }
                Assert.Equal(1f, fest.mTicketRegularPrice);
                fest.IncreaseRegularTicketCost();
                Assert.Equal("$11", fest.mTicketInput.text);
                for (int i = 0; i < 200; i++)
                {
                    fest.IncreaseRegularTicketCost();
                    fest.IncreaseCarTicketCost();
                }
                // After 200 steps up, both the regular and the car ticket sit at the 1000 ceiling.
                Assert.Equal(1000f, fest.mTicketRegularPrice);
                Assert.Equal("$1000", fest.mTicketCar.text);
                // The multiplier is checked to four decimal places against 1 + 125/7000 +
                // 1000/7000, which is about 1.1607 with both tickets at 1000.
                Assert.Equal(1f + 125f / 7000f + 1000f / 7000f, FestivalManager.Global_FestivalTicketMultiplier, 4);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void LockedOrUnaffordablePropsAndBuildingDuringAFestivalAreRefused()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                // Vendor 2 is locked in this game: the locked notifier shows and no prop is held.
                // The notifier is hidden again so the next check sees a fresh show.
                fest.SetVendor(2);
                Assert.True(fest.lockedNotifier.activeSelf);
                Assert.Null(fest.mObjToRotate);
                fest.lockedNotifier.SetActive(false);

                // With cash cut to 400, vendor 0 is refused through the same notifier, and nothing
                // is charged.
                PlayerManager.mCurrentCash = 400;
                fest.SetVendor(0);
                Assert.True(fest.lockedNotifier.activeSelf);
                Assert.Equal(400, PlayerManager.mCurrentCash);

                // While the static StartedFestival is true, the construct window is refused and
                // the cannot-construct window shows in its place.
                FestivalManager.StartedFestival = true;
                fest.OpenConstructWindow();
                Assert.True(fest.cannotConstructWindow.activeSelf);
                Assert.False(fest.ConstructWindow.activeSelf);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AUsedTileRefusesAPlacement()
        {
            using (Game game = Game.TutorialDone())
            {
                // A copy of vendor 0 is placed on the spawn tile, so the next copy, which spawns
                // there too, cannot be placed. Confirming it leaves it moving and untagged.
                Game.BuyAndPlace(0);
                Game.Fest.SetVendor(0);
                GameObject second = Game.Fest.mObjToRotate.gameObject;
                Assert.False(FestivalManager.canPlaceObject);
                Game.Fest.DoneSettingVendor();
                Assert.True(second.GetComponent<PlacingObject>().isMoving);
                Assert.NotEqual("Vendor", second.tag);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ASoldVendorStaysBoughtWhileAnotherCopyStands()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                Game.BuyAndPlace(1);
                // The second copy is placed at (125, 85). Selling it keeps the purchase flag while
                // the first copy stands, and selling the first copy clears the flag.
                Game.BuyAndPlace(1, 125, 85);

                Program.Click(125, 85);
                fest.tileManager.SellItem();
                Assert.True(fest.foodMan.vendorsPurchased[0]);
                Program.Click(105, 85);
                fest.tileManager.SellItem();
                Assert.False(fest.foodMan.vendorsPurchased[0]);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void AnAwardsUnlockLetsItsPropBeBoughtAndIsSaved()
        {
            using (Game game = Game.TutorialDone())
            {
                FestivalManager fest = Game.Fest;
                // Vendor 13 is locked until the 25Attendees award. After the award, buying it
                // costs 3000, and the saved player file is expected to hold false at entry 6 of
                // Locked_Concession.
                fest.SetVendor(13);
                Assert.True(fest.lockedNotifier.activeSelf);
                AwardManager.GiveAward("25Attendees");
                fest.SetVendor(13);
                Assert.Equal(95000 - 3000, PlayerManager.mCurrentCash);
                SaveManager.SaveDataToDisk();
                JObject data = JObject.Parse(File.ReadAllText(Game.SavePath("SELLAVIAGame_PlayerSave.Save")));
                Assert.False((bool)data["Locked_Concession"][6]);
                game.AssertNoErrors();
            }
        }
    }

    static class PropExtensions
    {
        /// <summary>
        /// Finds the VendorProperties whose transform is a direct child of the prop, searching
        /// everything FindObjectsOfType returns. First throws if no match exists.
        /// </summary>
        public static VendorProperties GetComponentInChildrenVendor(this GameObject prop)
        {
            return UnityEngine.Object.FindObjectsOfType<VendorProperties>().First(v => v.transform.parent == prop.transform);
        }
    }
}
