using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class companyScene : MonoBehaviour {

    bool skipSwitch = false;
	// Use this for initialization
	IEnumerator Start ()
    {

            yield return new WaitForSeconds(0.5f);
            
        if (Application.platform == RuntimePlatform.Android) // AnDroid 에서
        {
            googlePlayManager.instance.gpConnect();
        }
        else //AnDroid 아니면 data loading 없이 넘어감
        {
            Application.LoadLevel(1);
        }
        // Runs on every platform, not only Android.
        StartCoroutine("againConnect");

    }

    IEnumerator againConnect()
    {
        yield return new WaitForSeconds(5);
        // Checks every 5 seconds and, while disconnected, connects again and reschedules itself.
        if (GooglePlayConnection.State == GPConnectionState.STATE_DISCONNECTED)
        {
            googlePlayManager.instance.gpConnect();
            StartCoroutine("againConnect");
        }
    }
}
