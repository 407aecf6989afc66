/*
 * Draws a red scene-view gizmo line rising 200000 units straight above this object.
 */
using UnityEngine;

public class cameraLineGizmo : MonoBehaviour {

	void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, new Vector3(transform.position.x, transform.position.y+200000, transform.position.z));
	}
}
