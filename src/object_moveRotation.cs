/*
 * Spins this object about the z axis at speed degrees per second, using the smoothed frame time,
 * and resets the angle to 0 once it reaches the 10000000 ceiling.
 */
using UnityEngine;


public class object_moveRotation : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void Update()
	{
		if (this.rotation == 10000000f)
		{
			this.rotation = 0f;
		}
		this.rotation = Mathf.MoveTowards(this.rotation, 10000000f, Time.smoothDeltaTime * this.speed);
		transform.rotation = Quaternion.Euler(0f, 0f, this.rotation);
	}

	public float speed;

	private float rotation;
}
