/*
 * Shows the Korean content object when the system language is Korean and the English one for any
 * other language.
 */
using UnityEngine;

public class languageController : MonoBehaviour {
	
	public GameObject english;
	public GameObject korea;
	
	void OnEnable()
	{
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			korea.SetActive (true);
			english.SetActive (false);
		}
		else
		{
			korea.SetActive (false);
			english.SetActive (true);
		}
	}
}
