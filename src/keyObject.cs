/*
 * On Awake, picks keyID uniformly from randomID_min to randomID_max and shows the matching
 * coloured key sprite; fuelRocket reads keyID on pickup.
 */
using UnityEngine;

public class keyObject : MonoBehaviour {

	public int randomID_min;
	public int randomID_max;

	public int keyID;

	void Awake(){
		randID();
	}

	void randID(){
		// +1 because integer Random.Range excludes its maximum.
		keySet(Random.Range(randomID_min,randomID_max+1));
	}

	void keySet(int id){
		tk2dSprite sprite = GetComponent<tk2dSprite>();

		keyID = id;

		switch(id){
		case 0:
			sprite.spriteId = sprite.GetSpriteIdByName("keyRed");
			break;
		case 1:
			sprite.spriteId = sprite.GetSpriteIdByName("keyYellow");
			break;
		case 2:
			sprite.spriteId = sprite.GetSpriteIdByName("keyGreen");
			break;
		case 3:
			sprite.spriteId = sprite.GetSpriteIdByName("keyBlue");
			break;
		}
	}
}
