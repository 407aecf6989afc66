/*
 * Holds the game's shared state in static fields, such as ownership arrays, effect settings, star
 * counts and current and best scores per mode, plus one scene instance reached through instance.
 * Awake resets the current scores and prepares ads, and Start runs an update check guarded by a
 * static counter. gameStart records the mode, creates the rocket (whose Awake registers itself as
 * currentCharacter), points the camera at it and enables that mode's content. At death, mainJoin
 * and mainJoinSet save best scores, bank collected stars and load scene 1. endPointEnter_IE loops
 * the course back to the start with a faster rocket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class gameManager : MonoBehaviour {
	public static int version = 37;
	public static int startGameTimes = 0;
	public static int playGameCount = 0;

	public static int unLockCount = 0;

	public static GameObject currentCharacter;

	public static int selectCharacterID = 0;

	/// <summary>
	/// Indexed by character ID; Awake marks ID 0 as owned.
	/// </summary>
	public static bool[] characterOwn = new bool[60];
	public static int[] characterNewValue = new int[60];

	public static int characterPackPrice;

	public static float selectEffectSize = 0.5f;
	public static float selectEffectDistance = 0.4f;
	public static int selectEffectID;
	/// <summary>
	/// Trail colours indexed by effect ID; fuelRocket reads the entry for selectEffectID.
	/// </summary>
	public static Color[] saveEffectColor = new Color[45];

	public static bool[] effectOwn = new bool[45];
	public static int[] effectNewValue = new int[45];

	public static int effectPackPrice;

	/// <summary>
	/// Gate read by fuelRocket.Update and getObject timers; false stops rocket input and movement.
	/// </summary>
	public static bool gamePlaying;

	public static int starValue = 0;
	public static int collectedStarValue = 0;
	/// <summary>
	/// Stars gathered in the current run, added to starValue by mainJoinSet.
	/// </summary>
	public static int collectStarValue = 0;

	public static long bestScore = 0;
	public static long normalScore = 0;

	public static long infiniteBestScore = 0;
	public static long normalScore_I = 0;

	public static long timingBestScore = 0;
	public static long normalScore_T = 0;

	public static long colorBestScore = 0;
	public static long normalScore_C = 0;

	public static long repeatBestScore = 0;
	public static long normalScore_R = 0;

	public static int playUnLockCount = 0;

	public static int adGetStarValue = 0;


	public GameObject scoreParent;

	public static Vector3 startPosition;
	public float _stageSpeed;
	public Vector3 _startPosition;
	public int _adGetStarValue;

	public static portalManager porManager;


	private int currentStage;

	GameObject scoreUI;

	public static int initializeIndex;

	public static gameManager instance;

	public Color firstStartEffectColor;

	public GameObject shootingStar;
	public GameObject endPointPortal;
	public GameObject endPointSplash;

	public int endPointReachNum;

	/// <summary>
	/// Pickups and meteors deactivated this loop, reactivated by getObjectReset.
	/// </summary>
	public List<Transform> playGetObjects;


	public Transform limitless;

	public Transform timing;

	public Transform colorMode;

	public Transform repeatMode;

	/// <summary>
	/// Selects the mode set up by gameStart: 1 limitless, 2 timing, 3 colorMode, 4 repeatMode, 0
	/// the default stage.
	/// </summary>
	public int modeId;

	void Awake(){
		// Restores normal time in case a previous scene changed it.
		Time.timeScale = 1f;
		instance = GetComponent<gameManager>();

		normalScore = 0;
		normalScore_I = 0;
		normalScore_T = 0;
		normalScore_C = 0;
		normalScore_R = 0;

		characterOwn[0] = true;
		effectOwn[0] = true;

		startPosition = _startPosition;
		adGetStarValue = _adGetStarValue;

		porManager = GetComponent<portalManager>();


		characterPackPrice = 1500;
		effectPackPrice = 1000;

		// A banner is created only with a network connection and no existing banner, shown if one
		// exists, and an interstitial is preloaded.
		if(ADManager.instance != null){
			
			if(googlePlayManager.instance.networkCheck() && ADManager.banner == null){
				ADManager.instance.bannerCreate();
			}
			
			if(ADManager.banner != null){
				ADManager.instance.bannerShow();
			}
			
			ADManager.instance.LoadInterstitialAd();
		}

	}

	void Start(){
		Initialize();
	}




	void Initialize(){

		// Because initializeIndex is static, later loads of this scene skip the check.
		if(initializeIndex != 0)					return;
		
		// Asks the player to update when the stored app version is newer than this build's
		// version.
		if(version < versionLoad.app_version){
			
			if(Application.systemLanguage == SystemLanguage.Korean){
				AndroidDialog dialog = AndroidDialog.Create("업데이트 알림", "다음 버전이 있습니다. 업데이트 하시겠습니까?");
				dialog.ActionComplete += OnDialogClose;
			}
			else{
				AndroidDialog dialog = AndroidDialog.Create("Update Notification", "The next version exists. Do you want to update?");
				dialog.ActionComplete += OnDialogClose;
			}
		}

		initializeIndex ++;
	}

	void OnDialogClose (AndroidDialogResult result) {
	
		// YES opens the store page; NO only logs.
		switch(result) {
		case AndroidDialogResult.YES:
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.Tallavik.Space");

			break;
		case AndroidDialogResult.NO:
			Debug.Log("No button pressed");
			break;
		}
	
	}

	/// <summary>
	/// When an interstitial is ready, it is shown instead of calling mainJoinSet here; otherwise
	/// the return to the main scene happens right away.
	/// </summary>
	public static void mainJoin(){

		if(ADManager.instance != null){
			if(ADManager.instance.IsInterstisialsAdReady){
				ADManager.instance.ShowInterstitialAd(0);
			}
			else{
				instance.mainJoinSet();
			}
		}
		else{
			instance.mainJoinSet();
		}
	}


	/// <summary>
	/// Best scores are saved first, then the run's stars are banked and collectStarValue is zeroed
	/// so they cannot be added twice, before scene 1 loads.
	/// </summary>
	public void mainJoinSet(){
		bestScoreSet();
		starPlus(collectStarValue);
		collectStarValue = 0;
		gamePlaying = false;
		currentCharacter = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		playGetObjects.Clear();
		Application.LoadLevelAsync(1);
	}

	public static void Pause(){
		gamePlaying = false;
	}

	public static void Continue(){
		gamePlaying = true;
	}

	/// <summary>
	/// modeId and gamePlaying are set before characterCreate, because the rocket's Awake reads the
	/// mode and its Update checks gamePlaying.
	/// </summary>
	public static void gameStart(int _modeId){
		instance.modeId = _modeId;
		if(soundManager.bgmOptionState){
			soundManager.bgmPlay(_modeId);
		}

		googlePlayManager.instance.submitEvent(0, 1);

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		if(ADManager.instance != null && ADManager.banner != null){
			ADManager.instance.bannerHide();
		}

		// A negative evaluationCount turns counting off.
		if(UIManager.evaluationCount >= 0){
			UIManager.evaluationCount ++;
		}

		instance.shootingStar.SetActive(false);

		playUnLockCount = 0;

		instance.scoreParent.SetActive(true);
		
		UIManager.instance.mainClose();

		gamePlaying = true;
		// Instantiate runs the rocket's Awake immediately, which sets currentCharacter before
		// cameraTargetSet uses it.
		characterCreate();
		cameraTargetSet();

		if(_modeId == 0){
			// The main guide is shown only for Korean-language players whose saved mainGuide flag
			// is 0.
			if(EncryptedPlayerPrefs.GetInt("mainGuide") == 0 && Application.systemLanguage == SystemLanguage.Korean){
				UIManager.instance.mainGuideOn();
			}
		}
		else if(_modeId == 1){
			stageManager.instance.stage[0].SetActive(false);
			instance.limitless.gameObject.SetActive(true);
		}
		else if(_modeId == 2){
			stageManager.instance.stage[0].SetActive(false);
			instance.timing.gameObject.SetActive(true);
		}
		else if(_modeId == 3){
			stageManager.instance.stage[0].SetActive(false);
			instance.colorMode.gameObject.SetActive(true);
		}
		else if(_modeId == 4){
			stageManager.instance.stage[0].SetActive(false);
			instance.repeatMode.gameObject.SetActive(true);
		}

		UIManager.windowState = -1;
	}

	public void endPointEnter(){
		StartCoroutine("endPointEnter_IE");
	}

	/// <summary>
	/// Pauses play, fades the splash in, rewards the player, and behind the splash resets the
	/// stage, pickups and rocket before fading out and resuming.
	/// </summary>
	IEnumerator endPointEnter_IE(){
		gamePlaying = false;
		TweenAlpha.Begin(endPointSplash,0.5f,1f);
		portalManager.endPointReward(400);

		yield return new WaitForSeconds(0.5f);

		stageManager.stageOff(5);
		// Restores pickups taken during this loop so the course is full again.
		getObjectReset();
		currentCharacter.transform.position = new Vector3(-3f,22.3f,0f);
		fuelRocket rocket = currentCharacter.GetComponent<fuelRocket>();
		rocket.curSpeed = 0;
		// Each loop adds 3 to moveSpeed with a cap of 55, e.g. 53 becomes 56 and is clamped to 55.
		rocket.moveSpeed += 3;
		rocket.currentLevel = 0;
		rocket.distanceSet();

		if(rocket.moveSpeed >= 55){
			rocket.moveSpeed = 55;
		}

		endPointReachNum ++;

		yield return new WaitForSeconds(0.5f);

		TweenAlpha.Begin(endPointSplash,0.5f,0);

		gamePlaying = true;
	}

	/// <summary>
	/// Reactivates every recorded object, then empties the list so the next loop starts fresh.
	/// </summary>
	public void getObjectReset(){

		for(int i = 0; i < playGetObjects.Count; i++){
			playGetObjects[i].gameObject.SetActive(true);
		}

		playGetObjects.Clear();
	}

	public void playObjectAdd(Transform obj){
		playGetObjects.Add(obj);
	}



	


	/// <summary>
	/// Saves and reports a new best score only for the current mode, then always updates the play
	/// count, unlock total and achievements, and submits the mode's score.
	/// </summary>
	public static void bestScoreSet(){

		if(instance.modeId == 0){
			if(bestScore < normalScore){
				bestScore = normalScore;
				saveLoadManager.bestScoreDiskSave(bestScore, 0);
				// The long score is cast to int for the achievement call.
				achivementManager.instance.highScore((int)normalScore);
			}
		}
		else if(instance.modeId == 1){
			if(infiniteBestScore < normalScore_I){
				infiniteBestScore = normalScore_I;
				saveLoadManager.bestScoreDiskSave(infiniteBestScore, 1);
			}
		}
		else if(instance.modeId == 2){
			if(timingBestScore < normalScore_T){
				timingBestScore = normalScore_T;
				saveLoadManager.bestScoreDiskSave(timingBestScore, 2);
			}
		}
		else if(instance.modeId == 3){
			if(colorBestScore < normalScore_C){
				colorBestScore = normalScore_C;
				saveLoadManager.bestScoreDiskSave(colorBestScore, 3);
			}
		}
		else if(instance.modeId == 4){
			if(repeatBestScore < normalScore_R){
				repeatBestScore = normalScore_R;
				saveLoadManager.bestScoreDiskSave(repeatBestScore, 4);
			}
		}

		playGameCount ++;
		// Adds this run's lock openings to the lifetime total.
		unLockCount += playUnLockCount;

		saveLoadManager.playCountSave();

		achivementManager.instance.playGame(playGameCount);
		achivementManager.instance.unLock(unLockCount);

		if(instance.modeId == 0){
			googlePlayManager.instance.submitScore(normalScore);
		}
		else if(instance.modeId == 1){
			googlePlayManager.instance.submitScore_3(normalScore_I);
		}
		else if(instance.modeId == 2){
			googlePlayManager.instance.submitScore_4(normalScore_T);
		}
		else if(instance.modeId == 3){
			googlePlayManager.instance.submitScore_5(normalScore_C);
		}
		else if(instance.modeId == 4){
			googlePlayManager.instance.submitScore_6(normalScore_R);
		}
	}


	/// <summary>
	/// Needs currentCharacter already set by the rocket's Awake.
	/// </summary>
	public static void cameraTargetSet(){
		followCamera followComponent = Camera.main.GetComponent<followCamera>();
		followComponent.targetSet(currentCharacter.transform);
	}



	/// <summary>
	/// The new total is saved and the main screen label is refreshed.
	/// </summary>
	public static void starPlus(int num){
		starValue += num;
		saveLoadManager.starValueSave();
		mainController.instance.labelSet();
	}

	/// <summary>
	/// The prefab is chosen by selectCharacterID and placed at startPosition.
	/// </summary>
	public static void characterCreate(){

		GameObject rocket = Resources.Load("prefab/character/rocket_" + selectCharacterID, typeof(GameObject)) as GameObject;

		GameObject.Instantiate(rocket, startPosition, rocket.transform.rotation);
	}

	public static void characterCreate_ltless(){
		
		GameObject rocket = Resources.Load("prefab/character/rocket_" + selectCharacterID, typeof(GameObject)) as GameObject;
	}


	public static void ad_starGet(){
		// Adds the ad reward to starValue without saving it.
		starValue += adGetStarValue;
	}

	/// <summary>
	/// Counts true entries across all 60 character slots; effectOwnNum does the same over 45 effect
	/// slots.
	/// </summary>
	public static int characterOwnNum(){

		int num = 0;

		for(int i = 0; i < characterOwn.Length; i ++){
			if(characterOwn[i])
			num ++;
		}

		return num;
	}

	public static int effectOwnNum(){
		
		int num = 0;
		
		for(int i = 0; i < effectOwn.Length; i ++){
			if(effectOwn[i])
				num ++;
		}
		
		return num;
	}

}
