/*
 * One obstacle segment in the endless chain. It gathers its meteors from its children, rescales
 * them for the level, and exposes an end point where the next segment is placed. From level 2, a
 * segment with fireOwn set can request a fireball at one of its firePoint x positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class patternControl : MonoBehaviour {
	
	public Transform endPoint;
	public List<Transform> meteos;
	public float[] firePoint;
	public bool fireOwn;
	void Awake(){
		// Every child except the last is added as a meteor, appending to whatever the list already
		// holds.
		for(int i = 0 ; i < transform.childCount - 1 ; i ++){
			meteos.Add(transform.GetChild(i));
		}
	}
	public void levelSizeSet(float size){
		Vector3 scale = new Vector3(size,size,1);
		for(int i = 0 ; i < meteos.Count ; i++){
			meteos[i].localScale = scale;
		}
	}
	public void fireShot(){
		if(limitlessGameController.instance.currentLevel >= 2 && fireOwn){
			int r = Random.Range(0,firePoint.Length);
			limitlessGameController.instance.fireShot(firePoint[r]);	
		}
		
	}
}
