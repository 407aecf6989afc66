/*
 * Decorative main-menu rocket that always climbs. A repeating coroutine respawns it below the view
 * every 5 to 8 seconds at a random x, dressed as a random owned rocket with a random owned trail
 * effect. mainRocketStop ends the cycle and hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mainMenuRocket : MonoBehaviour {
	
	public ParticleSystem moveEffect;
	public Material moveMaterial;
	public tk2dSprite body;
	
	Animation anim;
	bool direction;
	
	void Start () {
		anim = GetComponent<Animation>();
		rocketRandomSet();
		StartCoroutine("mainRocketShot");
	}
	void Update () {
		// Moves along its local up axis at 50 units per second, using the smoothed frame time.
		transform.Translate((Vector2.up * Time.smoothDeltaTime * 50));
	}
	
	public void mainRocketStop(){
		StopCoroutine("mainRocketShot");
		gameObject.SetActive(false);
	}
	IEnumerator mainRocketShot(){
		float randomTime = Random.Range(5.0f, 8.0f);
		float randomPos = Random.Range(-26.0f, 26.0f);
		rocketRandomSet();
		gameObject.SetActive(true);
		// Respawns at a local x between -26 and 26 and a local y of -70.
		transform.localPosition = new Vector3(randomPos,-70,20);
		Invoke("mainRocketSetOff",3);
		yield return new WaitForSeconds(randomTime);
		// Restarts itself by name, so StopCoroutine("mainRocketShot") in mainRocketStop can end
		// the loop.
		StartCoroutine("mainRocketShot");
	}
	void mainRocketSetOff(){
		
	}
	void rocketRandomSet(){
		
		List<int> characterNum = new  List<int>();
		List<int> effectNum = new List<int>();
		
		// Collects the indices of owned characters and owned effects. If either list ends up
		// empty, the index lookups below throw.
		for(int i = 0 ; i < gameManager.characterOwn.Length ; i++){
			if(gameManager.characterOwn[i]){
				characterNum.Add(i);
			}
		}
		for(int i = 0 ; i < gameManager.effectOwn.Length ; i++){
			if(gameManager.effectOwn[i]){
				effectNum.Add(i);	
			}
		}
		
		int randomCharacterNum = Random.Range(0,characterNum.Count);
		int setID = characterNum[randomCharacterNum];
		int randomEffectNum = Random.Range(0,effectNum.Count);
		int effectID = effectNum[randomEffectNum];
		
		moveEffect.startSize = Random.Range(2.8f,3.5f);
		moveEffect.startColor = gameManager.saveEffectColor[effectID];
		// Loads the trail texture named after the effect index. For example, effect 2 loads
		// "effectImage/effect_2".
		moveMaterial.mainTexture = Resources.Load("effectImage/effect_" + effectID,typeof(Texture)) as Texture;
		body.spriteId = body.GetSpriteIdByName("rocket_" + setID);
	}
}
