/*
 * Fills the endless-mode screen with the selected rocket sprite, the infinite best score and one
 * boost icon per unlocked slot.
 */
using UnityEngine;

public class limitlessController : MonoBehaviour {
	public tk2dSprite toy_sprite;
	public UISprite[] boostIcons;
	public UIGrid grid;
	public UILabel scoreLabel;
	
	void OnEnable()
	{
		toySet ();
		boostIconSet ();

		scoreLabel.text = gameManager.infiniteBestScore.ToString ();
	}
	
	void toySet()
	{
		int id = gameManager.selectCharacterID;
		toy_sprite.spriteId = toy_sprite.GetSpriteIdByName ("rocket_" + id);
	}

	void boostIconSet()
	{
		int lockCount = boostNumGet ();
		for(int i = 0; i < boostIcons.Length ; i++)
		{

			// The first lockCount icons are shown and the rest hidden; Reposition then re-lays the
			// grid so the shown icons close up.
			if(i < lockCount)
			{
				boostIcons[i].gameObject.SetActive (true);
			}
			else
			{
				boostIcons[i].gameObject.SetActive (false);
			}
		}

		grid.Reposition ();
	}

	int boostNumGet()
	{
		// Starts at 1, so the count is 1 plus the number of true portal lock states; two true
		// entries give 3 icons.
		int cnt = 1;

		for(int i = 0; i < portalManager.portalLockState.Length ; i++)
		{
			if(portalManager.portalLockState[i] == true)
			{
				cnt++;
			}
		}

		return cnt;
	}
}
