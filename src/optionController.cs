/*
 * Runs the option window's music, sound and vibration toggles. Each toggle flips a static flag,
 * applies it (volume 1 or 0, or a test vibration when switched on), saves it through
 * saveLoadManager at once and redraws all three button sprites from the flags. Opening the window
 * redraws the buttons and starts the option music; closing it stops that music.
 */
using UnityEngine;

// Option window: music, sound and vibration toggles, saved at once; option music while open.
public class optionController : MonoBehaviour {
	/// <summary>
	/// Starts true, but saveLoadManager.vibrateOptionDataLoad overwrites it, and that load also
	/// gives on when nothing was saved.
	/// </summary>
	public static bool vibrateState = true;

	public UISprite bgmButton;
	public UISprite sfxButton;
	public UISprite vibrateButton;

	void OnEnable(){
		buttonSet();
		soundManager.optionBgmPlay();
	}

	void OnDisable(){
		soundManager.optionBgmStop();
	}

	void buttonSet(){
		bgmButton.spriteName = soundManager.bgmOptionState ? "option_on" : "option_off";
		sfxButton.spriteName = soundManager.sfxOptionState ? "option_on" : "option_off";
		vibrateButton.spriteName = vibrateState ? "option_on" : "option_off";
	}

	void bgmToggle(){
		soundManager.bgmOptionState = !soundManager.bgmOptionState;
		soundManager.bgmVolumeSet(soundManager.bgmOptionState ? 1 : 0);
		saveLoadManager.bgmOptionDataSave();
		buttonSet();
	}

	void sfxToggle(){
		soundManager.sfxOptionState = !soundManager.sfxOptionState;
		soundManager.sfxVolumeSet(soundManager.sfxOptionState ? 1 : 0);
		saveLoadManager.sfxOptionDataSave();
		buttonSet();
	}

	void vibrateToggle(){
		vibrateState = !vibrateState;
		saveLoadManager.vibrateOptionDataSave();
		if(vibrateState){
			Handheld.Vibrate();
		}
		buttonSet();
	}
}
