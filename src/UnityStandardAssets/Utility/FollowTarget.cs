/*
 * Each frame, after all Update calls have run, places this object at the target's position plus a
 * fixed offset.
 */
using UnityEngine;
namespace UnityStandardAssets.Utility
{
	public class FollowTarget : MonoBehaviour
	{
		private void LateUpdate()
		{
			transform.position = this.target.position + this.offset;
		}

		public Transform target;

		public Vector3 offset = new Vector3(0f, 7.5f, 0f);
	}
}
