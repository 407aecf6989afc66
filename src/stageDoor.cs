/*
 * When stageDoorControl is called, shows the stage with its id if onoff is set and hides it
 * otherwise.
 */
using UnityEngine;

public class stageDoor : MonoBehaviour {
	
	public bool onoff;
	
	public int id;
	
	public void stageDoorControl(){
		if(onoff){
			stageManager.stageOn(id);
		}else{
			stageManager.stageOff(id);	
		}
	}
}
