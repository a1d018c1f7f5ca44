/*
 * Runs one parking level. At start it reads the level and car from PlayerPrefs and spawns the
 * level props, a parking target and the vehicles along path points. After about three seconds it
 * hands control to the first vehicle. Each park (enemyDown) pays coins and passes control to the
 * next vehicle, and parking the last one completes the level; otherwise Timeup or levelFailed ends
 * it. UI panels are switched by index through SetActiveItem, with lastUi remembering the panel to
 * return to, and the static GameStart gates Update, vehicle switching and every end-of-level
 * method so each end runs once. Coins, score and per-car progress go to PlayerPrefs, and
 * interstitial ads show on pause and at every level end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AnimalPlay : MonoBehaviour {

	/// <summary>
	/// Test mode spends 100 stored coins for extra time; Live mode needs a rewarded video instead
	/// (getMoreTimePanel, getMoreTime).
	/// </summary>
	public enum mode {Test,Live};
	public mode Mode = mode.Live;
	/// <summary>
	/// Indexed by currentlevel-1; _RandomNumber rejects any path-point index above this entry.
	/// </summary>
	private int[] playerPostion = new int[]{0,21,3,8,9,4,1,14,13,16,17,8,15,11,15,16,17,13,12,1};
	// level declaration
	public static bool GameStart;
	public static int ParkingAreaLeft;
	public static int carLeft;
	public static GameObject parkingBG;
	public static int levelDone;
	public GameObject [] train;
	public Sprite[] StartSprite;
	public GameObject [] UI;		// user interface
	public GameObject [] Players;		// available player.
	public GameObject [] levelProps;		// level props
	public GameObject arrow; 
	public GameObject shadow;			// shadow virtual object
	public GameObject Force; 			// force virtual object
	public GameObject EnemyContainer; 	// enemy container in hierarchy
	public GameObject levelPropsPostion; 	// level props


	//level calculate
	[HideInInspector]public int uicheck;	// tutorial display counter
	public GameObject[] PlayerVehicle;
	[HideInInspector]public GameObject PlayerVehicle2nd;
	[HideInInspector]public int CarNumber;
	[HideInInspector]public int currentlevel;
	private Image CollisionSprite;	// show which object collide with 
	private Text PText; 		// P Text
	private Text fps; 		// fps
	private Text parking_txt; 	// parking_txt
	private Text Coin_txt;    	// coins
	private Text level_txt;		// level_txt
	private bool sceneLoaded;
	private bool showTime;
	public GameObject [] parkingArea;  // Object parking point
	private GameObject player ;
	private int totalParking;  // total objects to be parked like car, grass cutter, aero plane , train
	private int totalParked;	//total parked
	private int levelname;
	private int lastUi;
	private int totalCoin;
	private int levelscore;

	private int[] tempObj;
	private int[] newvalue;
	private int[] oldValue = new int[0];
	private int randomNumber;
	private int parkingAreaAdded;
	private int nextValue;
	private bool newValue;
	private bool parkingplaced;
	private bool player1;

	public GameObject tutorial; // tutorial
	private soundControll soundhandler; // sound controller
	public GameObject _EnemyPosition;
	public GameObject[] Enemy_;
	private TrollyManagement trollyData;

	[HideInInspector]public Vector3 newPostion;
	[HideInInspector]public Vector3 newRotaion;
	[HideInInspector]public GameObject lastPostionObject;
	[HideInInspector]public Transform targetObject;
	private LionControll lionSt;
	private GameObject carload;
	private int currentVehicle;
	private AD Ad;

	/// <summary>
	/// Rows are chosen by CarNumber-1 and columns by currentlevel-1; loadGameAssets copies the
	/// entry into timer.timeLeft, e.g. car 1, level 4 gives 100.
	/// </summary>
	private int[,] levelTimer = new int[,]{{40,40,30,100,40,60,30,50,130,80,120,95,170,70,240,125,140,50,260,180},
										{40,40,30,100,40,60,30,50,130,80,120,95,170,70,240,125,140,50,260,180}};
	private int[,] extraTime = new int[,]{{50,50,45,45,40,40,35,35,30,30,25,25,20,20,15,15,10,10,5,5},
										{25,25,22,22,20,20,16,16,15,15,12,12,10,10,7,7,5,5,5,5}};
	/// <summary>
	/// Four rows of five level numbers; Next loads a scene by the row that holds the new level,
	/// e.g. level 6 is in row 1, which loads CarLevel.
	/// </summary>
	public int[,] level = new int[,]{{1,5,9,13,17},{2,6,10,14,18},{3,7,11,15,19},{4,8,12,16,20}};


	void Start(){
		//level finishing variable
		GameStart = false;
		// Time.timeScale is global and outlives a scene load, and getMoreTimePanel sets it to 0,
		// so a fresh level must restore it.
		Time.timeScale = 1;
		sceneLoaded = false;
		levelDone = 0;
		Ad = GetComponent<AD>();
		// StartCoroutine runs Initializ up to its first yield at once, so loadCar and
		// loadGameAssets have already run before the assignments below.
		StartCoroutine(Initializ());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		soundhandler = transform.GetComponent<soundControll>();
		soundhandler.sound_();
		parkingplaced = true;
		player1 = false;
	}
	void Update(){
		if(GameStart && parkingArea.Length > 0  && sceneLoaded && carLeft != 0){
			arrow.transform.LookAt(parkingArea[0].transform);	//Rotation towards parking
		}
		if (Input.GetKeyDown(KeyCode.Escape)){
			if(lastUi == 11 || lastUi == 12)
				return;
			if(sceneLoaded && (GameStart || UI[3].activeSelf)){
				RandomAd.AdLoaded = false;
				if(UI[3].activeSelf == false)
					Pause();
				else{
					Time.timeScale = 1;
					Resume();
				}
				}
			}
		}
	//main functions
	IEnumerator Initializ(){				// initialize the parameters required
	// Both components are fetched before loadCar, which reads trollyData tables.
	trollyData = GetComponent<TrollyManagement>();
	lionSt = GetComponent<LionControll>();
	loadCar();
	loadGameAssets();
		// Panel 6 is shown alone during the intro; it becomes the play pair {5,9} once GameStart
		// turns true.
		tempObj = new int[1]{6};
		SetActiveItem(tempObj);
		lastUi = 6;
		GameObject.Find ("level_txt").GetComponentInParent<autotype> ().enabled = true;
		arrowDistance (0);
		// parkingArea was sized in loadCar from trollyData.parkingLength for this level.
		totalParking =  parkingArea.Length;
		ParkingAreaLeft = totalParking;
		yield return new WaitForSeconds(0.1f);
		transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
		yield return new WaitForSeconds(2);
		// UIcheck rises by one on every load; the tutorial appears on levels 1 and 3 only while
		// the stored count is 3 or lower.
		uicheck = PlayerPrefs.GetInt("UIcheck");
		transform.GetComponent<AudioSource>().enabled = true;
		yield return new WaitForSeconds(1);
		GameStart = true;
		updateStatus();
		Debug.Log(uicheck);
		tempObj = new int[2]{5,9};
		SetActiveItem(tempObj);
		lastUi = 9;
		if(currentlevel == 1 || currentlevel == 3){
            if(uicheck <= 3)
            {
                PlayerPrefs.SetInt("UIcheck", uicheck + 1);
                tutorial.SetActive(true); //tutorial for first and third level
            }
            else
            {
				PlayerPrefs.SetInt ("UIcheck", uicheck + 1);
                tutorial.SetActive(false);
            }
		}
		else{
            PlayerPrefs.SetInt("UIcheck", uicheck + 1);
            tutorial.SetActive(false);
        }

		// Only the current vehicle starts with physics and control; the others stay idle until
		// Switch_Animal.
		PlayerVehicle[currentVehicle].GetComponent<Rigidbody>().isKinematic = false;
		MonoBehaviour Player_controller  = PlayerVehicle[currentVehicle].GetComponent("AnimalController")as MonoBehaviour;
		Player_controller.enabled = true;
		sceneLoaded = true;
		// Preloads an interstitial for the later ShowInterstitial calls.
		Ad.RequestInterstitial();
}

	public void updateStatus(){	// update coin, point and our game object
		// Only the remaining parking count is drawn; coin values are not shown here.
		parking_txt.text = " "+ParkingAreaLeft;	// Points in play panel
	}

	public void hideTutorial(){
		Debug.Log ("hideTut");
		PlayerPrefs.SetInt("UIcheck",PlayerPrefs.GetInt("UIcheck")+1);
		tempObj = new int[2]{5,9};
		SetActiveItem(tempObj);
		lastUi = 9;
	}

	public void coinCollect(){	// Collect coin
		// totalCoin grows over the level and the whole running total is added to stored Coin: the
		// first park adds 100, the second adds 200, so two parks raise Coin by 300.
		totalCoin = totalCoin + 100; 
		PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin") + totalCoin);
		updateStatus();
	}

	public void coindeduct(){	// Decrease Point
		// Stored Coin drops by a flat 100, while totalCoin also drops by 100.
		totalCoin = totalCoin - 100;
		PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin") - 100);
		Debug.Log(totalCoin);
		updateStatus();
	}

	public void arrowDistance(int i){ // for distance arrows
		// The table has one row per car; CarNumber from PlayerPrefs is 1-based.
		arrow.transform.localPosition = trollyData.arrowDistance[CarNumber-1][i];
	}


	// load car array parameter
	private int[][] car = new int[][]{new int[]{0,1},new int[]{0,1},new int[]{0,1},new int[]{0,1},
									new int[]{2},new int[]{2},new int[]{2},new int[]{2},
									new int[]{3,3},new int[]{3,3},new int[]{3,3},new int[]{3,3},
									new int[3],new int[3],new int[3],new int[3],
									new int[]{1,1,1,1},new int[]{1,1,1,1},new int[]{1,1,1,1},new int[]{1,1,1,1}
									};
	public void loadCar(){
		currentlevel = PlayerPrefs.GetInt("CurrentLevel");
		// parkingArea must be sized before the path loop below fills it.
		parkingArea = new GameObject[trollyData.parkingLength[currentlevel-1]];

		CarNumber = PlayerPrefs.GetInt("car");
		// levelname is only set for cars 1 and 2.
		if(CarNumber == 1){
			levelname = PlayerPrefs.GetInt("Car1Level") + 1;
			Debug.Log(levelname + " levelname");
		}
		else if(CarNumber == 2){
			levelname = PlayerPrefs.GetInt("Car2Level") + 1;
			Debug.Log(levelname + " levelname");
		}
		currentlevel = PlayerPrefs.GetInt("CurrentLevel"); 

		for (int i = 0; i < train.Length; i++) {
			train [i].SetActive (false);
		}
		// Only the train matching CarNumber stays active, so CarNumber must lie in
		// 1..train.Length.
		train [CarNumber-1].SetActive (true);
		PlayerVehicle = new GameObject[car[currentlevel-1].Length];

		Instantiate(levelProps[trollyData.propsPosition[currentlevel-1][0]],levelPropsPostion.transform.position,levelPropsPostion.transform.rotation);

		// parkingplaced is still false here (field default), so path point 0 gets Enemy_[0] as
		// parkingArea[0]; each later point i spawns vehicle i-1. E.g. row {0,1}: point 0 target,
		// point 1 Players[0], point 2 Players[1].
		for(int i=0;i<trollyData.levelPath[currentlevel-1].Length;i++){
			if(!parkingplaced){
				GameObject e = Instantiate(Enemy_[0] ,_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.position,
												_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.rotation)as GameObject;
												e.transform.parent = EnemyContainer.transform;
												parkingArea[parkingAreaAdded] = e;
												parkingAreaAdded ++;
												parkingplaced = true;
			}
			else{
				PlayerVehicle[i-1]= Instantiate(Players[car[currentlevel-1][i-1]],_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.position,
				_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][i]).transform.rotation) as GameObject;
				// Only the first spawned vehicle is tagged "Player" and has this object parented
				// to it, so this object moves with the vehicle it controls.
				if(!player1){
				transform.parent = PlayerVehicle[i-1].transform;
				transform.position = PlayerVehicle[i-1].transform.position;
				transform.rotation = PlayerVehicle[i-1].transform.rotation;
				PlayerVehicle[i-1].tag = "Player";
				PlayerVehicle[i-1].transform.GetChild(0).tag = "Player";
				player1 = true;
				}
			} 
		}
		
		// carLeft counts vehicles, not parking targets.
		carLeft = PlayerVehicle.Length;
		Debug.Log(carLeft);
		PlayerPrefs.SetString ("carName", PlayerVehicle [currentVehicle].name);
		GameStart = true;
		// AnimalParking.PlayerCar must track the controlled vehicle; Switch_Animal updates it on
		// each handover.
		AnimalParking.PlayerCar = PlayerVehicle[currentVehicle];
		// Slots start at 100 so empty slots match no child index below 100 in _RandomNumber; the
		// path-point markers are hidden.
		newvalue = new int[_EnemyPosition.transform.childCount];
		for(int i = 0;i < _EnemyPosition.transform.childCount;i++){
			newvalue[i] = 100;
			_EnemyPosition.transform.GetChild(i).GetComponent<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// For i = 0, the current vehicle still has control, so it is released and retagged "collision".
	/// For i = 1, the next vehicle takes control and currentVehicle advances by one. There must be a
	/// next vehicle; enemyDown calls this only while carLeft is nonzero.
	/// </summary>
	public void Switch_Animal(){
		for(int i=0;i<2;i++){
			Debug.Log(currentVehicle+i);
		MonoBehaviour Player_controller  = PlayerVehicle[currentVehicle+i].GetComponent("AnimalController")as MonoBehaviour;
		if(Player_controller.enabled){
			Player_controller.enabled = false;
				PlayerVehicle[currentVehicle+i].tag = "collision";
				PlayerVehicle[currentVehicle+i].transform.GetChild(0).tag = "collision";
		}else{
				tempObj = new int[2]{5,9};
				SetActiveItem(tempObj);
				lastUi = 9;
				// Like loadCar does for the first vehicle, this object is moved onto and parented
				// to the newly controlled vehicle.
				transform.position = PlayerVehicle[currentVehicle+i].transform.position;
				transform.rotation = PlayerVehicle[currentVehicle+i].transform.rotation;
				transform.parent = PlayerVehicle[currentVehicle+i].transform;
				PlayerVehicle[currentVehicle+i].tag = "Player";
				PlayerVehicle[currentVehicle+i].transform.GetChild(0).tag = "Player";
			Player_controller.enabled = true;
				PlayerVehicle[currentVehicle+i].GetComponent<Rigidbody>().isKinematic = false;
				AnimalParking.PlayerCar = PlayerVehicle[currentVehicle+i];
			currentVehicle=currentVehicle+i;
			// Zeroing newPostion makes resetPostion fall back to this vehicle's spawn point.
			newPostion = Vector3.zero;
			newRotaion = Vector3.zero;
				Debug.Log(currentVehicle+i);	
			}
		}
	}
	public void resetPostion(){
		// An x of 0 is taken as no saved point. Vehicle k spawned at levelPath[k+1], so vehicle 1
		// returns to path point 2; otherwise the saved spot is used with the z roll cleared.
		// Velocity is zeroed either way.
		if (newPostion.x == 0) {
			PlayerVehicle [currentVehicle].transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][currentVehicle+1]).transform.rotation;
			PlayerVehicle [currentVehicle].transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel-1][currentVehicle+1]).transform.position;
		}
		else {
			PlayerVehicle [currentVehicle].transform.eulerAngles = new Vector3(newRotaion.x,newRotaion.y,0);
			PlayerVehicle [currentVehicle].transform.position = newPostion;
		}
		PlayerVehicle [currentVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	private void _RandomNumber(){
		// A child index is accepted only if newvalue doesn't already hold it and it isn't above
		// playerPostion[currentlevel-1]; accepted values fill newvalue in order, and a rejected
		// draw recurses to draw again.
		randomNumber = Random.Range(0,_EnemyPosition.transform.childCount);
		oldValue = new int[newvalue.Length];
		newValue = true;
		for(int i = 0;i < newvalue.Length;i++){
			oldValue[i] = newvalue[i];
			if(randomNumber == newvalue[i] || randomNumber > playerPostion[currentlevel-1]){
				newValue = false;
			}
		}
		if(newValue){
			newvalue[nextValue] = randomNumber;
			nextValue++;
		}
		else{ 
			_RandomNumber();
		}
	}

	public void loadGameAssets(){	// load all asset
		timer.currentLevel = currentlevel;										// send current level to timer Script
		timer.timeLeft = levelTimer[CarNumber-1,currentlevel-1];
		fps = GameObject.Find ("FPS").GetComponent<Text>();
		fps.gameObject.SetActive (true);
		parking_txt = GameObject.Find ("parking_txt").GetComponent<Text>();
		updateStatus();															// update both coins and points text object
	}
	
	public void warning_cancel(){	// panel cancel button
		Time.timeScale = 1;
		RandomAd.AdLoaded = false;
		// lastUi 9 means play was in progress, so the pair {5,9} returns; any other panel is
		// restored alone.
		if(lastUi == 9)
			{
				tempObj = new int[2]{5,9};
				SetActiveItem(tempObj);
			}
			else
			{
				tempObj = new int[1]{lastUi};
				SetActiveItem(tempObj);
			}
	}
	public void Quit_app(){			// quit button from pause menu
		// Panels may have left timeScale at 0, and it would carry into the next scene.
		Time.timeScale = 1;
		Application.LoadLevel("LevelSelection");
	}

	public IEnumerator _switchCar(){
		yield return new WaitForSeconds(1.5f);
		// GameStart is false while paused or after the level ends, so the handover waits for
		// Resume and never happens after an end.
		while(!GameStart)
			yield return null;
		Switch_Animal();
	}

	/// <summary>
	/// Each parked vehicle pays coins. The last one completes the level; otherwise control moves to
	/// the next vehicle after 1.5 s, or on resume if the level is paused by then.
	/// </summary>
	public void enemyDown(){
		ParkingAreaLeft--;
		carLeft--;
		totalParked ++;
		coinCollect();
		tempObj = new int[1]{5};
		SetActiveItem(tempObj);

		Debug.Log(carLeft);
		// The last parked vehicle ends the level; otherwise the next takes over after the delay.
		if(carLeft == 0){
			LeveComplete();
		}else if(carLeft != 0){
			StartCoroutine(_switchCar());
		}
	}
	public void cancelMoreLife(){
		levelFailed();
	}

	public void getMoreTimePanel(){
		// Time stays frozen while a more-time panel is up; getMoreTime or a finished rewarded
		// video sets it back to 1.
		Time.timeScale = 0;
		if(Mode == mode.Test){
		// Test mode shows panel 12 only with at least 100 stored coins; with fewer it goes
		// straight to Timeup.
		if(PlayerPrefs.GetInt("Coin") >= 100  ){
						if(UI[12].activeSelf == false){
							if(tutorial.GetComponent<Tutorial>().tut_active == true){
								tutorial.SetActive(false);
							}
							tempObj = new int[1]{12};
							SetActiveItem(tempObj);
							lastUi = 12;
						}
					}else{
						Timeup();
					}
		}else if(Mode == mode.Live){
			if(tutorial.GetComponent<Tutorial>().tut_active == true){
				tutorial.SetActive(false);
			}
			// Live mode shows panel 13 only when a rewarded video is ready.
			if (Advertisement.IsReady ("rewardedVideo")) {
			if(UI[13].activeSelf == false){
				tempObj = new int[1]{13};
				SetActiveItem(tempObj);
				lastUi = 13;
			}
			}
			else{
				Timeup();
			}
		}
	}
	public void getMoreTime(){ // panel for get more time
		// Ignored once the level has ended, since each end clears GameStart.
		if(!GameStart)
			return;
		// Low drag lets the vehicle move again; LeveComplete and showScore raise it to 5.
		PlayerVehicle[currentVehicle].GetComponent<Rigidbody>().drag = 0.05f;
		if(Mode == mode.Test){
		if(PlayerPrefs.GetInt("Coin") >= 100  ){
			// 100 stored coins buy 30 seconds.
			timer.timeLeft += 30f;
			PlayerPrefs.SetInt ("Coin", PlayerPrefs.GetInt ("Coin") - 100);	// Save Total Point
			updateStatus ();
			if(tutorial.GetComponent<Tutorial>().tut_active == true){
				tutorial.SetActive(true);
			}
			tempObj = new int[2]{5,9};
			SetActiveItem(tempObj);
			lastUi = 5;
			Time.timeScale = 1;
			}else{
				Timeup();
			}
		}else if(Mode == mode.Live){
			if(tutorial.GetComponent<Tutorial>().tut_active == true){
				tutorial.SetActive(false);
			}
         	// In Live mode the time is granted later in HandleShowResult.
         	ShowRewardedAd();
		}
	}
	
	public void cancelMoreTime(){
		Timeup();
	}
	// set active true or false for orange selected button
	public void SetActiveItem(int[] obj){			// set active panel index number
		// Every UI entry is hidden, then those whose index appears in obj are shown, e.g. {5,9}
		// leaves only UI[5] and UI[9]. Null entries are skipped when hiding.
		for (int i = 0; i < UI.Length ;i++) {
			if(UI[i])
				UI[i].SetActive(false);
				for(int j = 0 ; j < obj.Length ; j++){ // active all selected
					if(obj[j] == i)
						UI[i].SetActive(true);
				}
		}
	}
	/// <summary>
	/// Destroys every element except the one at position carN, counted in foreach order.
	/// </summary>
	public void DeleteUnusedItem(GameObject[] obj,int carN){		// destroy unused arrows
		int i = 0;
		foreach(GameObject item in obj){
			if(i == carN)
			{
				i++;
				continue;
			}
			i++;
			Destroy(item);
		}
	}
	public void Pause(){ 	// pause panel
		Debug.Log("valrevio");
		// An interstitial shows on each pause; Resume requests the next one.
		Ad.ShowInterstitial();
		RandomAd.AdLoaded = false;
		if(tutorial.GetComponent<Tutorial>().tut_active == true){
			tutorial.SetActive(false);
		}
			GameStart = false;
			tempObj = new int[1]{3};
			SetActiveItem(tempObj);
			lastUi = 3;
			soundhandler.muteSound();
	}

	public void Resume(){
		if(tutorial.GetComponent<Tutorial>().tut_active == true)
		{
			tutorial.SetActive(true);
		}
		GameStart = true;
		tempObj = new int[2]{5,9};
		SetActiveItem(tempObj);
		lastUi = 9;
		soundhandler.muteSound();
		Ad.RequestInterstitial();
	}

	public void Next(){	// next level named 'Continue button'
		 Debug.Log("Next");
		 // The next level number is saved before the scene change so the new scene's loadCar reads
		 // it.
		 PlayerPrefs.SetInt("CurrentLevel",currentlevel + 1);
       currentlevel = PlayerPrefs.GetInt("CurrentLevel");
       for(int j=0;j < level.GetLength(0);j++){				// all level array j value
            for(int i=0;i < level.GetLength(1);i++){								// 5 level in each array
                if(level[j,i] == currentlevel){
                    int task = j;
                    Debug.Log(task);
                    // Rows 0 and 2 load AnimalLevel with Task equal to the row, row 1 loads
                    // CarLevel with Task 1, and row 3 loads TrainLevel with Task 4. A number in no
                    // row, such as 21, loads nothing.
                    if(task == 0 || task == 2 ){
                        Debug.Log(task);
						if(task == 0)
							PlayerPrefs.SetInt("Task",0);
						else
							PlayerPrefs.SetInt("Task",2);
						Application.LoadLevel("AnimalLevel");
                      }else if(task == 1) {
						  Debug.Log(task);
						PlayerPrefs.SetInt("Task",1);
						Application.LoadLevel("CarLevel");
					} else if(task == 3) {
						 Debug.Log(task);
						PlayerPrefs.SetInt("Task",4);
						 Application.LoadLevel("TrainLevel");
						}
                    }
                }
            }
	}
	public void Retry(){	// now or later panel retry button
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
		Debug.Log("Retry");
	}
	public void Level(){		// load MainMenu level
		Time.timeScale = 1;
		// Level and Menu differ only in the UINumber stored before loading MainMenu.
		PlayerPrefs.SetInt("UINumber",2);
		Application.LoadLevel("MainMenu");
	}
	
	public void Menu(){		// MainMenu level
		Time.timeScale = 1;
		PlayerPrefs.SetInt("UINumber",0);
		Application.LoadLevel("MainMenu");
	}
	/// <summary>
	/// Runs once: it needs carLeft 0 and GameStart true, and it clears GameStart so Timeup and
	/// levelFailed cannot show their panels afterwards. Progress goes to Car1Level or Car2Level, as
	/// loadCar reads it for this car.
	/// </summary>
	public void LeveComplete(){ 	// all object are parked
		Debug.Log("levelcomplete");
		if(carLeft != 0)
			return;
		if(!GameStart)
			return;
		if(tutorial.activeSelf)
			tutorial.SetActive(false);
		GameStart = false;

		// High drag brings the last vehicle to a stop.
		PlayerVehicle[currentVehicle].GetComponent<Rigidbody>().drag = 5f;
		transform.GetComponent<AudioSource>().enabled = false;
		Debug.Log (currentlevel);
		PlayerPrefs.SetInt("Car"+CarNumber+"Level",currentlevel+1);
		// Level 20 is the highest number in the level table.
		if(currentlevel == 20){
			tempObj = new int[1]{2};
			SetActiveItem(tempObj);
			lastUi = 2;	// if last level happens than show special completion congrats
		}else{
			tempObj = new int[1];
			SetActiveItem(tempObj);
			lastUi = 0;	// otherwise show the regular completion panel
		}
		// State 1 adds the time bonus to the score.
		saveScore(1);
		Ad.ShowInterstitial();
	}
	int postionNumber = 0;
	/// <summary>
	/// Every 5 s parkingArea[1] moves to the next path point until all have been visited, so the
	/// level needs at least two parking areas.
	/// </summary>
	public IEnumerator checkPostion(){
			yield return new WaitForSeconds(5f);
			if(postionNumber < _EnemyPosition.transform.childCount){
				parkingArea[1].transform.position = _EnemyPosition.transform.GetChild(postionNumber).transform.position;
				parkingArea[1].transform.rotation = _EnemyPosition.transform.GetChild(postionNumber).transform.rotation;
				postionNumber ++;
				StartCoroutine(checkPostion());
			}
	}
public void Timeup(){ 	// timeup
		// The guard makes this run once and never after a completion or failure.
		if(!GameStart)
			return;
		GameStart = false;
		if(tutorial.GetComponent<Tutorial>().tut_active == true){
				tutorial.SetActive(false);
			}
		tempObj = new int[1]{4};
		lastUi = 4;
		SetActiveItem(tempObj);
		// State 2 scores only parked vehicles, with no time bonus.
		saveScore(2);
		Ad.ShowInterstitial();
	}
	
	public void levelFailed(){	// level failed
		if(!GameStart)
			return;
		GameStart = false;
		if(tutorial.GetComponent<Tutorial>().tut_active == true){
				tutorial.SetActive(false);
			}
		tempObj = new int[1]{1};
		lastUi = 1;
		SetActiveItem(tempObj);
		saveScore(2);
		Ad.ShowInterstitial();
	}
	
	public void saveScore(int gameState){
		if(gameState == 1){	// level complete
			// The cast truncates timeLeft before the multiply: 3 parked with 20.7 s left gives
			// 1500 + 200 = 1700, added to TotalScore.
			levelscore = (totalParked * 500) + (int)timer.timeLeft * 10;
		}else if(gameState == 2){
			levelscore = totalParked * 500;
		}
		PlayerPrefs.SetInt("TotalScore",PlayerPrefs.GetInt("TotalScore") + levelscore);
	}

	/// <summary>
	/// Loops forever, every 2 s, alternating the text; showTime starts false, so time shows first,
	/// and the vehicle turns kinematic after the first wait.
	/// </summary>
	public IEnumerator showScore(){
		PlayerVehicle[currentVehicle].GetComponent<Rigidbody>().drag = 5f;
		yield return new WaitForSeconds(2);
		PlayerVehicle[currentVehicle].GetComponent<Rigidbody>().isKinematic = true;
		Text score = GameObject.Find("score_txt").GetComponent<Text>();
		if(showTime)
			score.text = "Score : " + levelscore;
		if(!showTime)
			score.text = "Time : " + (int)timer.timeLeft;

		showTime = !showTime;
		StartCoroutine(showScore());
	}

	public void AD1(){
		// A store page is chosen by RandomAd.AdNumber 0–7; any other value opens nothing.
		if(RandomAd.AdNumber == 0)
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityhelicoptersimulatorgame");
		if(RandomAd.AdNumber == 1)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflypilotsimulator&hl=en");
		if(RandomAd.AdNumber == 2)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflysim");
		if(RandomAd.AdNumber == 3)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightsimulator&hl=en");
		if(RandomAd.AdNumber == 4)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.forageharvestersimulator");
		if(RandomAd.AdNumber == 5)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.hillClimbdirttrucker");
		if(RandomAd.AdNumber == 6)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.planeparkingsimulator");
		if(RandomAd.AdNumber == 7)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.trainsimulatordrive");
	}

IEnumerator levelcomplete(){
		// The play panel and arrow hide at once; after 1 s LeveComplete still refuses unless
		// carLeft is 0 and GameStart is true.
		UI [9].SetActive (false);
		arrow.SetActive (false);
		 yield return new WaitForSeconds(1);
		LeveComplete ();
	}
	public void complete(){
		StartCoroutine (levelcomplete ());
	}

	public void ShowRewardedAd()
     {
         if (Advertisement.IsReady("rewardedVideo"))
         {
             var options = new ShowOptions { resultCallback = HandleShowResult };
             Advertisement.Show("rewardedVideo",options);
         }
		 else{
			// With no video ready the level times out instead.
			Timeup();
		 }
     }
 
     private void HandleShowResult(ShowResult result)
     {
         switch (result)
         {
             case ShowResult.Finished:
                 Debug.Log("The ad was successfully shown.");
                 // Adds 40 s only if the timer has run out; only Finished restores time and the
                 // play panels, while Skipped and Failed only log.
                 if(timer.timeLeft <= 0){
					timer.timeLeft += 40;
				 }
				 Time.timeScale = 1;
				 updateStatus();
				tempObj = new int[2]{5,9};
				SetActiveItem(tempObj);
				lastUi = 5;
                 break;
             case ShowResult.Skipped:
                 Debug.Log("The ad was skipped before reaching the end.");
                 break;
             case ShowResult.Failed:
                 Debug.LogError("The ad failed to be shown.");
                 break;
         }
     }
}
