/*
 * Repeat mode. On start it sets the rocket's speed to 45. Each repeatPause freezes the rocket,
 * resets collected objects, moves the course above the rocket, raises the speed by 5, and runs a
 * five-second countdown before releasing the rocket.
 */
using UnityEngine;
using System.Collections;

public class repeatGameController : MonoBehaviour {
	public static repeatGameController instance;
	fuelRocket rocket;
	public GameObject repeatGameObject;
	public UILabel pauseCount;
	public UILabel starValueLabel;
	
	void Awake(){
		instance = GetComponent<repeatGameController>();
	}
	void Start () {
		rocket = gameManager.currentCharacter.GetComponent<fuelRocket>();
		rocket.moveSpeed = 45;
	}
	void levelUp(){
		// The course goes to x -85.35, 5 units above the rocket. The rocket is recentred at x 0
		// with curSpeed 0.
		Vector2 pos = new Vector2(-85.35f, rocket.transform.position.y + 5);
		repeatGameObject.transform.position = pos;
		// Speed builds with each pause: after two pauses it is 55.
		rocket.moveSpeed += 5;
		rocket.curSpeed = 0;
		rocket.transform.position = new Vector3(0,rocket.transform.position.y,rocket.transform.position.z);
	}
	public void repeatPause(){
		// repeatPauseState stays true until count_IE finishes, about five seconds later.
		rocket.repeatPauseState = true;
		pauseCount.text = "5";
		pauseCount.gameObject.SetActive(true);
		gameManager.instance.getObjectReset();
		levelUp();
		StartCoroutine("count_IE");
	}
	IEnumerator count_IE(){
		yield return new WaitForSeconds(1);	
		pauseCount.text = "4";
		yield return new WaitForSeconds(1);	
		pauseCount.text = "3";
		yield return new WaitForSeconds(1);	
		pauseCount.text = "2";
		yield return new WaitForSeconds(1);	
		pauseCount.text = "1";
		yield return new WaitForSeconds(1);	
		rocket.repeatPauseState = false;
		pauseCount.gameObject.SetActive(false);
	}
	public void starValueSet(){
		starValueLabel.text = gameManager.collectStarValue.ToString();
	}
}
