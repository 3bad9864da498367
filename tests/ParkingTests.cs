/*
 * Checks parking by driving the town scene through the engine loop. A lot is placed by starting a
 * vendor placement, dragging it from the spawn point and confirming it. Cars circling the street
 * leave their waypoint loop to park once a festival has started with attendees. A refused lot
 * stays in moving state and is not counted. The last test builds a lot on its own to check its
 * fill fraction.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Festival.Tests
{
    /// <summary>
    /// Parking and traffic. A new lot appears at (65, 135); the street runs along z = 170 and the
    /// parking zone beside its entrance covers the top row from x = 5 to 45.
    /// </summary>
    public class ParkingTests
    {
        /// <summary>
        /// Placement has to start before the placed object can be read. It is confirmed only after
        /// 0.2 s of frames let the drag move it. A refused spot leaves the object moving.
        /// </summary>
        static GameObject PlaceLot(float x, float z)
        {
            Game.Fest.SetVendor(18);
            GameObject lot = Game.Fest.mObjToRotate.gameObject;
            Program.Drag(65, 135, x, z);
            EngineLoop.Run(0.2f);
            Game.Fest.DoneSettingVendor();
            return lot;
        }

        [Fact]
        public void CarsLeaveTheirLoopForTheLotAndParkOnceAFestivalHasAttendees()
        {
            using (Game game = Game.TutorialDone())
            {
                ParkingLot lot = PlaceLot(15, 155).GetComponent<ParkingLot>();
                PlaceLot(25, 155);
                Assert.Equal(2, ParkingManager.amountofparkinglots);
                // Two lots together give 100 spaces.
                Assert.Equal(100, Game.Find<ParkingManager>().amountofSpaces);
                Game.StageWithActs(0);

                Game.Fest.StartFestival();
                game.Run(40);

                SimpleTraffic[] cars = Game.Find<ParkingManager>().carToPark;
                Assert.All(cars, car => Assert.False(car.enabled));
                // Spots 5, 6 and 7 of the first lot's first eight end up taken, one spot per car.
                Assert.Equal(new[] { 5, 6, 7 }, Enumerable.Range(0, 8).Where(i => lot.spotsTaken[i]));
                Assert.All(cars, car => Assert.Contains(lot.spots, s => Vector3.Distance(s.position, car.transform.position) < 2f));
                Program.Click(15, 155);
                game.Run(0.1f);
                // Clicking the lot opens its info panel, which needs a short run of frames to fill
                // in its percentage.
                Assert.Equal("Filled: 12%", Game.Fest.parkingLotInfoScript.parkingSpacesTakenText.text);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ACarAtAWaypointOnTheFrameParkingIsFirstAskedStillParks()
        {
            using (Game game = Game.TutorialDone())
            {
                PlaceLot(15, 155);
                SimpleTraffic car = Game.Find<ParkingManager>().carToPark[0];
                // Steps single frames until a waypoint ahead lies within one frame's travel (speed
                // times frame time). The next frame then both reaches that waypoint and is the
                // first to check parking.
                while (!car.pts.Any(p => p.position.x > car.transform.position.x &&
                                         p.position.x - car.transform.position.x <= car.speed * Time.deltaTime))
                {
                    EngineLoop.Step();
                }
                // Setting these flags directly, instead of starting a real festival, means parking
                // is first asked on the very next frame.
                FestivalManager.StartedFestival = true;
                FestivalManager.totalAttendeePopulation = 1;
                game.Run(30);
                Assert.False(car.enabled);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void TheFirstLotMustStandBesideTheStreetEntrance()
        {
            using (Game game = Game.TutorialDone())
            {
                // Dragging from 65, 135 to itself leaves the lot at its spawn point, away from the
                // street.
                GameObject awayFromStreet = PlaceLot(65, 135);
                Assert.True(awayFromStreet.GetComponent<PlacingObject>().isMoving);
                // At x = 105 the lot is on the top row but outside the 5 to 45 entrance zone, so
                // it is still refused.
                Program.Drag(65, 135, 105, 155);
                game.Run(0.2f);
                Game.Fest.DoneSettingVendor();
                Assert.True(awayFromStreet.GetComponent<PlacingObject>().isMoving);
                Assert.Equal(0, ParkingManager.amountofparkinglots);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ALaterLotNeedsALotBesideIt()
        {
            using (Game game = Game.TutorialDone())
            {
                PlaceLot(15, 155);
                GameObject second = PlaceLot(205, 105);
                Assert.True(second.GetComponent<PlacingObject>().isMoving);
                // 15, 145 lies right below the first lot at 15, 155, so the second lot is
                // accepted.
                Program.Drag(205, 105, 15, 145);
                game.Run(0.2f);
                Game.Fest.DoneSettingVendor();
                Assert.False(second.GetComponent<PlacingObject>().isMoving);
                Assert.Equal(2, ParkingManager.amountofparkinglots);
                game.AssertNoErrors();
            }
        }

        [Fact]
        public void ALotsFillIsSpotsTakenOverAllItsSpots()
        {
            ParkingLot lot = new GameObject("Lot").AddComponent<ParkingLot>();
            // With 26 spots, one taken gives 1/26, about 0.0385. Spots 3 to 15 make 13 taken,
            // exactly half.
            lot.spotsTaken = new bool[26];
            lot.SetSpotTaken(3);
            Assert.True(lot.spotsTaken[3]);
            Assert.Equal(1f / 26f, lot.curPercentFilled, 4);
            for (int spot = 4; spot < 16; spot++)
            {
                lot.SetSpotTaken(spot);
            }
            Assert.Equal(0.5f, lot.curPercentFilled);
            // No Game wraps this test, so the engine state is reset by hand.
            EngineLoop.Reset();
        }
    }
}
