/*
 * Holds a portal id on an object and has no behavior of its own.
 */
using UnityEngine;

public class portalUnlocker : MonoBehaviour {
	
	public int portalId;
}
