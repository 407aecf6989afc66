/*
 * On enable, sets the shown character to the selected rocket sprite.
 */
using UnityEngine;

public class scoreShareController : MonoBehaviour {

	public tk2dSprite character;

	void OnEnable()
	{	
		character.spriteId = character.GetSpriteIdByName("rocket_" + gameManager.selectCharacterID);
	}

	void Update () 
	{
	}
}
