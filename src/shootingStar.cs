/*
 * Background shooting star that always moves along its local up axis at speed. angleSet, reached
 * through SendMessage, scales its trail and particle size by one shared random factor and rotates
 * it within the left or right angle range.
 */
using UnityEngine;

public class shootingStar : MonoBehaviour {

	public float speed;
	TrailRenderer trail;
	public ParticleSystem star;
	
	public float[] applyAngle_left = new float[2];
	public float[] applyAngle_right = new float[2];

	void Awake(){
		trail = GetComponent<TrailRenderer>();
	}
	void angleSet(int direction){
		float angle = 0;
		
		float random = Random.Range(0.5f,1.0f);
		// The factor is between 0.5 and 1. For example, 0.5 gives width 0.4, trail time 0.3 and
		// star size 3.
		trail.startWidth = 0.8f * random;
		trail.time = 0.6f * random;
		star.startSize = 6.0f * random;
		
		// A direction other than 0 or 1 leaves the angle at 0.
		if(direction == 0){
			angle = Random.Range(applyAngle_left[0],applyAngle_left[1]);
		}else if(direction == 1){
			angle = Random.Range(applyAngle_right[0],applyAngle_right[1]);
		}
		
		Vector3 temp = new Vector3(0,0,angle);
		transform.localRotation = Quaternion.Euler(temp);
	}
	void Update () {
		Vector2 axis = Vector2.up;
		
		transform.Translate((axis * Time.smoothDeltaTime * speed));
	}

	void off(){
		gameObject.SetActive(false);
	}
}
