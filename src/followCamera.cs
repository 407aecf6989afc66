/*
 * Moves the camera to the target's height plus pos_y while a game is playing, keeping x at 0 and z
 * at -20.
 */
using UnityEngine;


public class followCamera : MonoBehaviour
{
	private void Awake()
	{
	}

	public void targetSet(Transform _target)
	{
		this.target = _target;
		this.move_posY = this.target.transform.position.y;
	}

	private void LateUpdate()
	{
		if (!gameManager.gamePlaying)
		{
			return;
		}
		// For example, a target at y 12 with pos_y 3 puts the camera at (0, 15, -20).
		Vector3 movePos = new Vector3(0f, this.target.position.y + this.pos_y, -20f);
		transform.position = movePos;
	}

	public Transform target;

	public float pos_y;

	private float move_posY;

	private Vector3 move_pos;
}
