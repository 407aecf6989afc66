/*
 * Runs the portal shop screen: on enable it restores the scroll position, shows lockers, icon
 * colliders and effects from portalManager.portalLockState, and writes each portal's score label.
 * A true lock state marks a portal as open. Tapping an icon attaches the request button to it.
 * Entering charges 250 stars, blocks further entries, and after half a second asks portalManager
 * to enter that portal and hides this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class portalShopController : MonoBehaviour {
	
	public UISlider scrollBar;
	
	public GameObject portalRequestButton;
	public UISprite backButton;
	bool portalSwitch;
	int select_id;

	public UISprite[] locker = new UISprite[5];
	public UILabel[] score = new UILabel[5];
	public UISprite[] portalIcon = new UISprite[5];
	public ParticleSystem[] portalEffect = new ParticleSystem[5];
	public int[] portalPrice = new int[5];
	
	void OnEnable()
	{
		portalRequestButton.SetActive (false);

		scrollBar.value = UIManager.scrollValue [0];
		// lockerSet runs after the saved scroll value is restored, so its scroll jump to a newly
		// opened portal wins over the restored position.
		lockerSet ();
		portalSet ();
		scoreSet ();

		if(EncryptedPlayerPrefs.GetInt("portalExcalGuide") == 1)
		{
			// Opening the shop retires the main menu exclamation by storing flag 2.
			mainController.instance.portalExcal.gameObject.SetActive(false);
			EncryptedPlayerPrefs.SetInt("portalExcalGuide" , 2);
		}
	}

	void OnDisable()
	{
		UIManager.scrollValue [0] = scrollBar.value;
	}
	
	void portal_select(int id)
	{
		select_id = id;
		
		// Turning it off and on again restarts the button's activation even when it was already
		// shown for another portal.
		portalRequestButton.SetActive (false);
		portalRequestButton.SetActive (true);

		portalRequestButton.transform.position = portalIcon[id].transform.position;
		portalRequestButton.transform.parent = portalIcon[id].transform;
	}
	
	void portalCancel()
	{
		select_id = 0;
		
		portalRequestButton.SetActive (false);
	}
	
	void portalEnter()
	{
		if(!portalManager.portalLockState[select_id])
		{
			return;
		}

		// Once set, portalSwitch makes every later call to portalEnter on this component do
		// nothing.
		if(portalSwitch == false)
		{
			if(250 <= gameManager.starValue)
			{
				soundManager.sfxPlay(12);

				gameManager.starPlus(-250);
		
				UIManager.windowState = 20;
			
				backButton.gameObject.SetActive (false);
			
				StartCoroutine (portalEnter_IE(select_id));

				portalSwitch = true;
			}
		}
	}
	
	IEnumerator portalEnter_IE(int id)
	{
		// The half-second delay comes before portalManager.portalEnter and before the screen is
		// hidden.
		yield return new WaitForSeconds (0.5f);

		portalManager.portalEnter (id);
		
		this.gameObject.SetActive (false);
	}


	void lockerSet()
	{
		for(int i = 0; i < locker.Length ; i++)
		{
			if(portalManager.portalLockState[i])
			{
				// A guide flag of 1 marks a portal opened but not yet revealed: the scroll jumps
				// to it for index 2, 3 or 4, its locker animation and sound play, and the flag
				// becomes 2 so this happens once.
				if(EncryptedPlayerPrefs.GetInt("portalShopGuide" + i) == 1)
				{
					if(i == 2)
					{
						scrollBar.value = 0.47f;
					}
					else if(i == 3)
					{
						scrollBar.value = 0.8f;
					}
					else if(i == 4)
					{
						scrollBar.value = 1.0f;
					}
					
					locker[i].gameObject.SetActive (true);
					locker[i].GetComponent<Animation> ().Play ();
					soundManager.sfxPlay(11);
					EncryptedPlayerPrefs.SetInt("portalShopGuide" + i , 2);
				}
				else
				{
					locker[i].gameObject.SetActive (false);
				}
			}
			else
			{
				// Closed portals always keep their locker shown.
				locker[i].gameObject.SetActive (true);
			}
		}
	}
	
	void portalSet()
	{
		for(int i = 0 ; i < locker.Length ; i++)
		{
			if(portalManager.portalLockState[i])
			{
				portalIcon[i].GetComponent<Collider2D>().enabled = true;
				portalEffect[i].gameObject.SetActive (true);
			}
			else
			{
				portalEffect[i].gameObject.SetActive (false);
				portalIcon[i].GetComponent<Collider2D>().enabled = false;
			}
		}
	}
	
	void scoreSet()
	{
		for(int i = 0 ; i < score.Length ; i++)
		{
			score[i].text = portalManager.portalScore[i] + "";
		}
	}
}
