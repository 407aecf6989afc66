/*
 * Controls the main menu: it keeps a static instance, records each button's starting scale, shows
 * star and best-score labels, and polls every 2 seconds whether a reward ad is ready so it can
 * lock or unlock button 8.
 */
using UnityEngine;

public class mainController : MonoBehaviour {

	public UISprite[] buttons;
	public Vector3[] size;

	public UILabel starValueLabel;
	public UILabel bestScoreLabel;
	public UILabel starGetGuide;

	public Animation portalExcal;
	
	public static mainController instance;

	void Awake()
	{
		instance = this.GetComponent<mainController> ();

		// size[i] holds the starting localScale of buttons[i], so both arrays share one index.
		size = new Vector3[buttons.Length];
		
		for(int i = 0 ; i < buttons.Length ; i++)
		{
			size[i] = buttons[i].transform.localScale;
		}

		adReadyCheckStart ();

		// Flag 1 shows the portal exclamation; the portal shop hides it and stores 2.
		if(EncryptedPlayerPrefs.GetInt("portalExcalGuide") == 1)
		{
			portalExcal.gameObject.SetActive (true);
		}
	}

	void OnEnable()
	{
		labelSet ();
	}

	public void adReadyCheckCancel()
	{
		CancelInvoke ("adReadyChecker");
	}

	public void adReadyCheckStart()
	{
		InvokeRepeating ("adReadyChecker" , 0.0f , 2.0f);
	}

	public void adReadyChecker()
	{
		// Skipped while no ADManager instance exists, so button 8 keeps its last state.
		if(ADManager.instance != null)
		{
			if(!ADManager.instance.rewardAdReadyGet ())
			{ 
				buttons[8].GetComponent<Collider2D>().enabled = false;
				buttons[8].spriteName = "button_star_lock";
			}
			else
			{
				buttons[8].GetComponent<Collider2D>().enabled = true;
				buttons[8].spriteName = "button_star_up";
			}
		}
	}

	public void labelSet()
	{
		starValueLabel.text = gameManager.starValue.ToString ();
		bestScoreLabel.text = gameManager.bestScore.ToString ();
	}
}
