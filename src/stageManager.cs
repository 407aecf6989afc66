/*
 * Static access to the stage objects. stageOn and stageOff activate or deactivate the stage at an
 * index through the instance set in Awake.
 */
using UnityEngine;

public class stageManager : MonoBehaviour {
	
	public GameObject[] stage = new GameObject[6];
	public static stageManager instance;
	
	void Awake(){
		instance = GetComponent<stageManager>();
	}
	public static void stageOn(int id){
		instance.stage[id].SetActive(true);
	}
	public static void stageOff(int id){
		instance.stage[id].SetActive(false);
	}
}
