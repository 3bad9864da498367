/*
 * Persists player progress and the tile layout as two JSON files under
 * Application.persistentDataPath, using Newtonsoft.Json. DoSaveManagerAwake must be called first:
 * it finds the other managers by tag and makes this the singleton. Start then waits one frame and
 * calls LoadGameData, which restores placed tiles and then either builds a default first-run state
 * or copies the saved values into the static fields of the other managers. Saving happens when
 * saveData is set, when focus changes outside the tutorial before a festival starts, and at the
 * end of a default load. Pausing during the in-game tutorial deletes both files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
// Added for JSON save
using Newtonsoft.Json;
using UnityEngine.SceneManagement;


public class SaveManager : MonoBehaviour {

	/// <summary>
	/// The static methods all use this instance, so DoSaveManagerAwake has to set it before any
	/// save or load.
	/// </summary>
	public static SaveManager saveMan;

	// Data
	public FestivalManager festMan;
	public TimelineCoordinator timeCoord;
	public PlayerManager playMan;
	public GridTiles gridScript;
	public FoodManager foodMan;
	/// <summary>
	/// Static, so it survives scene loads; Update mirrors it into festSatisDebug each frame so it
	/// can be watched in the inspector.
	/// </summary>
	public static float festivalSatisfaction;
	public GridTiles tileScript;
	public GameObject tutorialObject;

	/// <summary>
	/// In the default-load branch this in-memory value, not the file, decides whether the tutorial
	/// object is shown.
	/// </summary>
	public static bool didTutorial = false;
	public static int cumulAttendees = 0;

	/// <summary>
	/// Set to false when the app resumes from pause and to true when focus returns during the
	/// in-game tutorial, just before the Menu scene loads.
	/// </summary>
	public static bool comingFromReopen = false;
	public static bool comingFromReset = false;


	public float festSatisDebug;
	public float saveDebugCash;

	public bool bought0;
	public bool bought1;
	public bool bought2;
	public bool bought3;
	public bool bought4;

	//JSON stuff
	public static GameData saveDat = new GameData();
	public TileData tileDat;
	/// <summary>
	/// LoadJSONData pairs entry i of this list with tileProps[i], so the list order must match the
	/// saved order and may hold at most 700 entries.
	/// </summary>
	public List<TileProperty> tilePropScripts = new List<TileProperty>();
	string jsonData;
	/// <summary>
	/// Indexed by the saved currentObjectOn of each used tile, so the order of the prefabs must
	/// stay fixed across saves.
	/// </summary>
	public GameObject[] propPrefabs;

	/// <summary>
	/// Setting this to true makes the next Update save to disk; SaveDataToDisk clears it again.
	/// </summary>
	public bool saveData;

	/// <summary>
	/// Collaborators are looked up before the duplicate check, so scene objects tagged "Manager"
	/// and "TileManager" must exist even for a copy that is about to destroy itself.
	/// </summary>
	public void DoSaveManagerAwake(FestivalManager festS){

		GameObject manager = GameObject.FindGameObjectWithTag("Manager");

		gridScript = GameObject.FindGameObjectWithTag ("TileManager").GetComponent<GridTiles>();

		festMan = festS;

		timeCoord = manager.GetComponent<TimelineCoordinator> ();
		foodMan = manager.GetComponent<FoodManager> ();
		playMan = manager.GetComponent<PlayerManager> ();

		tutorialObject = festMan.tutObj;

		// Use Singleton for SaveManager
		// Destroy self if duplicate is found
		if (saveMan != null && saveMan != this){
		
			// Destroy takes effect at the end of the frame, so the return keeps this copy from
			// overwriting saveMan in the meantime.
			Destroy (gameObject);
			return;
		
		}

		// Set Singleton to self
		saveMan = this;

		// Dont destroy
		DontDestroyOnLoad (this);


		// Init the Tile Data
		tileDat = new TileData ();

		tileScript = GameObject.FindGameObjectWithTag ("TileManager").GetComponent<GridTiles> ();

	}


	/// <summary>
	/// Loads the save once every object of the scene has started: one frame after this Start.
	/// </summary>
	IEnumerator Start(){

		// Waiting one frame lets every other object run its own Start before the save data is
		// pushed into it.
		yield return null;
		LoadGameData ();

	}


	void Update(){

		festSatisDebug = festivalSatisfaction;

		if(saveData){
		
			SaveDataToDisk ();
		
		}
	
	}

 


	/// <summary>
	/// Holds 700 tile entries. ResetJson walks all 700, and the load loop indexes them by the
	/// position of each TileProperty.
	/// </summary>
	[System.Serializable]
	public class TileData{
	
		public TileProperty.myProp[] tileProps = new TileProperty.myProp[700];
	
	}
 
	[System.Serializable]
	public class GameData{

		public int curDay = 1;
		public int curCash;
		public float festivalSatisfaction;
		public int cumulativeAttendees;

		/// <summary>
		/// B1 to B5 hold UpgradesManager.stagesBought indices 0 to 4, in that order.
		/// </summary>
		public bool B1;
		public bool B2;
		public bool B3;
		public bool B4;
		public bool B5;

		public bool[] talentsBought;
		public int[] currentFoodsBought;
		public int[] currentFoodQtySold;
		public int[] currentFoodRevSold;
		public float[] currentFoodAmtsSpent;
		public bool[] expansionsBought;

		public bool didTutorial;

		/// <summary>
		/// In these arrays, true means locked.
		/// </summary>
		public bool[] Locked_Concession;
		public bool[] Locked_Misc;
		public bool[] Locked_Stages;
		public bool[] boughtVendors;


		// TIPS AND TUTORIAL BOOLS SAVE DATA
		public bool gaveStartFestAwd;
		public bool gaveFinishFestAwd;
		public bool gaveAtnd25Awd;
		public bool gaveAtnd50Awd;
		public bool gaveAtnd250Awd;
		public bool gaveAtnd500Awd;
		public bool gaveAtnd1000Awd;
		public bool showedBreakdownAwd;
		public bool showedInvOutAwd;
		public bool gaveFirst1000ProfitAwd;
		public bool showedNeedMoreBandsAwd;
		public bool showedNeedTrashCansAwd;
		public bool showedCampgroundAwd;

	}

	//JSON Stuff

	/// <summary>
	/// Save Player-Data to disk
	/// </summary>
	public static void SaveDataToDisk(){


		// Cleared first so that Update does not start a second save on the next frame.
		saveMan.saveData = false;

		saveDat.festivalSatisfaction = festivalSatisfaction;
		saveDat.curDay = FestivalManager.currentFestivalDay;
		saveDat.curCash = PlayerManager.mCurrentCash;
		saveDat.cumulativeAttendees = cumulAttendees;

		// Saving Upgrades
		saveDat.B1 = UpgradesManager.stagesBought [0];
		saveDat.B2 = UpgradesManager.stagesBought [1];
		saveDat.B3 = UpgradesManager.stagesBought [2];
		saveDat.B4 = UpgradesManager.stagesBought [3];
		saveDat.B5 = UpgradesManager.stagesBought [4];

		saveDat.gaveStartFestAwd = AwardManager.gaveStartFestivalAward;
		saveDat.gaveFinishFestAwd = AwardManager.gaveFinishedFirstFestivalAward;
		saveDat.gaveAtnd25Awd = AwardManager.gaveAttendees_25;
		saveDat.gaveAtnd50Awd = AwardManager.gaveAttendees_50;
		saveDat.gaveAtnd250Awd = AwardManager.gaveAttendees_250;
		saveDat.gaveAtnd500Awd = AwardManager.gaveAttendees_500;
		saveDat.gaveAtnd1000Awd = AwardManager.gaveAttendees_1000;
		saveDat.showedBreakdownAwd = AwardManager.gaveFirstStageBreakdown;
		saveDat.showedInvOutAwd = AwardManager.gaveFirstInventoryZero;
		saveDat.gaveFirst1000ProfitAwd = AwardManager.gaveFirst1000Profit;
		saveDat.showedNeedMoreBandsAwd = AwardManager.showedNeedMoreBands;
		saveDat.showedNeedTrashCansAwd = AwardManager.showedNeedTrashCans;
		saveDat.showedCampgroundAwd = AwardManager.showedNeedCampground;

		// The lock arrays and boughtVendors are not gathered here; the file gets whatever saveDat
		// already holds from the last load or default build.
		saveDat.talentsBought = saveMan.timeCoord.talentBought;
		saveDat.currentFoodsBought = saveMan.foodMan.currentFoodsBought;
		saveDat.currentFoodQtySold = saveMan.foodMan.currentAmtsSold;
		saveDat.currentFoodRevSold = saveMan.foodMan.currentRevSold;
		saveDat.currentFoodAmtsSpent = saveMan.foodMan.currentAmtSpentOnFood;
		saveDat.expansionsBought = saveMan.tileScript.boughtExpansions;
		saveDat.didTutorial = didTutorial;

		string filePath = Path.Combine (Application.persistentDataPath, "SELLAVIAGame_PlayerSave.Save");

		string saveJson = JsonConvert.SerializeObject (saveDat);
		// File.WriteAllText replaces the file completely. IO errors are not caught here and
		// propagate to the caller, for example Update.
		File.WriteAllText (filePath, saveJson);


		//Save the Tiles
		saveMan.jsonData = JsonConvert.SerializeObject (saveMan.tileDat);
		string fPath = Path.Combine (Application.persistentDataPath, "SELLAVIAGame_TileSave.json");
		File.WriteAllText (fPath, saveMan.jsonData);


	}

	public static void LoadGameData(){

		//LOAD THE JSON FIRST
		saveMan.LoadJSONData ();


		string filePath = Path.Combine (Application.persistentDataPath, "SELLAVIAGame_PlayerSave.Save");

		MonoBehaviour.print (filePath);

		// A missing player file means a first run: defaults are built, pushed into the managers
		// and written out.
		if (!File.Exists (filePath)) {
			//DEFAULT LOAD

			//Check for first time load - if so --> set all vars to default
			saveDat.festivalSatisfaction = 0.0f;
			saveDat.curCash = 95000;
			saveDat.cumulativeAttendees = 0;

			saveDat.curDay = 1;

			//UPGRADES
			saveDat.B1 = false;
			saveDat.B2 = false;
			saveDat.B3 = false;
			saveDat.B4 = false;
			saveDat.B5 = false;

			// TIPS AND TUTORIAL BOOLS SAVE DATA
			saveDat.gaveStartFestAwd = false;
			saveDat.gaveFinishFestAwd = false;
			saveDat.gaveAtnd25Awd = false;
			saveDat.gaveAtnd50Awd = false;
			saveDat.gaveAtnd250Awd = false;
			saveDat.gaveAtnd500Awd = false;
			saveDat.gaveAtnd1000Awd = false;
			saveDat.showedBreakdownAwd = false;
			saveDat.showedInvOutAwd = false;
			saveDat.gaveFirst1000ProfitAwd = false;
			saveDat.showedNeedMoreBandsAwd = false;
			saveDat.showedNeedTrashCansAwd = false;
			saveDat.showedCampgroundAwd = false;


			saveDat.didTutorial = false;

			saveDat.talentsBought = new bool[16];
			for (int i = 0; i < saveDat.talentsBought.Length; i++) {
			
				saveDat.talentsBought[i] = false;

			}

			saveDat.currentFoodsBought = new int[12];

			for (int i = 0; i < saveDat.currentFoodsBought.Length; i++) {
			
				// Every food starts with 50 units. foodMan's arrays need at least 12 entries,
				// because these loops index them directly.
				saveDat.currentFoodsBought [i] = 50;
				saveMan.foodMan.currentFoodsBought[i] = saveDat.currentFoodsBought[i];

			}


			// Current amount SOLD for each food
			saveDat.currentFoodQtySold = new int[12];

			for (int i = 0; i < saveDat.currentFoodQtySold.Length; i++) {
			
				saveDat.currentFoodQtySold[i] = 0;
				saveMan.foodMan.currentAmtsSold[i] = saveDat.currentFoodQtySold[i];

			}


			saveDat.currentFoodRevSold = new int[12];

			for (int i = 0; i < saveDat.currentFoodRevSold.Length; i++) {
			
				saveDat.currentFoodRevSold[i] = 0;
				saveMan.foodMan.currentRevSold [i] = saveDat.currentFoodRevSold[i];

			}

			// Current break in cash for each food
			saveDat.currentFoodAmtsSpent = new float[12];

			for (int i = 0; i < saveDat.currentFoodAmtsSpent.Length; i++) {
			
				saveDat.currentFoodAmtsSpent [i] = 0;
				saveMan.foodMan.currentAmtSpentOnFood [i] = saveDat.currentFoodAmtsSpent [i];
			
			}

			// Vendor Save
			saveDat.boughtVendors = new bool[12];
			for (int i = 0; i < saveDat.boughtVendors.Length; i++) {

				saveDat.boughtVendors[i] = false;

			}


			// Expansions Save
			saveDat.expansionsBought = new bool[3];
			for (int i = 0; i < saveDat.expansionsBought.Length; i++) {

				saveDat.expansionsBought[i] = false;

			}



			// Bool Locks //
			saveDat.Locked_Concession = new bool[12];
			saveDat.Locked_Misc = new bool[14];
			saveDat.Locked_Stages = new bool[5];

			// Set Everything to TRUE (Locked) //
			for (int i = 0; i < saveDat.Locked_Concession.Length; i++) {
			
				saveDat.Locked_Concession [i] = true;
			}

			// Set the starting ones to FALSE (Unlocked)
			saveDat.Locked_Concession [0] = false;
			saveDat.Locked_Concession [4] = false;


			for (int i = 0; i < saveDat.Locked_Misc.Length; i++) {
			
				saveDat.Locked_Misc [i] = true;
			
			}

			// Of the 14 misc items, these five start unlocked.
			saveDat.Locked_Misc [3] = false;
			saveDat.Locked_Misc [5] = false;
			saveDat.Locked_Misc [6] = false;
			saveDat.Locked_Misc [10] = false;
			saveDat.Locked_Misc [13] = false;


			for (int i = 0; i < saveDat.Locked_Stages.Length; i++) {
			
				saveDat.Locked_Stages [i] = true;
			
			}

			// Only stage index 2 starts unlocked.
			saveDat.Locked_Stages [2] = false;


			saveMan.foodMan.vendorsPurchased = saveDat.boughtVendors;


			// Force stages to be setup to ensure starting stages
			TimelineCoordinator.LoadStageStuff(); // Updates the stage lists and arrays

			// Runs after LoadStageStuff, the same order used by the saved-file branch below.
			saveMan.tileScript.CheckExpansions ();


			PlayerManager.mCurrentCash = 95000;
			Debug.Log("PLAYER MONEY IS: " + PlayerManager.mCurrentCash);

			saveMan.playMan.GetPlayerItemLocks(saveDat.Locked_Concession, saveDat.Locked_Misc, saveDat.Locked_Stages);

			// LOCK ALL UPGRADES
			UpgradesManager.stagesBought [0] = false;
			UpgradesManager.stagesBought [1] = false;
			UpgradesManager.stagesBought [2] = false;
			UpgradesManager.stagesBought [3] = false;
			UpgradesManager.stagesBought [4] = false;
			UpgradesManager.UpdatePurchasedStages (); // Disable Upgrades as Standard Setup

			FoodManager.LoadVendorsBought(); // Calls update vendor menu in foodmanager

			FoodManager.LoadFoodsBought();

			// reset awards and tips;
			AwardManager.gaveStartFestivalAward = false;
			AwardManager.gaveFinishedFirstFestivalAward = false;
			AwardManager.gaveAttendees_25 = false;
			AwardManager.gaveAttendees_50 = false;
			AwardManager.gaveAttendees_250 = false;
			AwardManager.gaveAttendees_500 = false;
			AwardManager.gaveAttendees_1000 = false;
			AwardManager.gaveFirstStageBreakdown = false;
			AwardManager.gaveFirstInventoryZero = false;
			AwardManager.gaveFirst1000Profit = false;
			AwardManager.showedNeedMoreBands = false;
			AwardManager.showedNeedTrashCans = false;
			AwardManager.showedNeedCampground = false;

			// With no file, didTutorial is whatever is in memory, which is false on a fresh start,
			// so the tutorial is shown.
			if (didTutorial) {


				saveMan.tutorialObject.SetActive (false);

			} else {

				PlayerManager.mCurrentCash = 95000;

				saveMan.tutorialObject.SetActive (true);
			}






			//Save the new file and player data
			string newSaveJson = JsonConvert.SerializeObject (saveDat);
			// The defaults are written here, then SaveDataToDisk rewrites this file from the
			// managers' live values and also writes the tile file.
			File.WriteAllText (filePath, newSaveJson);


			SaveDataToDisk ();


		} else {
		
			//ELSE LOAD
			string saveJson = File.ReadAllText (filePath);		//Load from save

			// Keys missing from an older file keep their GameData defaults: curDay is 1 and arrays
			// are null, and those nulls are handed to the managers below.
			saveDat = JsonConvert.DeserializeObject<GameData> (saveJson);


			//Assign game vars
			festivalSatisfaction = saveDat.festivalSatisfaction;
			FestivalManager.currentFestivalDay = saveDat.curDay;
			PlayerManager.mCurrentCash = saveDat.curCash;
			cumulAttendees = saveDat.cumulativeAttendees;



			//UPGRADES BOOLS ASSIGN
			UpgradesManager.stagesBought [0] = saveDat.B1;
			UpgradesManager.stagesBought [1] = saveDat.B2;
			UpgradesManager.stagesBought [2] = saveDat.B3;
			UpgradesManager.stagesBought [3] = saveDat.B4;
			UpgradesManager.stagesBought [4] = saveDat.B5;
			// Called now for the loaded flags and called again after the stage lists are rebuilt.
			UpgradesManager.UpdatePurchasedStages (); // Sets the upgrades on the stage canvases

			// TALENT
			saveMan.timeCoord.talentBought = saveDat.talentsBought;

			// FOOD
			saveMan.foodMan.currentFoodsBought = saveDat.currentFoodsBought;
			saveMan.foodMan.currentAmtsSold = saveDat.currentFoodQtySold;
			saveMan.foodMan.currentRevSold = saveDat.currentFoodRevSold;
			saveMan.foodMan.currentAmtSpentOnFood = saveDat.currentFoodAmtsSpent;

			// VENDORS
			saveMan.foodMan.vendorsPurchased = saveDat.boughtVendors;

			// Expansion
			saveMan.tileScript.boughtExpansions = saveDat.expansionsBought;

			// Read from the file here, unlike the default branch, which relies on the in-memory
			// value.
			didTutorial = saveDat.didTutorial;


			//	TIPS AND TUTORIAL BOOLS SAVE DATA
			AwardManager.gaveStartFestivalAward = saveDat.gaveStartFestAwd;
			AwardManager.gaveFinishedFirstFestivalAward = saveDat.gaveFinishFestAwd;
			AwardManager.gaveAttendees_25 = saveDat.gaveAtnd25Awd;
			AwardManager.gaveAttendees_50 = saveDat.gaveAtnd50Awd;
			AwardManager.gaveAttendees_250 = saveDat.gaveAtnd250Awd;
			AwardManager.gaveAttendees_500 = saveDat.gaveAtnd500Awd;
			AwardManager.gaveAttendees_1000 = saveDat.gaveAtnd1000Awd;
			AwardManager.gaveFirstStageBreakdown = saveDat.showedBreakdownAwd;
			AwardManager.gaveFirstInventoryZero = saveDat.showedInvOutAwd;
			AwardManager.gaveFirst1000Profit = saveDat.gaveFirst1000ProfitAwd;
			AwardManager.showedNeedMoreBands = saveDat.showedNeedMoreBandsAwd;
			AwardManager.showedNeedTrashCans = saveDat.showedNeedTrashCansAwd;
			AwardManager.showedNeedCampground = saveDat.showedCampgroundAwd;


			if (didTutorial) {


				Debug.Log ("PLAYER DID THE TUTORIAL.");
				saveMan.tutorialObject.SetActive (false);




			} else {

				Debug.Log ("PLAYER DID NOT!!!! DO THE TUTORIAL.");
				// A player who has not finished the tutorial restarts it with 95000 cash, whatever
				// cash was saved.
				PlayerManager.mCurrentCash = 95000;
				saveMan.tutorialObject.SetActive (true);
			}





			// Bool Locks //
			saveMan.playMan.lockStatus_Concession = saveDat.Locked_Concession;
			saveMan.playMan.lockStatus_Misc = saveDat.Locked_Misc;
			saveMan.playMan.lockStatus_Stages = saveDat.Locked_Stages;


			TimelineCoordinator.LoadStageStuff(); // Updates the stage lists and arrays



			FoodManager.LoadFoodsBought(); // Calls update menu in foodmanager
			FoodManager.LoadVendorsBought(); // Calls update vendor menu in foodmanager


			saveMan.tileScript.CheckExpansions();

			// * Update upgrades - load canvases * //
			UpgradesManager.UpdatePurchasedStages(); // Sets the upgrades on the stage canvases


			// * Load This After * //
			// LOAD THE LOCKS ///
			saveMan.playMan.GetPlayerItemLocks(saveDat.Locked_Concession, saveDat.Locked_Misc, saveDat.Locked_Stages);


		}

	}


	// Load the Tile Data from the JSON
	void LoadJSONData(){

		string filePath = Path.Combine (Application.persistentDataPath, "SELLAVIAGame_TileSave.json");

		if (File.Exists (filePath)) {

			string dataAsJson = File.ReadAllText (filePath);

			saveMan.tileDat = JsonConvert.DeserializeObject<TileData>(dataAsJson);

			for (int i = 0; i < saveMan.tilePropScripts.Count; i++) {

				saveMan.tilePropScripts [i].properties = saveMan.tileDat.tileProps [i];

				// tileUsed and currentObjectOn are read only after ReloadValues has run on the
				// restored properties.
				saveMan.tilePropScripts [i].ReloadValues ();

				int j = saveMan.tilePropScripts [i].properties.currentObjectOn;

				if (saveMan.tilePropScripts [i].tileUsed) {
				
					// Spawns the saved prefab at the saved position and rotation. The prefab must
					// carry a PlacingObject component, which is used next.
					GameObject objPrefab = Instantiate (saveMan.propPrefabs [j],
						saveMan.tilePropScripts [i].properties.currentObjectPosition,
					saveMan.tilePropScripts [i].properties.currentObjectOrientation);
					

					PlacingObject pScript = objPrefab.GetComponent<PlacingObject> ();

					// Turn on colliders
					if (pScript.boxColSelectors.Length > 0) {
					

						for (int k = 0; k < pScript.boxColSelectors.Length; k++) {
						
							pScript.boxColSelectors [k].enabled = true;

						}
					}

					// A restored stage has to get back what placing it originally set: hasStage, a
					// hidden arrow, the "Stage" tag and an enabled BoxCollider.
					if (pScript.isStage) {

						if (!saveMan.festMan.hasStage) {
						
							saveMan.festMan.hasStage = true;
						}

						if (pScript.stageArrowDirection != null) {
						
							pScript.stageArrowDirection.SetActive (false);
						}

						// Add Stage Tag back
						objPrefab.tag = "Stage";
						objPrefab.GetComponent<BoxCollider> ().enabled = true;


						// Add stage info back //
						if (pScript.stageName == "Bigtop") {
						
							saveMan.festMan.stageInfo_BigTop = objPrefab.GetComponent<StageInformation> ();

						} else if (pScript.stageName == "Carousel") {
						
							saveMan.festMan.stageInfo_Carousel = objPrefab.GetComponent<StageInformation> ();

						} else if (pScript.stageName == "Comedy") {
						
							saveMan.festMan.stageInfo_Comedy = objPrefab.GetComponent<StageInformation> ();
						
						} else if (pScript.stageName == "Funhouse") {

							saveMan.festMan.stageInfo_Funhouse = objPrefab.GetComponent<StageInformation> ();

						} else if (pScript.stageName == "Pendulum") {
						
							saveMan.festMan.stageInfo_Pendulum = objPrefab.GetComponent<StageInformation> ();
						
						}

					}



				} // END IF LOOP FOR TILE USED
			}
		}
	}

	/// <summary>
	/// A static entry point that reaches the instance method through the singleton.
	/// </summary>
	public static void ResetTheJson(){

		saveMan.ResetJson ();

	}

	/// <summary>
	/// Clears every tile entry in memory to empty (-1, identity rotation, origin, unused). It does
	/// not write to disk or remove spawned objects; the next save persists the cleared state.
	/// </summary>
	public void ResetJson(){
	

		// cycle through the Json Data
		for (int i = 0; i < tileDat.tileProps.Length; i++) {
			
			tileDat.tileProps [i].currentObjectOn = -1;
			tileDat.tileProps [i].currentObjectOrientation = Quaternion.identity;
			tileDat.tileProps [i].currentObjectPosition = Vector3.zero;
			tileDat.tileProps [i].tileObjectUsed = false;

		}


	
	}


	void OnApplicationPause(bool pauseStatus){

		// When the app gets paused
		if (pauseStatus) {
			
			// While in the in-game tutorial, a pause deletes both save files, so the next launch
			// goes down the first-run path. File.Delete does nothing if a file is missing.
			if (FestivalManager.isInGameTutorial) {

				// Delete the player's save files
				// This will reload them back to the first timeline
				//	next time they boot up the game

				string dataPath = Path.Combine (Application.persistentDataPath, "SELLAVIAGame_TileSave.json");
				string dataPath2 = Path.Combine(Application.persistentDataPath, "SELLAVIAGame_PlayerSave.Save");

				File.Delete (dataPath);
				File.Delete (dataPath2);

			}

		} else {
			
			// Load menu scene
			comingFromReopen = false;
			// Every resume from pause sends the player to the Menu scene.
			SceneManager.LoadScene ("Menu");
		}

	}


	void OnApplicationFocus(bool hasFocus){

		// If the player is in the main tutorial
		// Make sure to wipe their progress and send them back to the menu/intro
		if (FestivalManager.isInGameTutorial) {
			// During the in-game tutorial, only regaining focus acts: it flags the reopen and
			// returns to the Menu scene.
			if (hasFocus) {
				comingFromReopen = true;
				SceneManager.LoadScene ("Menu");
			}
		} else {
		
			// Outside the tutorial, both gaining and losing focus save, but only while no festival
			// has started.
			if (!FestivalManager.isInGameTutorial && !FestivalManager.StartedFestival) {

			 	SaveDataToDisk ();
			}
		
		}
	}



}
