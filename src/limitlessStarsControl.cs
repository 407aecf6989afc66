/*
 * Whenever enabled, shows one of its stars chosen at random and hides every other one.
 */
using UnityEngine;

public class limitlessStarsControl : MonoBehaviour {
	
	public Transform[] stars;
	
	void OnEnable(){
		randomOn();
	}
	void randomOn(){
		int r = Random.Range(0,stars.Length);
		
		for(int i = 0 ; i < stars.Length ; i++){
			if(i == r){
				stars[i].gameObject.SetActive(true);	
			}else{
				stars[i].gameObject.SetActive(false);	
			}
		}
	}
}
