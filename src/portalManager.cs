/*
 * Static record of five portals: unlock state, best score and reward for each. portalUnlock raises
 * a portal's stored score, unlocks the portal on first success and saves. portalEnter starts that
 * portal's stage from its stored position and score, and the reward methods add stars and show a
 * reward guide.
 */
using UnityEngine;

public class portalManager : MonoBehaviour {
	public static portalManager instance;
	public Transform[] portalLines = new Transform[5];
	public Vector3[] portalPosition;
	/// <summary>
	/// Static, so other controllers can read it to count unlocked portals.
	/// </summary>
	public static bool[] portalLockState = new bool[5];
	public static int[] portalScore = new int[5];
	
	public int[] rewardValue = new int[5];
	
	public ParticleSystem[] portalEffect = new ParticleSystem[5];
	
	public static bool portalState;
	public static int portalIndex;

	void Awake(){
		portalState = false;
		portalIndex = 0;
		instance = GetComponent<portalManager>();
	}
	public static void portalUnlock(int id, int score){
		// Only a strictly higher score counts, and nothing changes once endPointReachNum is above
		// zero.
		if(portalScore[id] >= score || gameManager.instance.endPointReachNum > 0){
			return;
		}
		
		
		
		
		
		UIManager.instance.portalUnlockGuideOn(id, score,portalLockState[id]);
		// The first unlock sets guide flags and marks the portal open. Later calls only raise the
		// stored score.
		if(!portalLockState[id]){
			EncryptedPlayerPrefs.SetInt("portalExcalGuide", 1);
			EncryptedPlayerPrefs.SetInt("portalShopGuide" + id, 1);
			portalLockState[id] = true;
		}
		
		
		portalScore[id] = score;
		saveLoadManager.portalStateSave();
		
		
	}
	public static void stageClearReward(int id){
		
		// Base reward times (1 + endPointReachNum). For example, a base of 50 with 2 reaches gives
		// 150.
		int reward = instance.rewardValue[id] + instance.rewardValue[id] * gameManager.instance.endPointReachNum;
		
		gameManager.starPlus(reward);
		UIManager.instance.StageRewardGuideOn(reward);
	}
	public static void endPointReward(int value){
		gameManager.starPlus(value);
		UIManager.instance.StageRewardGuideOn(value);
	}
	public static void portalEnter(int id){
		gameManager.startPosition = instance.portalPosition[id];
		gameManager.normalScore = portalScore[id];
		
		portalState = true;
		portalIndex = id;
		// Stage indices are offset by one, so portal 0 activates stage 1.
		stageManager.stageOn(id + 1);
		UIManager.instance.gameStart(0);
		
		googlePlayManager.instance.submitEvent(1,1);
	}
}
