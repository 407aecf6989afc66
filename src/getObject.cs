/*
 * Temporarily hides a pickup: get turns off its renderer and collider, and Update turns both back
 * on once more than three seconds of unpaused play have passed.
 */
using UnityEngine;

public class getObject : MonoBehaviour {

	private bool getBool;
	private float time;



	public void get(){
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		Collider2D col = GetComponent<Collider2D>();

		renderer.enabled = false;
		col.enabled = false;
		time = 0;
		getBool = true;


	}

	void Update(){

		if(getBool && gameManager.gamePlaying){
			time += Time.deltaTime;

			if(time > 3){
				wake();
				getBool = false;
			}
		}
	}

	void wake(){
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		Collider2D col = GetComponent<Collider2D>();
		
		renderer.enabled = true;
		col.enabled = true;
	}



}
