/*
 * On enable, shows the selected rocket sprite and the repeat-mode best score.
 */
using UnityEngine;

public class repreatController : MonoBehaviour {
	public tk2dSprite toy_sprite;
	public UILabel scoreLabel;
	
	void OnEnable()
	{
		toySet ();

		scoreLabel.text = gameManager.repeatBestScore.ToString ();
	}
	
	void toySet()
	{
		int id = gameManager.selectCharacterID;
		toy_sprite.spriteId = toy_sprite.GetSpriteIdByName ("rocket_" + id);
	}
}
