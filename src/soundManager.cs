/*
 * Central audio. It finds the two named music sources, loads each sound effect into a native
 * Android pool, and keeps static volume options. Music volume is the captured base volume times
 * its option. Effects use their per-sound volume times the effect option at play time.
 * initializeIndex limits the pool load and the base-volume capture to the first Awake.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {
	public static AudioSource bgmSound;
	public static AudioSource optionBgmSound;
	
	public AudioClip[] bgmClip;
	
	public string[] soundName;
	public float[] soundVolume;
	/// <summary>
	/// Handles returned by the native loader, in the same order as soundName.
	/// </summary>
	public static int[]	soundID;
	
	public static float bgmVolumeOption = 1.0f;
	public static float sfxVolumeOption = 1.0f;
	public static bool bgmOptionState = true;
	public static bool sfxOptionState = true;
	
	public static float startPitch;
	public static bool bgmSwitch;
	
	public static soundManager instance;
	
	public static int initializeIndex;
	public static float start_bgmVolume;
	
	void Awake(){
		instance = GetComponent<soundManager>();
		bgmSound = GameObject.Find("playBgmSoundSource").GetComponent<AudioSource>();
		optionBgmSound = GameObject.Find("optionBgmSoundSource").GetComponent<AudioSource>();
		
		bgmSound.volume = bgmSound.volume * bgmVolumeOption;
		
		
		startPitch = bgmSound.pitch;
		
		// The pool is made and each sound loaded on the first Awake only; being static, soundID
		// carries over to later instances. sfxPlay reads soundID and soundVolume with the same id,
		// so both arrays must match soundName's length.
		if(initializeIndex == 0){
			soundID = new int[soundName.Length];
			AndroidNativeAudio.makePool (1);
			for(int i = 0 ; i < soundName.Length ; i++){
				soundID[i] = AndroidNativeAudio.load("Android Native Audio/" + soundName[i] + ".mp3", false);
			}
		}
		
		Initialize();
		startVolumeSet();
	}
	void Initialize(){
		if(initializeIndex != 0){
			return;
		}
		start_bgmVolume = bgmSound.volume;
		initializeIndex++;
	}
	void startVolumeSet(){
		// Turning an option off passes 0, which also stores 0 as that option's value.
		if(bgmOptionState){
			bgmVolumeSet(bgmVolumeOption);
		}else{
			bgmVolumeSet(0);
		}
		if(sfxOptionState){
			sfxVolumeSet(sfxVolumeOption);
		}else{
			sfxVolumeSet(0);
		}
	}
	public static void sfxPlay(int sfxID){
		// Left and right both use soundVolume times the effect option. For example, 0.8 with an
		// option of 0.5 plays at 0.4 on each side.
		AndroidNativeAudio.play (soundID[sfxID], instance.soundVolume[sfxID] * sfxVolumeOption, instance.soundVolume[sfxID] * sfxVolumeOption, 1, 0, 1.0f);
	}
	public static void bgmVolumeSet(float option){
		bgmVolumeOption = option;
		// Both music sources share one base volume and one option.
		bgmSound.volume = start_bgmVolume * bgmVolumeOption;
		optionBgmSound.volume = start_bgmVolume * bgmVolumeOption;
	}
	public static void sfxVolumeSet(float option){
		sfxVolumeOption = option;
	}
	public static void bgmPlay(int id){
		// Setting a new clip and calling Play starts the track from the beginning.
		bgmSound.clip = instance.bgmClip[id];
		bgmSound.Play();
	}
	public static void bgmPause(){
		bgmSound.Pause();
	}
	public static void bgmContinue(){
		bgmSound.UnPause();
	}
	public static void bgmStop(){
		bgmSound.Stop();
	}
	/// <summary>
	/// Pause and UnPause keep the option music's playback position between calls.
	/// </summary>
	public static void optionBgmPlay(){
		optionBgmSound.UnPause();
	}
	public static void optionBgmStop(){
		optionBgmSound.Pause();
	}
}
