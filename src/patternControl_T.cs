/*
 * Obstacle segment for circle objects. On wake it collects every child except the last into
 * circle, and levelSizeSet gives each of them the same x and y scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class patternControl_T : MonoBehaviour {
	
	public Transform endPoint;
	public List<Transform> circle;
	void Awake(){
		for(int i = 0 ; i < transform.childCount - 1 ; i ++){
			circle.Add(transform.GetChild(i));
		}
	}
	public void levelSizeSet(float size){
		Vector3 scale = new Vector3(size,size,1);
		for(int i = 0 ; i < circle.Count ; i++){
			circle[i].transform.localScale = scale;
		}
	}
	
}
