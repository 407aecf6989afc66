/*
 * Runs the endless mode. Each time it is enabled or reset, it shuffles the pattern objects into a
 * random chain, scales their meteors and sets the rocket's speed from currentLevel, and puts the
 * star pickup at the end of the chain. During play, an upward swipe spends one boost charge. That
 * starts the rocket's boost and a gauge that drains over seven seconds. It also plays meteor
 * destruction effects and fires delayed fireballs down a given column. While a stored flag is
 * unset, it shows a guide and halts play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class limitlessGameController : MonoBehaviour {
	
	
	/// <summary>
	/// Assigned in Awake. Meteors and patterns call through it to play effects and request
	/// fireballs.
	/// </summary>
	public static limitlessGameController instance;
	public Transform playCamera;
	public int currentLevel;
	public Transform stars;
	public patternControl[] patterns;
	public ParticleSystem destroyEffect;
	/// <summary>
	/// Indexed by the id passed to destroyEffectPlay. meteoControl passes a meteoId from 0 to 3, so
	/// four entries cover every meteor sprite.
	/// </summary>
	public Color[] destroyColor = new Color[4];
	public Transform fireLine;
	public GameObject fireBall;
	
	public Color boostUseColor;
	public UISprite[] boostIcons;
	public GameObject boostGuide;
	public UISprite boostGage;
	
	public UILabel starValueLabel;
	
	/// <summary>
	/// Gauge fill runs from 1 down to 0. It is reset to 1 when a boost starts and lowered each
	/// frame in Update.
	/// </summary>
	float boostGageValue;
	int boostNum;
	bool boostSwitch;
	/// <summary>
	/// World-space y of the press. It is compared with the release y to detect an upward swipe.
	/// </summary>
	float boostTouchStart;
	float boostTouchEnd;
	AudioSource boostSfx;
	
	float boostTime;
	
	void Awake(){
		instance = GetComponent<limitlessGameController>();
		boostSfx = GetComponent<AudioSource>();
	}
	void OnEnable () {
		patternSet();
		// One charge plus one for each unlocked portal. For example, two unlocked portals give 3
		// charges.
		boostNum = boostNumGet();
		boostNumLabelSet();
		BoostIconSet();
		boostGuideOn();
		boostSfx.volume *= soundManager.sfxVolumeOption;
	}
	public void destroyEffectPlay(Vector3 pos ,int id){
		destroyEffect.transform.position = pos;
		// id must be a valid index into destroyColor.
		destroyEffect.startColor = destroyColor[id];
		destroyEffect.Play();
	}
	void Update () {
		// Swipes and the gauge are frozen while play is halted, which includes while the boost
		// guide is showing.
		if(!gameManager.gamePlaying) return;
		
		
		if(Input.GetMouseButtonDown(0)){
			boostTouchStart = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
		}
		if(Input.GetMouseButtonUp(0)){
			boostTouchEnd = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
			// Example: pressing at y 100 and releasing at y 125 gives 25, which is above 20 and
			// triggers a boost. A downward swipe gives a negative value and is ignored.
			float dis = boostTouchEnd - boostTouchStart;
			if(dis > 20){
				useBoost();	
			}
		}
		
		if(boostSwitch){
			boostTime += Time.deltaTime;
			
			if(boostTime < 7){
				// Lowering by 0.142 per second takes the gauge from 1 to near 0 in about 7
				// seconds, matching the time limit checked above.
				boostGageValue = Mathf.MoveTowards(boostGageValue, 0, Time.deltaTime * 0.142f);	
				boostGage.fillAmount = boostGageValue;
			}else{
				boostGage.gameObject.SetActive(false);
				boostSwitch = false;	
			}
		}
	}
	public void starValueSet(){
		starValueLabel.text = gameManager.collectStarValue.ToString();
	}
	void boostGuideOn(){
		// A stored 0 means the guide has not been marked as seen. boostGuideOff writes 1.
		if(EncryptedPlayerPrefs.GetInt("boostGuide") == 0){
			boostGuide.SetActive(true);
			// Halting gamePlaying stops Update from reading swipes, and pauseLock is raised along
			// with it while the guide is open.
			gameManager.gamePlaying = false;
			UIManager.pauseLock = true;
		}
	}
	void boostGuideOff(){
		EncryptedPlayerPrefs.SetInt("boostGuide", 1);
		boostGuide.SetActive(false);
		gameManager.gamePlaying = true;
		UIManager.pauseLock = false;
	}
	void patternSet(){
		// From level 1 on, the controller moves 40 units above the camera, so the rebuilt chain
		// starts ahead of the rocket.
		if(currentLevel > 0){
			gameObject.transform.position = new Vector3(0,playCamera.position.y + 40,0);
		}		
		// Draws indices without replacement, so random holds every pattern index exactly once in
		// shuffled order.
		List<int> num = new List<int>();
		List<int> random = new List<int>();
		
		for(int i = 0 ; i < patterns.Length ; i++){
			num.Add(i);	
		}
		for(int j = 0 ; j < patterns.Length ; j++){
			int temp = Random.Range(0 , num.Count);
			random.Add(num[temp]);
			num.RemoveAt(temp);
		}
		
		
		for(int i = 0 ; i < patterns.Length ; i++){
			patterns[i].gameObject.SetActive(true);
			int tI = Random.Range(0,2);
			Vector3 pos = new Vector3(0,0,0);
			int dis = Random.Range(0,2);
			
			// The first pattern in the shuffled order sits at local y 40. Each later one starts at
			// the previous pattern's end point, which keeps the chain continuous.
			if(i == 0){
				pos = new Vector3(0,40,0);
				patterns[ random[i] ].transform.localPosition = pos;
			}else{
				pos = patterns[ random[i-1] ].endPoint.position;
				patterns[ random[i] ].transform.position = pos;
			}
			
				if(i == 0){
					Vector3 scale = new Vector3(-1,1,1);
					patterns[i].transform.localScale = scale;
				}else{
					Vector3 scale = new Vector3(1,1,1);
					patterns[i].transform.localScale = scale;	
				}			
			
			// Every pattern gets the same meteor size for the current level.
			patterns[i].levelSizeSet(levelSizeGet());
		}
		
		fuelRocket frocket = gameManager.currentCharacter.GetComponent<fuelRocket>();
		frocket.moveSpeed = levelSpeedGet();
		
		
		// Turning the stars off and on again reruns limitlessStarsControl's OnEnable, so a new
		// random star is shown.
		stars.gameObject.SetActive(false);
		stars.gameObject.SetActive(true);
		// The stars go to the end point of the last pattern in the chain.
		stars.position = patterns[ random[random.Count - 1] ].endPoint.position;
	}
	public void fireShot(float pos){
		StartCoroutine(fireShot_IE(pos));
	}
	/// <summary>
	/// Shows the warning line at x = pos for one second. It then spawns a fireball 120 units above
	/// the camera at the same x and destroys it after two seconds.
	/// </summary>
	IEnumerator fireShot_IE(float pos){
		Vector3 linePos = new Vector3(pos, 0, 20);
		Vector3 firePos = new Vector3(pos,playCamera.position.y + 120,20);
		fireLine.transform.localPosition = linePos;
		fireLine.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		GameObject fire = Instantiate(fireBall, firePos, fireBall.transform.rotation) as GameObject;
		
		Destroy(fire,2.0f);
	}
	/// <summary>
	/// Advances one level, calls the game manager's getObjectReset, then rebuilds the chain with
	/// the larger size and speed.
	/// </summary>
	public void reset(){
		currentLevel++;
		gameManager.instance.getObjectReset();
		patternSet();
	}
	float levelSizeGet(){
		float size = 1;
		// Example: level 3 gives 1.45. From level 6 (1.9) the size is capped at 1.8.
		size = 1 + currentLevel * 0.15f;
		if(size >= 1.8f){
			size = 1.8f;	
		}
		return size;
	}
	float levelSpeedGet(){
		float speed = 50;
		// Example: level 4 gives 56. From level 14 (71) the speed is capped at 70.
		speed = 50 + currentLevel * 1.5f;
		if(speed > 70){
			speed = 70;	
		}
		return speed;
	}
	int boostNumGet(){
		int num = 1;
		for(int i = 0 ; i < portalManager.portalLockState.Length ; i++){
			if(portalManager.portalLockState[i]){
				num++;	
			}
		}
		return num;
	}
	void useBoost(){
		// Ignored when no charges remain or a boost is already running, so boosts cannot overlap.
		if(boostNum > 0 && !boostSwitch){
			boostSfx.Play();
			boostNum--;
			fuelRocket rocket = gameManager.currentCharacter.GetComponent<fuelRocket>();
			rocket.boost();
			// boost_IE also turns the gauge off after 7 seconds. Update ends it the same way once
			// boostTime reaches 7.
			StartCoroutine("boost_IE");
			BoostIconSet();
			boostTime = 0;
			boostGageValue = 1;
			boostGage.gameObject.SetActive(true);
			boostSwitch = true;
			
			
		}	
	}
	void BoostIconSet(){
		// Icons with index below boostNum stay white and the rest take boostUseColor. Example: 2
		// charges with 4 icons light the first two.
		for(int i = 0 ; i < boostIcons.Length ; i++){
			if(i < boostNum){
				boostIcons[i].color = Color.white;
			}else{
				boostIcons[i].color = boostUseColor;	
			}
		}
	}
	IEnumerator boost_IE(){
		boostGageValue = 1;
		boostGage.gameObject.SetActive(true);
		boostSwitch = true;
		yield return new WaitForSeconds(7);
		boostSwitch = false;
		boostGage.gameObject.SetActive(false);
	}
	void boostNumLabelSet(){
	}
}
