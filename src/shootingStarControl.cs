/*
 * Loops for as long as the object runs. Each cycle waits 3 seconds, hides the star, places it on a
 * randomly chosen side at a random height, waits 5 or 6 seconds, then shows it and aims it for
 * that side.
 */
using UnityEngine;
using System.Collections;

public class shootingStarControl : MonoBehaviour {

	public GameObject shootingStar;
	public float[] point = new float[2];

	void Start () {
		StartCoroutine("play");
	}
	IEnumerator play(){
		int random = Random.Range(0,2);
		// The int overload returns 5 or 6.
		float randomTime = Random.Range(5,7);
		
		yield return new WaitForSeconds(3);
		shootingStar.SetActive(false);
		
		// The int overload gives a height from -30 to 29.
		float randomPoint = Random.Range(-30,30);
		Vector3 r_point = new Vector3(point[random], randomPoint ,20);
		shootingStar.transform.localPosition = r_point;
		
		yield return new WaitForSeconds(randomTime);
		shootingStar.SetActive(true);
		// The same random value picks the x from point and the angle range, so the star's heading
		// matches its starting side.
		shootingStar.SendMessage("angleSet",random,SendMessageOptions.DontRequireReceiver);
		StartCoroutine("play");
	}
}
