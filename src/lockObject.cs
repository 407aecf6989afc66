/*
 * Colored lock that sets its sprite from lockID on wake. When unlocked, it registers its transform
 * with the game manager, shrinks to nothing over 0.1 seconds and deactivates at 0.2 seconds.
 * OnEnable restores the scale saved in Awake, so a reused lock shows at full size.
 */
using UnityEngine;

public class lockObject : MonoBehaviour {
	
	public int lockID;
	Vector3 scale;
	void Awake(){
		spriteSet();
		scale = transform.localScale;
	}
	void OnEnable () {
		transform.localScale = scale;
	}
	public void unlock(){
		gameManager.instance.playObjectAdd(gameObject.transform);
		
		TweenScale.Begin(gameObject, 0.1f, new Vector3(0,0,0));
		Invoke("off", 0.2f);
	}
	void off(){
		gameObject.SetActive(false);
	}
	void spriteSet(){
		tk2dSprite tmpSprite = GetComponent<tk2dSprite>();
		
		// Any lockID outside 0 to 3 leaves the sprite's existing id in place.
		if(lockID == 0){
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("lock_red");	
		}else if(lockID == 1){
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("lock_yellow");	
		}else if(lockID == 2){
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("lock_green");	
		}else if(lockID == 3){
			tmpSprite.spriteId = tmpSprite.GetSpriteIdByName("lock_blue");	
		}
	}
}
