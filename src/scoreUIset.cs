/*
 * On enable, turns on the score panel for the current mode id: 0 normal, 1 infinite, 2 or 3
 * timing, 4 repeat. Any other id turns on no panel.
 */
using UnityEngine;

public class scoreUIset : MonoBehaviour 
{
	public GameObject normal;
	public GameObject infinite;
	public GameObject timing;
	public GameObject repeat;

	void OnEnable () 
	{
		if(gameManager.instance.modeId == 0)
		{
			normal.SetActive(true);
		}
		else if(gameManager.instance.modeId == 1)
		{
			infinite.SetActive(true);
		}
		else if(gameManager.instance.modeId == 2 || gameManager.instance.modeId == 3)
		{
			timing.SetActive (true);
		}
		else if(gameManager.instance.modeId == 4)
		{
			repeat.SetActive (true);
		}
	}
}
