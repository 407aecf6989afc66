/*
 * Judgement ring for the timing mode. judgeSet shrinks the ring from scale 1.8 to 1 over the given
 * time and starts a miss timer. judge reports how far the ring's scale is still above 1. If no hit
 * arrives 0.05 seconds after the shrink ends, the timer reports -0.1 instead. Each report then
 * asks the controller for the next circle.
 */
using UnityEngine;
using System.Collections;

public class timingCircleControl : MonoBehaviour {
	
	public tk2dSprite judgeCircle;
	
	public float currentTime;
	public float targetTime;
	
	public void judgeSet(float time){
		if(!gameManager.gamePlaying){
			return;	
		}
		Vector3 start = new Vector3(1.8f,1.8f,1);
		judgeCircle.transform.localScale = start;
		currentTime = 0;
		targetTime = time;
		Vector3 end = new Vector3(1,1,1);
		TweenScale.Begin(judgeCircle.gameObject, time,end);
		
		// Restarting the timer drops the pending miss left from the previous circle.
		StopCoroutine("missJudge_IE");
		StartCoroutine("missJudge_IE");
	}
	IEnumerator missJudge_IE(){
		yield return new WaitForSeconds(targetTime + 0.05f);
		timingGameController.instance.judgeControl(-0.1f);
		timingGameController.instance.circleSet();
	}
	public void judge(){
		if(!gameManager.gamePlaying){
			return;	
		}
		
		// Deactivating the object also stops the miss coroutine running on it, so one circle is
		// never judged twice.
		gameObject.SetActive(false);
		// Example: a tap at scale 1.3 gives 0.3, and a tap as the ring reaches 1 gives 0.
		float judgeValue = judgeCircle.transform.localScale.x - 1;
		
		timingGameController.instance.judgeControl(judgeValue);
		timingGameController.instance.circleSet();
	}
}
