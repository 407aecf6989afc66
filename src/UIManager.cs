using UnityEngine;
using System.Collections;

/// <summary>
/// Main scene UI: opens and closes the menu windows and guides, and holds the play labels.
/// </summary>
public class UIManager : MonoBehaviour {
	public static UIManager instance;

	public static int windowState;
	public static int evaluationCount;
	public static bool pauseLock;
	// Scroll positions kept between openings: 0 portal shop, 2 effect shop.
	public static float[] scrollValue = new float[3];

	public UILabel scoreLabel;
	public UILabel ramainDistanceLabel;

	public GameObject mainMenu;
	public GameObject[] menuWindows;
	public mainMenuRocket mainRocket;

	public GameObject mainGuide;
	public UILabel portalUnlockGuide;
	public UILabel stageRewardGuide;
	public UILabel starGuide;
	public GameObject GPSConnectGuide;
	public GameObject evaluationWindow;

	public GameObject pauseButton;
	public GameObject pauseWindow;

	void Awake(){
		instance = GetComponent<UIManager>();
		windowState = 0;
		pauseLock = false;
	}

	void Start(){
		// The rating prompt waits for five started runs, and never returns once the player has rated.
		if(evaluationCount >= 5 && evaluationController.evaluationChecker == 0){
			evaluationWindow.SetActive(true);
		}
	}

	public void gameStart(int modeId){
		for(int i = 0; i < menuWindows.Length; i++){
			menuWindows[i].SetActive(false);
		}
		gameManager.gameStart(modeId);
	}

	public void mainClose(){
		mainMenu.SetActive(false);
		mainRocket.mainRocketStop();
		pauseButton.SetActive(true);
	}

	public void mainGuideOn(){
		mainGuide.SetActive(true);
		EncryptedPlayerPrefs.SetInt("mainGuide", 1);
	}

	public void playScoreLabelSet(int score){
		scoreLabel.text = score.ToString();
	}

	public void portalUnlockGuideOn(int id, int score, bool state){
		// state is true when the portal was already open, so only its record changes.
		if(state){
			portalUnlockGuide.text = "PORTAL " + (id + 1) + " NEW RECORD " + score;
		}
		else{
			portalUnlockGuide.text = "PORTAL " + (id + 1) + " UNLOCKED " + score;
		}
		guideShow(portalUnlockGuide.gameObject);
	}

	public void StageRewardGuideOn(int reward){
		stageRewardGuide.text = "+" + reward;
		guideShow(stageRewardGuide.gameObject);
	}

	public void GPSConnectGuideOn(){
		GPSConnectGuide.SetActive(true);
	}

	public void rewardEffect(int value){
		gameManager.starPlus(value);
		starGuide.text = "+" + value;
		guideShow(starGuide.gameObject);
	}

	void guideShow(GameObject guide){
		guide.SetActive(true);
		StartCoroutine(guideHide_IE(guide));
	}

	IEnumerator guideHide_IE(GameObject guide){
		yield return new WaitForSeconds(1.5f);
		guide.SetActive(false);
	}

	void pause(){
		if(pauseLock || !gameManager.gamePlaying)	return;
		gameManager.Pause();
		soundManager.bgmPause();
		pauseWindow.SetActive(true);
	}

	void resume(){
		pauseWindow.SetActive(false);
		gameManager.Continue();
		soundManager.bgmContinue();
	}

	void exit(){
		pauseWindow.SetActive(false);
		pauseButton.SetActive(false);
		gameManager.mainJoin();
	}
}
