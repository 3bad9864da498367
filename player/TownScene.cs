// The host's part: builds the Town scene that Unity would load from its scene file, which is not in
// the repository. Every component type of src/ is here, wired as its code expects, with plain and
// few scene values. Fields left unset get the engine stand-in's placeholders or the one instance of
// their type; arrays, prefabs and references with several candidates are set here. Tests build the
// same scene.
using System.Collections.Generic;
using BE;
using PopulationEngine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
    /// <summary>
    /// The festival grounds: a grid of tiles with the street along its north edge, the managers and
    /// panels, and the prefabs of every prop, stage and person.
    /// </summary>
    public static class TownScene
    {
        /// <summary>
        /// Layer numbers, turned into masks by shifting: 1 &lt;&lt; TileLayer is 512, 1 &lt;&lt;
        /// PropLayer is 256 and 1 &lt;&lt; SelectorLayer is 1024. The road and the parking zone sit
        /// on IgnoreRaycastLayer, and none of the masks built here includes that layer.
        /// </summary>
        public const int IgnoreRaycastLayer = 2;
        /// <summary>
        /// Holds the root colliders of props and stages; tileMan.objSelMask and
        /// TestRaycast.objSelMask select this layer.
        /// </summary>
        public const int PropLayer = 8;
        /// <summary>
        /// Holds every ground tile; PlacingObject.tileMask, tileMan.layMask and TestRaycast.layMask
        /// select it.
        /// </summary>
        public const int TileLayer = 9;
        /// <summary>
        /// Holds the clickable child colliders that Selector adds; festMan.vendMask selects it.
        /// </summary>
        public const int SelectorLayer = 10;

        /// <summary>
        /// With 24 by 16 tiles of 10 units, the grounds span x 0 to 240 and z 0 to 160, so StreetZ
        /// 170 lies 10 units north of the last row, whose tiles reach z 160.
        /// </summary>
        public const int TilesX = 24;
        public const int TilesZ = 16;
        public const float TileSize = 10f;

        /// <summary>Where the street runs: z of its centre line.</summary>
        public const float StreetZ = 170f;

        /// <summary>The prop type numbers of SetVendor, and the buy button of each in the construct window.</summary>
        public static readonly string[] PropNames =
        {
            "PortaPotty", "HotDogStand", "CheesisBurger", "SuperSubs", "Tree", "FirstAidTent", "Billboard",
            "RotatingBillboard", "Plus", "Deluxe", "FerrisWheel", "AutographTent", "TrashCan", "FoodTruck", "TarotTent",
            "LostAndFound", "Dumpster", "ATM", "ParkingLot", "Trailer", "Tents", "CampArea", "PavilionTent", "InfoTent",
            "Coaster", "CrazyCookies", "DrinkStand", "Liquor", "GeekyGreek", "LegsAndThighs", "OrangeCarrot",
            "YogyYogurt", "DinkyDonuts"
        };

        /// <summary>
        /// Parallel to PropNames, index for index, 33 entries each. A prop's sell value is half its
        /// cost by integer division: FerrisWheel 8000 sells for 4000 and TrashCan 50 for 25. The
        /// buy buttons show these figures, and festMan gets a clone, so changes to its copy leave
        /// this table as it is.
        /// </summary>
        public static readonly int[] PropCosts =
        {
            500, 1500, 2000, 2000, 100, 1000, 800, 1200, 300, 600, 8000, 2500, 50, 3000, 700, 400, 600, 1000, 2500,
            1500, 400, 3000, 2000, 500, 12000, 1500, 1200, 2500, 2000, 2000, 1500, 1500, 1500
        };

        /// <summary>The prop type of each food vendor, by vendorNumber.</summary>
        public static readonly int[] VendorPropTypes = { 1, 2, 3, 25, 26, 27, 13, 28, 29, 30, 31, 32 };

        /// <summary>
        /// Indexed by vendorNumber, parallel to VendorPropTypes: vendor 0 is prop type 1,
        /// HotDogStand, and sells "Hot Dog"; vendor 6 is prop type 13, FoodTruck, and sells
        /// "Grilled Cheese".
        /// </summary>
        public static readonly string[] FoodNames =
        {
            "Hot Dog", "Cheese Burger", "Sub", "Cookie", "Drink", "Liquor", "Grilled Cheese", "Gyro", "Chicken Legs",
            "Orange Carrot", "Yogurt", "Donut"
        };

        /// <summary>
        /// Indexed by vendorNumber, as FoodNames is: vendor 5, prop type 27 (Liquor), sells at 12.
        /// </summary>
        public static readonly int[] FoodPrices = { 8, 10, 9, 6, 5, 12, 7, 9, 11, 6, 6, 5 };

        /// <summary>Acts 0 to 10 are bands, 11 to 15 comedians.</summary>
        public static readonly string[] ActNames =
        {
            "Anybody Killa", "Big Hoodoo", "Act 2", "Act 3", "Act 4", "Act 5", "Act 6", "Act 7", "Act 8", "Act 9",
            "Act 10", "Jake Scribb", "Comic 12", "Comic 13", "Comic 14", "Comic 15"
        };

        /// <summary>
        /// Parallel to ActNames, 16 entries: act 11, "Jake Scribb", costs 1500. The timeline gets a
        /// clone of this table, and BandManager copies the first six entries.
        /// </summary>
        public static readonly int[] ActCosts =
        {
            2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 1500, 2000, 2500, 3000, 3500
        };

        /// <summary>
        /// One multiplier for each act, parallel to ActNames; the timeline receives a clone, and
        /// nothing in this builder reads the values.
        /// </summary>
        public static readonly float[] ActMultipliers =
        {
            1f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 2f, 0.5f, 0.5f, 0.6f, 0.7f, 0.8f
        };

        /// <summary>BuyAStage numbers: 0 BigTop, 1 Carousel, 2 Pendulum, 3 Funhouse, 4 Comedy.</summary>
        public static readonly string[] StageNames = { "BigTop", "Carousel", "Pendulum", "Funhouse", "Comedy" };

        /// <summary>The names LoadJSONData compares for a stage that comes back from the save.</summary>
        static readonly string[] SavedStageNames = { "Bigtop", "Carousel", "Pendulum", "Funhouse", "Comedy" };

        /// <summary>Construct window items the tutorial names by position.</summary>
        static readonly int[] MiscItemTypes = { 6, 7, 10, 11, 14, 0, 12, 17, 18, 21, 5, 24, 19, 22, 4, 8, 9, 15, 16, 20, 23 };

        /// <summary>
        /// The centre of tile (i, j) at ground height: x = 10i + 5 and z = 10j + 5. Tile (10, 8)
        /// gives (105, 0, 85), the vendor spawn; tile (23, 15), the last one, gives (235, 0, 155).
        /// </summary>
        public static Vector3 TileCentre(int i, int j)
        {
            return new Vector3(TileSize * i + TileSize / 2f, 0f, TileSize * j + TileSize / 2f);
        }

        /// <summary>
        /// Each build uses a fresh Builder, so its name and label dictionaries start empty whenever
        /// the scene is loaded again.
        /// </summary>
        public static void Build()
        {
            new Builder().Build();
        }

        /// <summary>
        /// Holds what earlier steps make for later steps to wire, so the order of calls in Build
        /// matters: a field read before the step that sets it is still null.
        /// </summary>
        class Builder
        {
            /// <summary>
            /// The canvas root. MakeButton, MakeSlider and Popup hang the UI under it; it is a bare
            /// GameObject with no components.
            /// </summary>
            GameObject ui;
            FestivalManager festMan;
            TimelineCoordinator timeCoord;
            /// <summary>
            /// Set by MakeGrounds; WireFestivalManager, MakePanels and the final LeaveEmpty call
            /// read it.
            /// </summary>
            TilesManager tileMan;
            /// <summary>
            /// Set by MakeMenus; MakeTimeline shares its notEnoughMoney popup and MakeTutorial
            /// takes its stage buttons, so both must run after MakeMenus.
            /// </summary>
            UpgradesManager upMan;
            TabMenu manageMenu;
            /// <summary>
            /// The talent menu made in MakeMenus; MakeTimeline places the hire buttons inside it.
            /// </summary>
            GameObject talentMenu;
            /// <summary>
            /// Position matters to the tutorial: 0 construct, 1 manage, 2 talent, 3 to 9
            /// placeholders, 10 ComediansTab and 11 StagesTab, for twelve in all.
            /// </summary>
            readonly List<Button> bottomButtons = new List<Button>();
            /// <summary>
            /// Every button MakeButton makes, by object name; a later button with the same name
            /// replaces the earlier one. FindInactiveButton reads this instead of searching the
            /// scene.
            /// </summary>
            readonly Dictionary<string, Button> buttonsByName = new Dictionary<string, Button>();
            /// <summary>
            /// Caches each button's label so that Label returns one Text per button however often
            /// it is called.
            /// </summary>
            readonly Dictionary<Button, Text> labels = new Dictionary<Button, Text>();

            /// <summary>
            /// The steps run in dependency order. festMan must exist before MakeGrounds writes its
            /// destinations. WireFestivalManager needs the props, stages and camera, and it creates
            /// the ConstructWindow that MakeMenus fills. MakeMenus sets talentMenu and upMan for
            /// MakeTimeline, and MakeTutorial comes last because it gathers buttons from all the
            /// earlier steps.
            /// </summary>
            public void Build()
            {
                // Made first because WireFestivalManager hands its transform to festMan.
                Camera cam = MakeCamera();
                ui = new GameObject("Canvas");

                // Four managers share one object, so any of them can reach the others by
                // GetComponent. MakePopulation finds the FoodManager through festMan this way.
                GameObject manager = new GameObject("Manager");
                manager.tag = "Manager";
                festMan = manager.AddComponent<FestivalManager>();
                timeCoord = manager.AddComponent<TimelineCoordinator>();
                FoodManager foodMan = manager.AddComponent<FoodManager>();
                manager.AddComponent<PlayerManager>();

                SaveManager saveMan = new GameObject("SaveManager").AddComponent<SaveManager>();
                MakeGrounds();
                MakeStreet();

                // After this call, props[t] is the prefab of prop type t, for t from 0 to 32.
                GameObject[] props = MakeProps();
                GameObject[] stages = new GameObject[5];
                for (int i = 0; i < stages.Length; i++)
                {
                    stages[i] = MakeStage(i);
                }
                // The save list is the 33 props followed by the 5 stages, so an index from 0 to 32
                // is a prop type and 33 to 37 is a stage. This matches the propPrefabIndex each
                // prefab carries: the Comedy stage, index 4, is 33 + 4 = 37.
                List<GameObject> saved = new List<GameObject>(props);
                saved.AddRange(stages);
                saveMan.propPrefabs = saved.ToArray();

                WireFestivalManager(props, stages, cam);
                MakeMenus();
                MakeTimeline();
                MakeFood(foodMan);
                MakePopulation();
                MakeManagers();
                MakePanels();
                MakeTutorial();
                // The builder assigns none of these fields itself; they are named here only after
                // everything else on both components has been wired.
                EngineLoop.LeaveEmpty(festMan, "mObjToRotate");
                EngineLoop.LeaveEmpty(tileMan, "objectToMove", "objToEdit");
            }

            Camera MakeCamera()
            {
                // The MainCamera tag is what Unity's Camera.main looks up. The position sits 100
                // above (120, 80), the centre of the 240 by 160 grounds.
                GameObject camObj = new GameObject("Main Camera");
                camObj.tag = "MainCamera";
                camObj.transform.position = new Vector3(120f, 100f, 80f);
                Camera cam = camObj.AddComponent<Camera>();
                camObj.AddComponent<MobileRTSCam>();
                return cam;
            }

            /// <summary>
            /// Builds 24 × 16 = 384 tiles row by row, so tile (i, j) lands at index 24j + i in
            /// grid.tiles: tile (3, 2) is at index 51. The root stays at the origin, so each tile's
            /// local position equals its world position.
            /// </summary>
            void MakeGrounds()
            {
                GameObject tileRoot = new GameObject("TileManager");
                tileRoot.tag = "TileManager";
                GridTiles grid = tileRoot.AddComponent<GridTiles>();
                tileMan = tileRoot.AddComponent<TilesManager>();
                tileMan.layMask = 1 << TileLayer;
                tileMan.objSelMask = 1 << PropLayer;

                // The four outline materials are made once and shared by all 384 tiles.
                Material normal = Asset<Material>("TileNormal");
                Material red = Asset<Material>("TileRed");
                Material green = Asset<Material>("TileGreen");
                Material selected = Asset<Material>("TileSelected");
                List<TileProperty> tiles = new List<TileProperty>();
                for (int j = 0; j < TilesZ; j++)
                {
                    for (int i = 0; i < TilesX; i++)
                    {
                        GameObject tile = Child("Tile_" + i + "_" + j, tileRoot.transform, TileCentre(i, j));
                        tile.layer = TileLayer;
                        // A 10 by 10 collider on a 10-unit grid, so neighbouring tiles meet with
                        // no gap and a ray cast down onto the grounds finds a tile everywhere.
                        Box(tile, Vector3.zero, new Vector3(TileSize, 0.2f, TileSize));
                        TileProperty prop = tile.AddComponent<TileProperty>();
                        prop.rendererProp = tile.AddComponent<MeshRenderer>();
                        prop.normalOutline = normal;
                        prop.redOutline = red;
                        prop.greenOutline = green;
                        prop.selectedOutline = selected;
                        tiles.Add(prop);
                    }
                }
                grid.tiles = tiles.ToArray();

                // The three expansion areas lie east of the grounds, each with a wander destination.
                grid.expansionAreas = new GameObject[3];
                // The areas array below holds these same three array objects, so writing
                // areas[k][0] fills festMan.area1Destinations to area3Destinations directly.
                festMan.area1Destinations = new Transform[1];
                festMan.area2Destinations = new Transform[1];
                festMan.area3Destinations = new Transform[1];
                Transform[][] areas = { festMan.area1Destinations, festMan.area2Destinations, festMan.area3Destinations };
                for (int k = 0; k < 3; k++)
                {
                    // The areas start at x 260, 20 units east of the grid's edge at 240, with z at
                    // 30, 80 and 130. They start inactive.
                    grid.expansionAreas[k] = Child("Expansion" + (k + 1), null, new Vector3(260f, 0f, 30f + 50f * k));
                    grid.expansionAreas[k].SetActive(false);
                    // Each area's only wander destination is the same point as the area itself.
                    areas[k][0] = Child("Area" + (k + 1) + "Destination", null, new Vector3(260f, 0f, 30f + 50f * k)).transform;
                }
                // Four destinations at the quarter points of the grounds: x 40 or 200 and z 40 or
                // 120.
                festMan.defaultDestinations = new[]
                {
                    Point("Destination1", null, new Vector3(40f, 0f, 40f)), Point("Destination2", null, new Vector3(200f, 0f, 40f)),
                    Point("Destination3", null, new Vector3(40f, 0f, 120f)), Point("Destination4", null, new Vector3(200f, 0f, 120f))
                };

                // Only its name and its place, the middle of the grounds in x at z 110, are set
                // here; no field gets this transform.
                Point("StagePoint", null, new Vector3(120f, 0f, 110f));
                // Tagged LeaveArea and placed 40 units south of the grounds' southern edge at z 0.
                Child("LeaveArea", null, new Vector3(120f, 0f, -40f)).tag = "LeaveArea";
                // Both gates stand just south of row 0, at z -5, one third and two thirds of the
                // way along x.
                festMan.gateEntrancePoints = new[]
                {
                    Point("Gate1", null, new Vector3(60f, 0f, -5f)), Point("Gate2", null, new Vector3(180f, 0f, -5f))
                };
            }

            /// <summary>
            /// The street along the north edge, the parking zone beside its entrance (the first lot
            /// goes there), the cars that loop along it and the garbage truck's route.
            /// </summary>
            void MakeStreet()
            {
                // 340 long and centred at x 120, so the road runs from x -50 to 290 and from z 166
                // to 174. It is on the Ignore Raycast layer, which none of the masks built here
                // select.
                GameObject road = Child("Road", null, new Vector3(120f, 0f, StreetZ));
                road.tag = "Road";
                road.layer = IgnoreRaycastLayer;
                Box(road, Vector3.zero, new Vector3(340f, 1f, 8f));

                // The box spans x 5 to 45 and z 150 to 160, which are the first four columns of
                // the top row.
                GameObject zone = Child("ParkingZone", null, new Vector3(25f, 0f, 155f));
                zone.tag = "ParkingLot";
                zone.layer = IgnoreRaycastLayer;
                Box(zone, Vector3.zero, new Vector3(40f, 2f, 10f));

                ParkingManager parking = new GameObject("ParkingManager").AddComponent<ParkingManager>();
                // Fifteen points along the street line from x -40 to 240, 20 apart: point k is at
                // x = -40 + 20k. All three cars share this one array.
                Transform[] loop = new Transform[15];
                for (int k = 0; k < loop.Length; k++)
                {
                    loop[k] = Point("RoadPoint" + k, null, new Vector3(-40f + 20f * k, 0f, StreetZ));
                }
                parking.carToPark = new SimpleTraffic[3];
                for (int c = 0; c < 3; c++)
                {
                    // The cars start at x -20, 60 and 140. startPt 1 + 4c picks RoadPoint 1, 5 and
                    // 9, at x = -40 + 20 × startPt, which are these same x values, so each car
                    // starts on its own loop point.
                    GameObject car = Child("Car" + (c + 1), null, new Vector3(-20f + 80f * c, 0f, StreetZ));
                    car.AddComponent<Rigidbody>();
                    NavMeshAgent agent = car.AddComponent<NavMeshAgent>();
                    agent.speed = 15f;
                    agent.enabled = false;
                    SimpleTraffic traffic = car.AddComponent<SimpleTraffic>();
                    traffic.pts = loop;
                    traffic.agent = agent;
                    traffic.startPt = 1 + 4 * c;
                    parking.carToPark[c] = traffic;
                    EngineLoop.LeaveEmpty(traffic, "parkingLotEntrancePosition", "parkingLotEntrancePosition2", "target");
                }

                // Starts at (280, 0, 180), east of the grounds and 10 units north of the street
                // line; TruckStart marks that same position.
                GameObject truckObj = Child("GarbageTruck", null, new Vector3(280f, 0f, StreetZ + 10f));
                NavMeshAgent truckAgent = truckObj.AddComponent<NavMeshAgent>();
                truckAgent.speed = 25f;
                GarbageTruck truck = truckObj.AddComponent<GarbageTruck>();
                truck.agent = truckAgent;
                truck.startTransform = Point("TruckStart", null, truckObj.transform.position);
                // Seven entry points on the street line, from x 240 down to 0 in steps of 40: k =
                // 6 gives x 0.
                truck.entryPositions = new Transform[7];
                for (int k = 0; k < 7; k++)
                {
                    truck.entryPositions[k] = Point("TruckIn" + k, null, new Vector3(240f - 40f * k, 0f, StreetZ));
                }
                // Eight exit points 10 units north of the street, from x 20 up to 300: k = 7 gives
                // x 300.
                truck.exitPositions = new Transform[8];
                for (int k = 0; k < 8; k++)
                {
                    truck.exitPositions[k] = Point("TruckOut" + k, null, new Vector3(20f + 40f * k, 0f, StreetZ + 10f));
                }
            }

            /// <summary>
            /// Props are built in type order, so prop type and array index agree. The twelve vendor
            /// types are then dressed as food stands, and a few special types get their own
            /// components and attachment points.
            /// </summary>
            GameObject[] MakeProps()
            {
                GameObject[] props = new GameObject[PropNames.Length];
                for (int type = 0; type < props.Length; type++)
                {
                    props[type] = Prop(type);
                }
                for (int v = 0; v < VendorPropTypes.Length; v++)
                {
                    MakeVendor(props[VendorPropTypes[v]], v);
                }

                // The toilet component goes on the selector child, not on the root. Its points are
                // parented to the root so they move with the prop: a line start 13 south, three
                // line spots and an exit at (8, 0, -8). lineSpotsUsed and npcsInLine have three
                // slots, one for each spot Line makes.
                PortableToilet toilet = Selector(props[0], "PortoPotty").gameObject.AddComponent<PortableToilet>();
                toilet.locations = new[] { Point("LineStart", props[0].transform, new Vector3(0f, 0f, -13f)) };
                toilet.lineSpots = Line(props[0].transform);
                toilet.lineSpotsUsed = new bool[3];
                toilet.npcsInLine = new NPCWaypoint[3];
                toilet.lineExit = Point("LineExit", props[0].transform, new Vector3(8f, 0f, -8f));

                // locations runs from the line start 13 south to a wait end 4 south, and the line
                // spots lie between them at 5, 7 and 9 south.
                ATM_machine atm = Selector(props[17], "ATM").gameObject.AddComponent<ATM_machine>();
                atm.NPCDestination_Start = Point("LineStart", props[17].transform, new Vector3(0f, 0f, -13f));
                atm.locations = new[] { atm.NPCDestination_Start, Point("WaitEnd", props[17].transform, new Vector3(0f, 0f, -4f)) };
                atm.lineSpots = Line(props[17].transform);
                atm.lineSpotsUsed = new bool[3];
                atm.npcsInLine = new NPCWaypoint[3];
                atm.lineExit = Point("LineExit", props[17].transform, new Vector3(8f, 0f, -8f));

                AutographTent tent = Selector(props[11], "Autograph").gameObject.AddComponent<AutographTent>();
                tent.title = "Autograph Tent";
                tent.itemNameString = "Autograph";

                // Here DumpsterFill sits on the root and the selector child carries no component.
                // The two trash markers stand 6 and 7 up and start hidden.
                DumpsterFill dumpster = props[16].AddComponent<DumpsterFill>();
                Selector(props[16], "Dumpster");
                dumpster.trash0 = Seen("Trash60", props[16].transform, new Vector3(0f, 6f, 0f), "Trash at 60%");
                dumpster.trash1 = Seen("Trash80", props[16].transform, new Vector3(0f, 7f, 0f), "Trash at 80%");
                dumpster.trash0.SetActive(false);
                dumpster.trash1.SetActive(false);
                // The point 8 south of the dumpster; it is parented to the dumpster, so it follows
                // the placed prop.
                dumpster.targetPositionTrash = Point("TruckStop", props[16].transform, new Vector3(0f, 0f, -8f));

                FerrisWheel ferris = props[10].AddComponent<FerrisWheel>();
                ferris.ferrisWheelObj = Point("Wheel", props[10].transform, new Vector3(0f, 10f, 0f));

                // Four tents at x -3, -1, 1 and 3 across the camp area, hidden until shown.
                CampGround camp = props[21].AddComponent<CampGround>();
                camp.tentsToAppear = new GameObject[4];
                for (int k = 0; k < 4; k++)
                {
                    camp.tentsToAppear[k] = Seen("Tent" + k, props[21].transform, new Vector3(-3f + 2f * k, 0f, 2f), "Tent");
                    camp.tentsToAppear[k].SetActive(false);
                }

                // Prop type 18 gets the lot's spots, entrances and trigger checks.
                MakeParkingLot(props[18]);
                return props;
            }

            GameObject Prop(int type)
            {
                // The root is named after its PropNames entry, such as "HotDogStand".
                GameObject root = EngineLoop.MakePrefab(new GameObject(PropNames[type]));
                root.layer = PropLayer;
                // 8 wide on a 10-unit tile, so a unit of margin stays on each side. Centred at y 3
                // with a height of 6, its base rests at y 0.
                Box(root, new Vector3(0f, 3f, 0f), new Vector3(8f, 6f, 8f));
                PlacingObject place = root.AddComponent<PlacingObject>();
                place.tileMask = 1 << TileLayer;
                // The same index as the prop's place in saveMan.propPrefabs and in PropNames.
                place.propPrefabIndex = type;
                place.sellValue = PropCosts[type] / 2;
                return root;
            }

            /// <summary>
            /// The collider a placed prop is clicked by: a child tagged for its popup, on the
            /// selector layer, off until the prop is placed.
            /// </summary>
            BoxCollider Selector(GameObject root, string tag)
            {
                // Both the child's name and its tag are the given tag, for example "Concessions".
                // Its 8 by 8 by 8 box is centred 4 up, so it covers y 0 to 8 above the root.
                GameObject sel = Child(tag, root.transform, Vector3.zero);
                sel.tag = tag;
                sel.layer = SelectorLayer;
                BoxCollider col = Box(sel, new Vector3(0f, 4f, 0f), new Vector3(8f, 8f, 8f));
                col.enabled = false;
                PlacingObject place = root.GetComponent<PlacingObject>();
                // Appends to the existing selectors, starting from an empty array when none are
                // set yet. Each prop built here gets at most one.
                List<Collider> selectors = new List<Collider>(place.boxColSelectors ?? new Collider[0]);
                selectors.Add(col);
                place.boxColSelectors = selectors.ToArray();
                // Returned so that callers can put a component on its object or resize it, as
                // MakeParkingLot does.
                return col;
            }

            Transform[] Line(Transform parent)
            {
                Transform[] spots = new Transform[3];
                for (int k = 0; k < spots.Length; k++)
                {
                    // Spots at 5, 7 and 9 south of the parent, 2 apart; spot 0 is nearest the
                    // prop.
                    spots[k] = Point("LineSpot" + k, parent, new Vector3(0f, 0f, -5f - 2f * k));
                }
                return spots;
            }

            /// <summary>
            /// vendorNumber is the index into VendorPropTypes, FoodNames and FoodPrices. Vendor 0
            /// is built on HotDogStand, is titled "Hot Dog Stand" and has food price 8.
            /// </summary>
            void MakeVendor(GameObject root, int vendorNumber)
            {
                PlacingObject place = root.GetComponent<PlacingObject>();
                place.isVendor = true;
                place.vendorNumber = vendorNumber;
                VendorProperties vendor = Selector(root, "Concessions").gameObject.AddComponent<VendorProperties>();
                vendor.title = FoodNames[vendorNumber] + " Stand";
                vendor.itemNameString = FoodNames[vendorNumber];
                vendor.vendorNumber = vendorNumber;
                vendor.foodPrice = FoodPrices[vendorNumber];
                vendor.NPCDestination_Start = Point("LineStart", root.transform, new Vector3(0f, 0f, -13f));
                vendor.lineSpots = Line(root.transform);
                vendor.lineSpotsUsed = new bool[3];
                vendor.npcsInLine = new NPCWaypoint[3];
                vendor.lineExit = Point("LineExit", root.transform, new Vector3(8f, 0f, -8f));
            }

            /// <summary>
            /// A lot with its entrance on its north side (beside the street when it stands in the
            /// top row), a check for a lot or the parking zone beside it, and eight spots.
            /// </summary>
            void MakeParkingLot(GameObject root)
            {
                // Local +z is the lot's north side. A lot in the top row, centred at z 155, puts
                // lotEntrance at z 164, just south of the road's edge at z 166.
                ParkingLot lot = root.AddComponent<ParkingLot>();
                lot.lotEntrance = Point("LotEntrance", root.transform, new Vector3(0f, 0f, 9f));
                lot.lotEntrance2 = Point("LotEntrance2", root.transform, new Vector3(0f, 0f, 4f));
                lot.spots = new Transform[8];
                lot.goToSpots = new Transform[8];
                lot.spotsTaken = new bool[8];
                // Eight spots 1 apart from x -3.5 to 3.5, each with its approach point at z 0 and
                // the spot itself 3 further south.
                for (int k = 0; k < 8; k++)
                {
                    float x = -3.5f + k;
                    lot.goToSpots[k] = Point("GoToSpot" + k, root.transform, new Vector3(x, 0f, 0f));
                    lot.spots[k] = Point("Spot" + k, root.transform, new Vector3(x, 0f, -3f));
                }
                // Widened to 9.8 so that the lot's click box nearly fills its 10-unit tile.
                Selector(root, "ParkingLot").size = new Vector3(9.8f, 8f, 9.8f);

                // An 8 by 8 trigger centred 8 north, covering local z 4 to 12; for a top-row lot
                // that is world z 159 to 167.
                GameObject entrance = Child("EntranceCheck", root.transform, new Vector3(0f, 0f, 8f));
                Box(entrance, Vector3.zero, new Vector3(8f, 2f, 8f)).isTrigger = true;
                entrance.AddComponent<ParkingLotEntrance>();

                GameObject near = Child("LotCheck", root.transform, Vector3.zero);
                // A 14 by 14 trigger reaches 7 units from the centre, 2 units into each
                // neighbouring tile, where another lot or the parking zone could touch it.
                Box(near, Vector3.zero, new Vector3(14f, 2f, 14f)).isTrigger = true;
                root.GetComponent<PlacingObject>().parkingLotCheck = near.AddComponent<CheckParkingLotNear>();
            }

            GameObject MakeStage(int index)
            {
                // Named from StageNames, for example "BigTopStageSetParent". Its 10 by 12 by 10
                // box is centred 6 up, so it fills a whole tile and rests at y 0.
                GameObject root = EngineLoop.MakePrefab(new GameObject(StageNames[index] + "StageSetParent"));
                root.layer = PropLayer;
                Box(root, new Vector3(0f, 6f, 0f), new Vector3(10f, 12f, 10f));
                StageInformation stage = root.AddComponent<StageInformation>();
                // The stage's own name comes from StageNames, while place.stageName below comes
                // from SavedStageNames; the two differ only at index 0, "BigTop" against "Bigtop".
                stage.stageName = StageNames[index];
                stage.audSrc = root.AddComponent<AudioSource>();
                stage.bandObject = Child("Band", root.transform, new Vector3(0f, 2f, 3f));
                stage.bandObject.SetActive(false);
                stage.lightObjects = new GameObject[2];
                for (int k = 0; k < 2; k++)
                {
                    // Two lights 8 up at x -4 and 4. Each LeadLight is given the band's transform
                    // as its performer, and both start hidden with the band.
                    stage.lightObjects[k] = Child("Light" + k, root.transform, new Vector3(-4f + 8f * k, 8f, 4f));
                    stage.lightObjects[k].AddComponent<LeadLight>().performer = stage.bandObject.transform;
                    stage.lightObjects[k].SetActive(false);
                }
                stage.AreasToGoTo = Point("Audience", root.transform, new Vector3(0f, 0f, -18f));
                // Tagged StageRepair and given a collider so that a click can reach it 15 up. It
                // starts hidden, and StageRepair points back at this stage's information.
                GameObject marker = Child("RepairMarker", root.transform, new Vector3(0f, 15f, 0f));
                marker.tag = "StageRepair";
                Box(marker, Vector3.zero, new Vector3(4f, 4f, 4f));
                marker.AddComponent<StageRepair>().stageInfo = stage;
                marker.SetActive(false);
                stage.stageRepairMarker = marker;
                stage.repairMainManPosition = Point("RepairPoint", root.transform, new Vector3(7f, 0f, -7f));
                stage.mFireworks = new GameObject[2];
                for (int k = 0; k < 2; k++)
                {
                    // Two fireworks 14 up at x -3 and 3; they are text objects and start hidden.
                    stage.mFireworks[k] = Seen("Fireworks" + k, root.transform, new Vector3(-3f + 6f * k, 14f, 0f), "Fireworks!");
                    stage.mFireworks[k].SetActive(false);
                }

                PlacingObject place = root.AddComponent<PlacingObject>();
                place.tileMask = 1 << TileLayer;
                place.isStage = true;
                place.stageName = SavedStageNames[index];
                // With 33 props, stage index 0 is save index 33 and index 4 is save index 37.
                place.propPrefabIndex = PropNames.Length + index;
                // A flat 7500 for every stage, not derived from a cost table as a prop's sell
                // value is.
                place.sellValue = 7500;
                place.stageArrowDirection = Child("StageArrow", root.transform, new Vector3(0f, 0f, -7f));
                return root;
            }

            void WireFestivalManager(GameObject[] props, GameObject[] stages, Camera cam)
            {
                festMan.cameraTransform = cam.transform;
                festMan.vendMask = 1 << SelectorLayer;
                festMan.currentPropCosts = (int[])PropCosts.Clone();
                festMan.stageOffSetFollow = new Vector3(0f, 100f, 0f);
                festMan.vendorOffsetFollow = new Vector3(0f, 100f, 0f);
                // Points at tile centres: vendor spawn (105, 85), parking lot spawn (65, 135),
                // camp spawn (205, 25), small stage (115, 105) and large stage (155, 105).
                festMan.vendSpawn = Point("VendorSpawn", null, TileCentre(10, 8));
                festMan.parkingLotSpawnPoint = Point("ParkingLotSpawn", null, TileCentre(6, 13));
                festMan.campSpawn = Point("CampSpawn", null, TileCentre(20, 2));
                festMan.smallStagePos = Point("SmallStagePosition", null, TileCentre(11, 10));
                festMan.largeStagePos = Point("LargeStagePosition", null, TileCentre(15, 10));

                // Stages go to these fields by index: BigTop to stage_BigTop, Carousel to
                // stage_Funhouse, Pendulum to stage_Large, Funhouse to stage_Large_alt and Comedy
                // to stage_Funhouse_Alt.
                festMan.stage_BigTop = stages[0];
                festMan.stage_Funhouse = stages[1];
                festMan.stage_Large = stages[2];
                festMan.stage_Large_alt = stages[3];
                festMan.stage_Funhouse_Alt = stages[4];

                // Fields are filled by prop type in PropNames order, from PortaPotty at 0 to
                // DinkyDonuts at 32.
                festMan.Prop_Porta = props[0];
                festMan.Prop_HarrysHotDog = props[1];
                festMan.Prop_CheesisBurger = props[2];
                festMan.Prop_SuperSubs = props[3];
                festMan.Prop_Tree = props[4];
                festMan.Prop_FirstAidTent = props[5];
                festMan.Prop_Billboard = props[6];
                festMan.Prop_RotBillboard = props[7];
                festMan.Prop_Plus = props[8];
                festMan.Prop_Deluxe = props[9];
                festMan.Prop_Ferris = props[10];
                festMan.Prop_AutographTent = props[11];
                festMan.Prop_Trash = props[12];
                festMan.Prop_FoodTruck = props[13];
                festMan.Prop_TarotTent = props[14];
                festMan.Prop_LostFound = props[15];
                festMan.Prop_Dumpster = props[16];
                festMan.Prop_ATM = props[17];
                festMan.parkingLot_Small = props[18];
                festMan.Prop_Trailer1 = props[19];
                festMan.Prop_CTents1 = props[20];
                festMan.campArea0 = props[21];
                festMan.Prop_PavilionTent = props[22];
                festMan.Prop_InfoTent = props[23];
                festMan.Prop_Coaster = props[24];
                festMan.Prop_CrazyCookies = props[25];
                festMan.Prop_DrinkStand = props[26];
                festMan.Prop_Liquor = props[27];
                festMan.Prop_GeekyGreek = props[28];
                festMan.Prop_LegsAndThighs = props[29];
                festMan.Prop_OrangeCarrot = props[30];
                festMan.Prop_YogyYogurt = props[31];
                festMan.Prop_DinkyDonuts = props[32];

                // Eleven clips, Song0 to Song10.
                festMan.musicSounds = new AudioClip[11];
                for (int k = 0; k < festMan.musicSounds.Length; k++)
                {
                    festMan.musicSounds[k] = Asset<AudioClip>("Song" + k);
                }

                GameObject coin = EngineLoop.MakePrefab(new GameObject("Coin"));
                coin.AddComponent<PlayCoinSprite>().spriteRender = coin.AddComponent<SpriteRenderer>();
                festMan.animatedCoinObject = coin;

                festMan.festStartButton = MakeButton("StartFestivalButton", ui.transform, festMan.StartFestival);
                // The three placing buttons live under one parent, so hiding that parent, done
                // below once the labels are set, hides all three together.
                GameObject moveButtons = Child("MoveButtons", ui.transform, Vector3.zero);
                festMan.mMoveStageButtons = moveButtons;
                festMan.mDoneSettingVendButton = MakeButton("DoneVendorButton", moveButtons.transform, festMan.DoneSettingVendor).gameObject;
                festMan.mDoneSettingStageButton = MakeButton("DoneStageButton", moveButtons.transform, festMan.DoneSettingStage).gameObject;
                festMan.RotateBtn = MakeButton("RotateButton", moveButtons.transform, festMan.RotateStage);
                Label(festMan.RotateBtn).text = "Rotate";
                Label(festMan.mDoneSettingVendButton.GetComponent<Button>()).text = "Done placing";
                Label(festMan.mDoneSettingStageButton.GetComponent<Button>()).text = "Done placing the stage";
                moveButtons.SetActive(false);
                // One Rotate button serves both managers.
                tileMan.rotateBtn = festMan.RotateBtn;
                tileMan.editMoveBtn = MakeButton("MoveButton", ui.transform, tileMan.EditObjectPlacement);
                festMan.sellBtn = MakeButton("SellButton", ui.transform, tileMan.StartSellObject);
                // The move and sell buttons start unclickable, so a Press on them reports "not
                // interactable" until game code turns them on.
                tileMan.editMoveBtn.interactable = false;
                festMan.sellBtn.interactable = false;

                // Each popup starts hidden and carries its own close button, named "Close" plus
                // the popup's name.
                festMan.lockedNotifier = Popup("LockedNotifier", "This item is locked, or you cannot afford it.");
                festMan.cannotConstructWindow = Popup("CannotConstruct", "You cannot build while the festival runs.");
                festMan.noStagePopup = Popup("NoStagePopup", "You need a stage and a booked act to start.");
                // Empty for now; MakeMenus fills it with the buy buttons, which is why MakeMenus
                // must run after this method.
                festMan.ConstructWindow = Child("ConstructWindow", ui.transform, Vector3.zero);
                festMan.ConstructWindow.SetActive(false);
            }

            /// <summary>
            /// The bottom bar, the construct window with a buy button per prop, and the manage menu.
            /// The tutorial names twelve bottom buttons by position.
            /// </summary>
            void MakeMenus()
            {
                // The construct button gets two persistent listeners: OpenConstructWindow first,
                // then OpenBottomMenu(0), in the order they are added.
                Button construct = MakeButton("ConstructMenuButton", ui.transform, festMan.OpenConstructWindow);
                construct.onClick.AddPersistentListener(() => festMan.OpenBottomMenu(0));
                GameObject manage = Child("ManageMenu", ui.transform, Vector3.zero);
                // This button's first listener shows the ManageMenu object before
                // OpenBottomMenu(1) runs.
                Button manageButton = MakeButton("ManageMenuButton", ui.transform, () => manage.SetActive(true));
                manageButton.onClick.AddPersistentListener(() => festMan.OpenBottomMenu(1));
                GameObject talent = Child("TalentMenu", ui.transform, Vector3.zero);
                talentMenu = talent;
                Button talentButton = MakeButton("TalentMenuButton", ui.transform, () => talent.SetActive(true));
                talentButton.onClick.AddPersistentListener(() => festMan.OpenBottomMenu(2));
                bottomButtons.Add(construct);
                bottomButtons.Add(manageButton);
                bottomButtons.Add(talentButton);
                // Parallel to the first three bottom buttons. Label makes each label here, and
                // MakeTutorial later gets the same Text objects from the cache.
                festMan.bottomBtns = new Image[3];
                festMan.btmTabTexts = new Text[3];
                for (int k = 0; k < 3; k++)
                {
                    festMan.bottomBtns[k] = bottomButtons[k].GetComponent<Image>();
                    festMan.btmTabTexts[k] = Label(bottomButtons[k]);
                }
                festMan.tabOnCol = Color.white;
                festMan.tabOffCol = Color.grey;
                // Seven placeholder buttons, MenuButton3 to MenuButton9, with no listener; they
                // only fill positions 3 to 9.
                for (int k = 3; k < 10; k++)
                {
                    bottomButtons.Add(MakeButton("MenuButton" + k, ui.transform, null));
                }
                // Position 10, placed inside the talent menu.
                bottomButtons.Add(MakeButton("ComediansTab", talent.transform, null));

                Transform window = festMan.ConstructWindow.transform;
                for (int type = 0; type < PropNames.Length; type++)
                {
                    // A copy for each pass. A lambda that captured the for variable itself would
                    // see its final value, 33, on every click.
                    int t = type;
                    // The label reads the prop name and its cost, for example "HotDogStand $1500".
                    Label(MakeButton("Buy" + PropNames[type], window, () => festMan.SetVendor(t))).text = PropNames[type] + " $" + PropCosts[type];
                }
                MakeButton("MiscTab", window, null);
                MakeButton("ConcessionsTab", window, null);
                // Position 11; the tutorial also looks it up by name.
                bottomButtons.Add(MakeButton("StagesTab", window, null));
                // Closing hides the window and calls EnableDisableBottom(true), in that order.
                MakeButton("CloseConstructWindow", window, () => { festMan.ConstructWindow.SetActive(false); festMan.EnableDisableBottom(true); });

                upMan = new GameObject("UpgradesManager").AddComponent<UpgradesManager>();
                // A clone, so changes to the manager's copy leave the table here as it is.
                upMan.stageNames = (string[])StageNames.Clone();
                upMan.stageButtons = new Button[5];
                upMan.boughtImages = new GameObject[5];
                for (int k = 0; k < 5; k++)
                {
                    int n = k;
                    // One Buy button per stage in the construct window, calling BuyAStage with the
                    // stage's index: 0 BigTop up to 4 Comedy. Each has a hidden "Bought" popup.
                    upMan.stageButtons[k] = MakeButton("Buy" + StageNames[k], window, () => upMan.BuyAStage(n));
                    upMan.boughtImages[k] = Popup("Bought" + StageNames[k], StageNames[k] + " bought");
                }
                // This popup is shared: MakeTimeline hands the same object to the timeline.
                upMan.notEnoughMoney = Popup("NotEnoughMoney", "Not enough money.");

                manageMenu = manage.AddComponent<TabMenu>();
                string[] tabs = { "Marketing", "Staff", "Reports", "Tickets" };
                manageMenu.tabItems = new GameObject[tabs.Length];
                manageMenu.btnImages = new Image[tabs.Length];
                manageMenu.tabTexts = new Text[tabs.Length];
                manageMenu.tabOnCol = Color.white;
                manageMenu.tabOffCol = Color.grey;
                // Each tab's button, image, label and panel share the tab's index, and clicking
                // tab n calls UpdateTabSelected(n).
                for (int k = 0; k < tabs.Length; k++)
                {
                    int n = k;
                    Button tab = MakeButton(tabs[k] + "Tab", manage.transform, () => manageMenu.UpdateTabSelected(n));
                    manageMenu.btnImages[k] = tab.GetComponent<Image>();
                    manageMenu.tabTexts[k] = Label(tab);
                    manageMenu.tabItems[k] = Seen(tabs[k] + "Panel", manage.transform, Vector3.zero, tabs[k] + " panel");
                }
                MakeButton("CloseManageMenu", manage.transform, () => manage.SetActive(false));
                // Both menus are hidden only now, after all their children have been created.
                manage.SetActive(false);
                talent.SetActive(false);
            }

            /// <summary>
            /// Twelve evening slots per stage, the talent dealer (hire) and selector (book) lists,
            /// and the hire screen.
            /// </summary>
            void MakeTimeline()
            {
                // 5 stages × 12 slots make 60 buttons, named by stage and hour: stage 2 at t = 3
                // is "Pendulum15".
                GameObject timeline = Child("Timeline", ui.transform, Vector3.zero);
                Text[][] texts = new Text[5][];
                Button[][] slots = new Button[5][];
                for (int s = 0; s < 5; s++)
                {
                    texts[s] = new Text[12];
                    slots[s] = new Button[12];
                    for (int t = 0; t < 12; t++)
                    {
                        Button slot = MakeButton(StageNames[s] + (12 + t), timeline.transform, null);
                        CurrentEventTime time = slot.gameObject.AddComponent<CurrentEventTime>();
                        // currentStageNumber counts from 1 while s counts from 0;
                        // currentTimeNumber runs 0 to 11 and the hour runs 12 to 23.
                        time.currentStageNumber = s + 1;
                        time.currentTimeNumber = t;
                        time.currentTimeHourNumber = 12 + t;
                        // time is declared inside the loop body, so each slot's listener passes
                        // its own CurrentEventTime.
                        slot.onClick.AddPersistentListener(() => timeCoord.SelectTilelineTile(time));
                        slots[s][t] = slot;
                        texts[s][t] = Label(slot);
                    }
                }
                // The per-stage arrays are parallel: stage k's texts, buttons and used flags all
                // come from texts[k-1] and slots[k-1], with 12 slots each.
                timeCoord.stage1Texts = texts[0];
                timeCoord.stage2Texts = texts[1];
                timeCoord.stage3Texts = texts[2];
                timeCoord.stage4Texts = texts[3];
                timeCoord.stage5Texts = texts[4];
                timeCoord.stage1Images = slots[0];
                timeCoord.stage2Images = slots[1];
                timeCoord.stage3Images = slots[2];
                timeCoord.stage4Images = slots[3];
                timeCoord.stage5Images = slots[4];
                timeCoord.stage1TimeUsed = new bool[12];
                timeCoord.stage2TimeUsed = new bool[12];
                timeCoord.stage3TimeUsed = new bool[12];
                timeCoord.stage4TimeUsed = new bool[12];
                timeCoord.stage5TimeUsed = new bool[12];
                timeCoord.stageTitles = new Text[5];
                for (int s = 0; s < 5; s++)
                {
                    timeCoord.stageTitles[s] = MakeText(StageNames[s] + "Title", timeline.transform, StageNames[s]);
                }
                // Half-transparent white for a used slot.
                timeCoord.timeSlotUsedCol = new Color(1f, 1f, 1f, 0.5f);
                timeCoord.textCol = Color.white;
                timeCoord.textColGrey = Color.grey;

                // Every talent array is sized to ActNames, 16 entries, and indexed by act number.
                int acts = ActNames.Length;
                timeCoord.talentBought = new bool[acts];
                timeCoord.scheduledTalents = new bool[acts];
                timeCoord.talentCost = (int[])ActCosts.Clone();
                timeCoord.talentNameStrings = (string[])ActNames.Clone();
                timeCoord.talentMultipliers = (float[])ActMultipliers.Clone();
                timeCoord.talentNumber = new int[acts];
                timeCoord.talentDealershipButtons = new Button[acts];
                timeCoord.talentDealer_NameText = new Text[acts];
                timeCoord.talentBoughtButtons = new Button[acts];
                timeCoord.talentBoughtImages = new Image[acts];
                timeCoord.selectorTexts = new Text[acts];

                // The talent menu is already hidden, so the hire buttons start out of sight with
                // it.
                GameObject dealer = talentMenu;
                GameObject list = Child("TalentList", ui.transform, Vector3.zero);
                for (int a = 0; a < acts; a++)
                {
                    int n = a;
                    timeCoord.talentNumber[a] = a;
                    // n keeps this act's number for the click, so Hire3 calls SelectATalent(3).
                    Button hire = MakeButton("Hire" + a, dealer.transform, () => timeCoord.SelectATalent(n));
                    Label(hire).text = ActNames[a];
                    timeCoord.talentDealershipButtons[a] = hire;
                    // Label returns the Text made one line above, so the name text is the hire
                    // button's own label.
                    timeCoord.talentDealer_NameText[a] = Label(hire);

                    // The Pick buttons form the booking list. Each one's TalentSelect carries the
                    // act's name and number and a hidden highlight child.
                    Button pick = MakeButton("Pick" + a, list.transform, null);
                    Label(pick).text = ActNames[a];
                    TalentSelect select = pick.gameObject.AddComponent<TalentSelect>();
                    select.talName = ActNames[a];
                    select.talNumber = a;
                    select.highlight = Child("Highlight", pick.transform, Vector3.zero);
                    select.highlight.SetActive(false);
                    pick.onClick.AddPersistentListener(select.SetCurTalent);
                    timeCoord.talentBoughtButtons[a] = pick;
                    timeCoord.talentBoughtImages[a] = pick.GetComponent<Image>();
                    timeCoord.selectorTexts[a] = Label(pick);
                }
                // These two buttons sit in a list that starts hidden; MakeTutorial finds them
                // through the name dictionary, which does not depend on whether the object is
                // active.
                MakeButton("SetTalentButton", list.transform, timeCoord.ChooseSelectedTalent);
                MakeButton("CancelTalentButton", list.transform, timeCoord.CancelTimelineTile);
                timeCoord.talScrollBox = list;
                list.SetActive(false);
                // Needs upMan, so MakeMenus must already have run.
                timeCoord.notEnoughMoney = upMan.notEnoughMoney;

                HireTalent hireTalent = new GameObject("HireTalent").AddComponent<HireTalent>();
                GameObject screen = Child("HireScreen", ui.transform, Vector3.zero);
                hireTalent.hireScreen = screen;
                hireTalent.talentNameText = MakeText("HireName", screen.transform, string.Empty);
                // The hire button has two persistent listeners: HireATalent first, then hiding the
                // screen.
                MakeButton("HireButton", screen.transform, timeCoord.HireATalent).onClick.AddPersistentListener(() => screen.SetActive(false));
                MakeButton("CancelHireButton", screen.transform, () => screen.SetActive(false));
                screen.SetActive(false);
            }

            void MakeFood(FoodManager foodMan)
            {
                foodMan.foodNames = (string[])FoodNames.Clone();
                foodMan.foodMenuItems = new GameObject[12];
                foodMan.foodStockTexts = new Text[12];
                GameObject menu = Child("FoodMenu", ui.transform, Vector3.zero);
                // Twelve menu entries, one per vendorNumber. Every stock text is named "Stock" and
                // is told apart only by its parent, Food0 to Food11.
                for (int v = 0; v < 12; v++)
                {
                    foodMan.foodMenuItems[v] = Child("Food" + v, menu.transform, Vector3.zero);
                    foodMan.foodStockTexts[v] = MakeText("Stock", foodMan.foodMenuItems[v].transform, string.Empty);
                }
            }

            /// <summary>
            /// The attendee, security and stage-crew prefabs and their three generators.
            /// </summary>
            void MakePopulation()
            {
                // The attendee's 1.5 by 2 by 1.5 box is centred 1 up, so it stands on y 0.
                GameObject person = EngineLoop.MakePrefab(new GameObject("Attendee"));
                person.tag = "PersonNPC";
                Box(person, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 1.5f));
                NavMeshAgent agent = person.AddComponent<NavMeshAgent>();
                agent.speed = 10f;
                person.AddComponent<NPCMotor>();
                person.AddComponent<NPCWaypoint>();
                CharacterEmotion emotion = person.AddComponent<CharacterEmotion>();
                emotion.personNames = new[] { "Alex", "Sam", "Jo", "Max", "Kim", "Lee", "Ray", "Dee" };
                // Three icons 3 above the head, all hidden; their order here is Happy, Angry,
                // Money.
                emotion.emotionIcons = new GameObject[3];
                string[] icons = { "Happy", "Angry", "Money" };
                for (int k = 0; k < 3; k++)
                {
                    emotion.emotionIcons[k] = Child(icons[k] + "Icon", person.transform, new Vector3(0f, 3f, 0f));
                    emotion.emotionIcons[k].SetActive(false);
                }
                // Tagged and given a collider so that a click can reach it 4 above the attendee;
                // Program.Where lists objects with this tag while they are active.
                emotion.moneyWhoop = Child("MoneyWhoop", person.transform, new Vector3(0f, 4f, 0f));
                emotion.moneyWhoop.tag = "MoneyWhoop";
                Box(emotion.moneyWhoop, Vector3.zero, new Vector3(2f, 2f, 2f));
                emotion.moneyWhoop.SetActive(false);
                // The alert is tagged NPCProblem and sits 7 up. NPCIssue and CharacterEmotion are
                // wired to each other, and the issue also holds the attendee's agent and the alert
                // object it sits on.
                GameObject alert = Child("Exclamation", person.transform, new Vector3(0f, 7f, 0f));
                alert.tag = "NPCProblem";
                Box(alert, Vector3.zero, new Vector3(2f, 2f, 2f));
                NPCIssue issue = alert.AddComponent<NPCIssue>();
                issue.exclamationAlert = alert;
                issue.agent = agent;
                issue.charEmotion = emotion;
                emotion.npcIssue = issue;
                alert.SetActive(false);

                // Attendees spawn at (120, 0, -30), 30 units south of the grounds. Security and
                // stage crew spawn at x 100 and 140, 10 south.
                festMan.popGenerator = Generator("AttendeeGenerator", person, new Vector3(120f, 0f, -30f));
                NPCManager npcMan = new GameObject("NPCManager").AddComponent<NPCManager>();
                npcMan.policeGen = Generator("SecurityGenerator", Worker("Security", "NPC_Police"), new Vector3(100f, 0f, -10f));
                npcMan.maintGen = Generator("StageCrewGenerator", Worker("StageCrew", "NPC_Maintainence"), new Vector3(140f, 0f, -10f));
                // EmployeeManager is given the same two generator objects as NPCManager.
                EmployeeManager employees = new GameObject("EmployeeManager").AddComponent<EmployeeManager>();
                employees.mPoliceGen = npcMan.policeGen;
                employees.mMaintGen = npcMan.maintGen;
                employees.mLog = Child("EndOfDayLog", ui.transform, Vector3.zero);
                Transform log = employees.mLog.transform;
                employees.mBevGirlText = MakeText("StageCrewCost", log, string.Empty);
                employees.mJanitorText = MakeText("JanitorCost", log, string.Empty);
                employees.mSecurityText = MakeText("SecurityCost", log, string.Empty);
                employees.totalCostText = MakeText("TotalCosts", log, string.Empty);
                employees.moneyMadeText = MakeText("MoneyTotal", log, string.Empty);
                employees.portoText = MakeText("PortosUsed", log, string.Empty);
                employees.atmText = MakeText("ATMsUsed", log, string.Empty);
                // Found through festMan's object, where MakeCamera's caller put the FoodManager
                // beside it.
                festMan.GetComponent<FoodManager>().endOfDayFoodText = MakeText("FoodSold", log, string.Empty);
                // CloseEmpScreen runs first, then the log is hidden.
                MakeButton("CloseLogButton", log, employees.CloseEmpScreen).onClick.AddPersistentListener(() => employees.mLog.SetActive(false));
                employees.mLog.SetActive(false);
            }

            GameObject Worker(string name, string tag)
            {
                // The tag set here is the one Program.Where reports, spelled as it stands.
                GameObject worker = EngineLoop.MakePrefab(new GameObject(name));
                worker.tag = tag;
                worker.AddComponent<NavMeshAgent>().speed = 10f;
                worker.AddComponent<NPCWander>();
                return worker;
            }

            PopulationGenerator Generator(string name, GameObject prefab, Vector3 position)
            {
                GameObject genObj = Child(name, null, position);
                PopulationGenerator gen = genObj.AddComponent<PopulationGenerator>();
                // One prefab, and the generator's own position as its only spawn point.
                gen.prefabs = new[] { prefab };
                gen.spawnPoints = new[] { genObj.transform };
                return gen;
            }

            void MakeManagers()
            {
                GameObject awards = new GameObject("AwardManager");
                AwardManager awardMan = awards.AddComponent<AwardManager>();
                awardMan.awardPopupBox = Child("AwardPopup", ui.transform, Vector3.zero);
                awardMan.awardTextDescription = MakeText("AwardText", awardMan.awardPopupBox.transform, string.Empty);
                awardMan.awardPopupBox.SetActive(false);

                new GameObject("ReportsManager").AddComponent<ReportsManager>();

                // The help buttons are hidden, and the two need popups are moved under the alert,
                // so hiding the alert hides them too.
                RandomEvents events = new GameObject("RandomEvents").AddComponent<RandomEvents>();
                events.randomEventTitles = new[] { "Lost wallet!", "Fight in the crowd!", "Too much to drink!" };
                events.alertObj = Child("AlertPopup", ui.transform, Vector3.zero);
                events.alertText = MakeText("AlertText", events.alertObj.transform, string.Empty);
                events.SendHelpBtn = MakeButton("SendHelpButton", events.alertObj.transform, null);
                events.SendMtnBtn = MakeButton("SendMaintenanceButton", events.alertObj.transform, null);
                events.SendHelpBtn.gameObject.SetActive(false);
                events.SendMtnBtn.gameObject.SetActive(false);
                events.needSecurityText = Popup("NeedSecurity", "You need security to help!");
                events.needMtnText = Popup("NeedMaintenance", "You need stage crew to repair it!");
                events.needSecurityText.transform.parent = events.alertObj.transform;
                events.needMtnText.transform.parent = events.alertObj.transform;
                events.alertObj.SetActive(false);

                new GameObject("EmotionManager").AddComponent<EmotionManager>();

                MarketingManager marketing = new GameObject("MarketingManager").AddComponent<MarketingManager>();
                // The marketing sliders range from 0 to 20000 and the budget sliders below from 0
                // to 100000. MakeSlider places all of them directly under the canvas.
                marketing.socialSlider = MakeSlider("SocialSlider", 0f, 20000f);
                marketing.streetSlider = MakeSlider("StreetSlider", 0f, 20000f);
                marketing.teleSlider = MakeSlider("TeleSlider", 0f, 20000f);

                DayNightCycle clock = new GameObject("DayNightCycle").AddComponent<DayNightCycle>();
                clock.clockText = MakeText("Clock", ui.transform, string.Empty);

                WeatherManager weather = new GameObject("WeatherManager").AddComponent<WeatherManager>();
                // Rain is a text object that also carries the ParticleSystem the manager holds.
                weather.rainObj = Seen("Rain", weather.transform, Vector3.zero, "Raining").AddComponent<ParticleSystem>();
                weather.mudOverlayObjects = new GameObject[4];
                for (int k = 0; k < 4; k++)
                {
                    // Four mud patches on row 5 at tile columns 4, 9, 14 and 19: k = 0 gives (45,
                    // 55) and k = 3 gives (195, 55).
                    weather.mudOverlayObjects[k] = Seen("Mud" + k, null, TileCentre(4 + 5 * k, 5), "Mud");
                    weather.mudOverlayObjects[k].SetActive(false);
                }

                ResearchManager research = new GameObject("ResearchManager").AddComponent<ResearchManager>();
                research.images = new Image[3];
                for (int k = 0; k < 3; k++)
                {
                    // Each meter starts with a fill of 0.
                    research.images[k] = Child("Meter" + k, research.transform, Vector3.zero).AddComponent<Image>();
                    research.images[k].fillAmount = 0f;
                }

                BudgetsManager budgets = new GameObject("BudgetsManager").AddComponent<BudgetsManager>();
                budgets.musicSlider = MakeSlider("MusicBudget", 0f, 100000f);
                budgets.miscSlider = MakeSlider("MiscBudget", 0f, 100000f);
                budgets.foodSlider = MakeSlider("FoodBudget", 0f, 100000f);
                budgets.insurSlider = MakeSlider("InsuranceBudget", 0f, 100000f);
                budgets.artistSlider = MakeSlider("ArtistBudget", 0f, 100000f);

                BandManager bands = new GameObject("BandManager").AddComponent<BandManager>();
                bands.mBtns = new Button[6];
                bands.mNames = new string[6];
                bands.mCost = new int[6];
                bands.mBuzz = new int[6];
                bands.mPop = new int[6];
                bands.mExcite = new int[6];
                // The first six acts, with stats rising by index: k = 0 gives buzz 50, pop 40 and
                // excite 60; k = 5 gives 75, 70 and 80.
                for (int k = 0; k < 6; k++)
                {
                    bands.mBtns[k] = MakeButton("Band" + k, bands.transform, null);
                    bands.mNames[k] = ActNames[k];
                    bands.mCost[k] = ActCosts[k];
                    bands.mBuzz[k] = 50 + 5 * k;
                    bands.mPop[k] = 40 + 6 * k;
                    bands.mExcite[k] = 60 + 4 * k;
                }

                UIManager uiManager = new GameObject("UIManager").AddComponent<UIManager>();
                uiManager.SettingsObject = Popup("Settings", "Settings");
                uiManager.miscPopup = Popup("MiscPopup", "Misc");
                new GameObject("ExitScript").AddComponent<ExitScript>();
                new GameObject("RestartScene").AddComponent<RestartScene>();
                new GameObject("MovingObjects").AddComponent<MovingObjects>();
                // Tagged MovingObject and given a collider at (230, 2, 150), over the top-right
                // corner of the grounds.
                GameObject balloon = Child("Balloon", null, new Vector3(230f, 2f, 150f));
                balloon.tag = "MovingObject";
                Box(balloon, Vector3.zero, new Vector3(4f, 4f, 4f));
                TestRaycast hover = new GameObject("TestRaycast").AddComponent<TestRaycast>();
                // The same tile and prop masks as tileMan uses.
                hover.layMask = 1 << TileLayer;
                hover.objSelMask = 1 << PropLayer;
                EngineLoop.LeaveEmpty(hover, "objectToMove");
                GameObject fade = Child("FadeImage", ui.transform, Vector3.zero);
                fade.AddComponent<Image>();
                fade.AddComponent<FadeOut2>().m_Color2 = Color.white;
                Child("Accordion", ui.transform, Vector3.zero).AddComponent<Accordion>();
            }

            /// <summary>
            /// Popups for placed props, stages and attendees, the sell window and the fireworks popup.
            /// </summary>
            void MakePanels()
            {
                // One popup object carries TilePropInfo, FoodVendorPrices and the CanvasGroup.
                // festMan and tileMan both get this same object, and the price buttons call the
                // FoodVendorPrices on it.
                GameObject vend = Child("VendorPopup", ui.transform, Vector3.zero);
                TilePropInfo info = vend.AddComponent<TilePropInfo>();
                info.vendPriceEditScript = vend.AddComponent<FoodVendorPrices>();
                tileMan.vendCanGroup = vend.AddComponent<CanvasGroup>();
                MakeButton("PriceUp", vend.transform, info.vendPriceEditScript.IncreaseItemCost);
                MakeButton("PriceDown", vend.transform, info.vendPriceEditScript.DecreaseItemCost);
                MakeButton("CloseVendorPopup", vend.transform, festMan.CloseVendPopup);
                festMan.vendPopup = vend;
                tileMan.vendPopup = vend;
                vend.SetActive(false);

                GameObject porto = Child("PortoPopup", ui.transform, Vector3.zero);
                porto.AddComponent<TilePortoInfo>();
                MakeButton("ClosePortoPopup", porto.transform, festMan.ClosePortoProp);
                festMan.tilePortoObject = porto;
                porto.SetActive(false);

                GameObject atm = Child("ATMPopup", ui.transform, Vector3.zero);
                atm.AddComponent<TileATMInfo>();
                MakeButton("CloseATMPopup", atm.transform, festMan.CloseATMProp);
                festMan.tileATMObject = atm;
                atm.SetActive(false);

                GameObject parking = Child("ParkingPopup", ui.transform, Vector3.zero);
                // MakeSlider parents the slider to the canvas, so it is a sibling of the parking
                // popup, not its child, and stays active when the popup is hidden. Its range is 0
                // to 1, a fraction; the dumpster slider below works the same way.
                parking.AddComponent<TilePropInfo_ParkingLot>().parkingSpacesTakenPercent = MakeSlider("ParkingFilled", 0f, 1f);
                MakeButton("CloseParkingPopup", parking.transform, festMan.CloseParkingPopup);
                festMan.parkingPopup = parking;
                parking.SetActive(false);

                GameObject dumpster = Child("DumpsterPopup", ui.transform, Vector3.zero);
                dumpster.AddComponent<TilePropInfo_Dumpster>().dumpsterFilledPercentSlider = MakeSlider("DumpsterFilled", 0f, 1f);
                MakeButton("CloseDumpsterPopup", dumpster.transform, festMan.CloseDumpsterPopup);
                festMan.dumpsterPopup = dumpster;
                dumpster.SetActive(false);

                // Confirming calls tileMan.SellItem; cancelling only hides the window.
                GameObject sell = Child("SellWindow", ui.transform, Vector3.zero);
                tileMan.sellScript = sell.AddComponent<SellItem>();
                tileMan.sellObjWindow = sell;
                MakeButton("ConfirmSellButton", sell.transform, tileMan.SellItem);
                MakeButton("CancelSellButton", sell.transform, () => sell.SetActive(false));
                sell.SetActive(false);

                FireworksHelper fireworks = new GameObject("FireworksHelper").AddComponent<FireworksHelper>();
                fireworks.fwPopup = Child("FireworksPopup", ui.transform, Vector3.zero);
                MakeText("Message", fireworks.fwPopup.transform, "Set off this stage's fireworks?");
                // Yes has only the hiding listener added here; No hides the popup the same way.
                fireworks.yesFW = MakeButton("FireworksYes", fireworks.fwPopup.transform, null);
                fireworks.yesFW.onClick.AddPersistentListener(() => fireworks.fwPopup.SetActive(false));
                MakeButton("FireworksNo", fireworks.fwPopup.transform, () => fireworks.fwPopup.SetActive(false));
                fireworks.fwPopup.SetActive(false);

                GameObject stageInfo = Child("StageInfoPopup", ui.transform, Vector3.zero);
                StageInfoPopup popup = stageInfo.AddComponent<StageInfoPopup>();
                // The fireworks button passes this popup's own StageInfoPopup to DoFireWorks.
                MakeButton("FireworksButton", stageInfo.transform, () => fireworks.DoFireWorks(popup));
                // SetStageUnSelected runs first, then the popup is hidden.
                Button close = MakeButton("CloseStageInfo", stageInfo.transform, festMan.SetStageUnSelected);
                close.onClick.AddPersistentListener(() => stageInfo.SetActive(false));
                festMan.mStageInfo = stageInfo;
                stageInfo.SetActive(false);

                GameObject personPanel = Child("PersonPanel", ui.transform, Vector3.zero);
                PersonInfo person = personPanel.AddComponent<PersonInfo>();
                person.headsFemale = new[] { Asset<Sprite>("FemaleHead") };
                person.headsMale = new[] { Asset<Sprite>("MaleHead") };
                // CloseNPCThing runs first, then the panel is hidden.
                Button closePerson = MakeButton("ClosePersonPanel", personPanel.transform, festMan.CloseNPCThing);
                closePerson.onClick.AddPersistentListener(() => personPanel.SetActive(false));
                personPanel.SetActive(false);
            }

            /// <summary>
            /// The tutorial: one panel per stage, its own buttons where the steps name no game
            /// button, and the game's buttons in the positions its steps name them.
            /// </summary>
            void MakeTutorial()
            {
                GameObject tutorial = new GameObject("Tutorial");
                GameTutorial tut = tutorial.AddComponent<GameTutorial>();
                festMan.tutObj = tutorial;

                // 38 step panels, each with a "Tutorial step k" text, all hidden.
                tut.tutorialObjects = new GameObject[38];
                for (int k = 0; k < tut.tutorialObjects.Length; k++)
                {
                    tut.tutorialObjects[k] = Child("TutorialStep" + k, tutorial.transform, Vector3.zero);
                    MakeText("Step", tut.tutorialObjects[k].transform, "Tutorial step " + k);
                    tut.tutorialObjects[k].SetActive(false);
                }

                // A snapshot of the twelve bottom buttons in their positions.
                tut.bottomButtons = bottomButtons.ToArray();
                tut.bottomBtnTexts = new Text[3];
                for (int k = 0; k < 3; k++)
                {
                    // The same Text objects festMan holds in btmTabTexts, because Label returns
                    // the cached label.
                    tut.bottomBtnTexts[k] = Label(bottomButtons[k]);
                }
                tut.tabOnCol = Color.white;
                tut.tabOffCol = Color.grey;

                // All 13 slots are filled. Slots 1, 3, 10 and 12 are the tutorial's own buttons
                // and slot 4 is Next. The rest are game buttons: 0 talent, 2 ComediansTab, 5 and
                // 11 construct, 6 StagesTab, 7 the Pendulum buy button, 8 done placing the stage,
                // 9 manage.
                Button[] buttons = new Button[13];
                foreach (int k in new[] { 1, 3, 10, 12 })
                {
                    buttons[k] = MakeButton("TutorialButton" + k, tutorial.transform, null);
                }
                buttons[4] = MakeButton("TutorialNext", tutorial.transform, null);
                buttons[0] = bottomButtons[2];
                buttons[2] = bottomButtons[10];
                buttons[5] = bottomButtons[0];
                buttons[6] = bottomButtons[11];
                buttons[7] = upMan.stageButtons[2];
                buttons[8] = festMan.mDoneSettingStageButton.GetComponent<Button>();
                buttons[9] = bottomButtons[1];
                buttons[11] = bottomButtons[0];
                tut.buttons = buttons;

                // These are the timeline's own arrays, so the tutorial and the timeline hold the
                // same buttons and texts.
                tut.talentButtons = timeCoord.talentDealershipButtons;
                tut.talentImages = new Image[ActNames.Length];
                for (int a = 0; a < ActNames.Length; a++)
                {
                    tut.talentImages[a] = timeCoord.talentDealershipButtons[a].GetComponent<Image>();
                }
                tut.talentTexts = timeCoord.talentDealer_NameText;
                // Pick buttons, not Hire buttons: acts 0, 1 and 11.
                tut.anybodyKilla = timeCoord.talentBoughtButtons[0];
                tut.bigHoodoo = timeCoord.talentBoughtButtons[1];
                tut.jakeScribb = timeCoord.talentBoughtButtons[11];
                tut.selectBtnTalSet = FindInactiveButton("SetTalentButton");
                tut.selectBtnCancel = FindInactiveButton("CancelTalentButton");
                tut.hireButton = FindInactiveButton("HireButton");
                // The Pendulum stage's twelve slot buttons, stage 3 in the timeline's numbering.
                tut.stageTimes = timeCoord.stage3Images;
                // Pendulum first, then BigTop, Carousel, Funhouse and Comedy.
                tut.stageButtons = new[] { upMan.stageButtons[2], upMan.stageButtons[0], upMan.stageButtons[1], upMan.stageButtons[3], upMan.stageButtons[4] };
                tut.startFestBtn = festMan.festStartButton;

                tut.ConstructTabs = new[] { FindInactiveButton("MiscTab"), FindInactiveButton("ConcessionsTab"), FindInactiveButton("StagesTab") };
                // The 21 misc types and the 12 vendor types together cover each of the 33 prop
                // types exactly once. Misc item 0 is type 6, so it is "BuyBillboard".
                tut.miscItems = new Button[MiscItemTypes.Length];
                for (int k = 0; k < MiscItemTypes.Length; k++)
                {
                    tut.miscItems[k] = FindInactiveButton("Buy" + PropNames[MiscItemTypes[k]]);
                }
                tut.concessionItems = new Button[VendorPropTypes.Length];
                for (int v = 0; v < VendorPropTypes.Length; v++)
                {
                    tut.concessionItems[v] = FindInactiveButton("Buy" + PropNames[VendorPropTypes[v]]);
                }
                tut.manageItems = new Button[manageMenu.btnImages.Length];
                for (int k = 0; k < tut.manageItems.Length; k++)
                {
                    // Each tab's Image and Button share one object, so the image leads back to its
                    // button.
                    tut.manageItems[k] = manageMenu.btnImages[k].GetComponent<Button>();
                }
                // The same array object as festMan.bottomBtns.
                tut.allTabs = festMan.bottomBtns;
                tut.Arrows = new GameObject[11];
                for (int k = 0; k < tut.Arrows.Length; k++)
                {
                    tut.Arrows[k] = Child("Arrow" + k, tutorial.transform, Vector3.zero);
                    tut.Arrows[k].SetActive(false);
                }
                // The whole tutorial starts hidden, children included.
                tutorial.SetActive(false);
            }

            // Helpers

            static T Asset<T>(string name) where T : UnityEngine.Object, new()
            {
                // Each call makes a new object, so two calls with the same name give two distinct
                // assets.
                T asset = new T();
                asset.name = name;
                return asset;
            }

            static GameObject Child(string name, Transform parent, Vector3 position)
            {
                GameObject go = new GameObject(name);
                // With a parent, the position is local: Point("LineStart", prop, (0, 0, -13))
                // stays 13 south of wherever the prop stands. Without one, it is a world position.
                if (parent != null)
                {
                    go.transform.parent = parent;
                    go.transform.localPosition = position;
                }
                else
                {
                    go.transform.position = position;
                }
                return go;
            }

            /// <summary>
            /// Art the console cannot draw: a text saying what would be seen while it shows.
            /// </summary>
            static GameObject Seen(string name, Transform parent, Vector3 position, string looks)
            {
                GameObject go = Child(name, parent, position);
                // The text names what would be seen, so Program.Show prints it while the object is
                // active.
                go.AddComponent<Text>().text = looks;
                return go;
            }

            static Transform Point(string name, Transform parent, Vector3 position)
            {
                return Child(name, parent, position).transform;
            }

            static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
            {
                // The collider goes on the given object; the centre is in that object's local
                // space, which lets a box sit above its base.
                BoxCollider box = go.AddComponent<BoxCollider>();
                box.center = center;
                box.size = size;
                return box;
            }

            static Text MakeText(string name, Transform parent, string text)
            {
                // The text object is named as given and placed at the parent's origin.
                Text t = Child(name, parent, Vector3.zero).AddComponent<Text>();
                t.text = text;
                return t;
            }

            /// <summary>
            /// A button with an Image and a label; the call is its persistent (scene-wired) listener.
            /// </summary>
            Button MakeButton(string name, Transform parent, UnityAction onClick)
            {
                GameObject go = Child(name, parent, Vector3.zero);
                go.AddComponent<Image>();
                Button button = go.AddComponent<Button>();
                // Registered before the listener is added, so placeholder buttons with a null call
                // are registered too.
                buttonsByName[name] = button;
                // A null call leaves the button with no listener, so pressing it does nothing.
                if (onClick != null)
                {
                    button.onClick.AddPersistentListener(onClick);
                }
                return button;
            }

            /// <summary>
            /// The button's label, made the first time the scene needs it.
            /// </summary>
            Text Label(Button button)
            {
                Text label;
                // The first call makes a child named "Label" whose text is the button's name;
                // Program.Show prints it as "Parent/Label". Later calls return the same Text, so
                // text set on it stays.
                if (!labels.TryGetValue(button, out label))
                {
                    label = MakeText("Label", button.transform, button.name);
                    labels[button] = label;
                }
                return label;
            }

            Slider MakeSlider(string name, float min, float max)
            {
                // Sliders are always parented to the canvas, whatever they belong to.
                Slider slider = Child(name, ui.transform, Vector3.zero).AddComponent<Slider>();
                slider.minValue = min;
                slider.maxValue = max;
                return slider;
            }

            GameObject Popup(string name, string message)
            {
                GameObject popup = Child(name, ui.transform, Vector3.zero);
                MakeText("Message", popup.transform, message);
                // The close listener captures this popup, so each close button hides only its own
                // popup.
                MakeButton("Close" + name, popup.transform, () => popup.SetActive(false));
                popup.SetActive(false);
                return popup;
            }

            Button FindInactiveButton(string name)
            {
                // Throws KeyNotFoundException for a name that no MakeButton call has used. It
                // finds hidden buttons because it never searches the scene.
                return buttonsByName[name];
            }
        }
    }
}
