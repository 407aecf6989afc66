/*
 * Sends judge to any colorCircle-tagged trigger it enters; receivers are optional.
 */
using UnityEngine;

public class judgeCollider : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.CompareTag("colorCircle")){
			coll.SendMessage("judge", SendMessageOptions.DontRequireReceiver);
		}
	}

}
