/*
 * Meteor that, each time it is enabled, gets a random rotation and one of four sprites, and keeps
 * the sprite's zero-based index as meteoId. destroy plays sound 14 and the controller's effect
 * colored by that index.
 */
using UnityEngine;

public class meteoControl : MonoBehaviour {
	
	public tk2dSprite sprite;
	object_moveRotation omove;
	public int meteoId;
	void Awake(){
		
	}
	void OnEnable(){
		randomSet();
	}
	void randomSet(){
		// Range(1,5) returns 1 to 4. For example, r = 3 selects sprite "meteo_03" and meteoId 2.
		int r = Random.Range(1,5);
		float rZ = Random.Range(0,360);
		
		sprite.transform.rotation = Quaternion.Euler(0,0,rZ);
		
		meteoId = r-1;
		
		sprite.spriteId = sprite.GetSpriteIdByName("meteo_0" + r.ToString());
	}
	public void destroy(){
		soundManager.sfxPlay(14);
		limitlessGameController.instance.destroyEffectPlay(transform.position,meteoId);
	}
}
