/*
 * Checks progress totals against five rising thresholds for each of four kinds and unlocks the
 * matching Google Play achievement slots through googlePlayManager. Each public entry passes its
 * kind and threshold array to achieveCheck. Nothing is sent while googlePlayManager's connection
 * check fails, and slots whose state already reads unlocked are skipped.
 */
using UnityEngine;

// Unlocks googlePlayManager's 20 achievement slots: high score 0-4, play count 5-9, unlocks 10-14, effects 15-19.
public class achivementManager : MonoBehaviour {
	public static achivementManager instance;

	public int[] highScoreValue = {100, 300, 500, 1000, 2000};
	public int[] playGameValue = {10, 50, 100, 300, 500};
	public int[] unLockValue = {5, 20, 50, 100, 200};
	public int[] effectValue = {5, 10, 20, 30, 45};

	void Awake(){
		instance = GetComponent<achivementManager>();
	}

	public void highScore(int score){
		achieveCheck(0, highScoreValue, score);
	}

	public void playGame(int count){
		achieveCheck(1, playGameValue, count);
	}

	public void unLock(int count){
		achieveCheck(2, unLockValue, count);
	}

	public void effectCollect(){
		achieveCheck(3, effectValue, gameManager.effectOwnNum());
	}

	void achieveCheck(int kind, int[] values, int total){
		googlePlayManager gpm = googlePlayManager.instance;
		if(!gpm.connectCheckState()){
			return;
		}
		for(int i = 0; i < values.Length; i++){
			// Slot is kind * 5 plus the threshold index: a play count of 60 (kind 1) passes 10 and
			// 50, so slots 5 and 6 are unlocked and 100 and above are not.
			int slot = kind * 5 + i;
			if(total >= values[i] && !gpm.achievementStateGet(slot)){
				gpm.unlockAchievementUpdate(slot);
			}
		}
	}
}
