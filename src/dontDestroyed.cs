/*
 * Keeps this game object from being destroyed when a new scene loads.
 */
using UnityEngine;

public class dontDestroyed : MonoBehaviour {

	void Awake ()
    {
        DontDestroyOnLoad(gameObject);
	}
}
