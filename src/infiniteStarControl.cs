/*
 * Each time it is enabled, it activates one randomly chosen entry of stars and deactivates all the
 * others.
 */
using UnityEngine;

public class infiniteStarControl : MonoBehaviour {
	public GameObject[] stars;

	void OnEnable(){
		randomStarSet();
	}

	void randomStarSet(){
		int random = Random.Range(0, stars.Length);

		for(int i = 0; i < stars.Length; i++){
			if(i == random){
				stars[i].SetActive(true);
			}
			else{
				stars[i].SetActive(false);
			}
		}
	}
}
