/*
 * Drives the player rocket. Each frame, unless it is dead, the game is paused, a portal entry is
 * running or a repeat pause is set, it handles taps and updates the score or remaining-distance
 * label for the current mode. It then moves the rocket along its own up axis at a speed that eases
 * toward moveSpeed. Taps flip its ±45° heading. Trigger contacts collect stars and keys, open or
 * fail locks, advance levels at portal unlockers, and kill the rocket on walls, wrong locks and
 * unboosted hazards. Death clears gameManager.gamePlaying and, one second later, returns to the
 * main scene through gameManager.mainJoin.
 */
using UnityEngine;
using System.Collections;

public class fuelRocket : MonoBehaviour {
	/// <summary>
	/// Target speed that curSpeed eases toward. Portal unlockers raise it in steps of 2 while it is
	/// below 43, end points raise it by 3 up to 55, portal starts set it to 43 and timingDead sets
	/// it to 0.
	/// </summary>
	public float moveSpeed;
	public float portalSpeed;
	public float accelValue;			//cur속도 상승값


	public ParticleSystem moveEffect;
	public Material moveMaterial;


	private float speedUpValue;


	public tk2dSprite keyGuide;


	private ParticleSystem deadEffect;

	private MeshRenderer bodyRenderer;

	private int speedUpCoin_cur;
	/// <summary>
	/// -1 means no key is held; a Lock trigger kills the rocket unless the lock's lockID equals
	/// this value.
	/// </summary>
	private int curKeyID = -1;

	/// <summary>
	/// Heading flag flipped on every curve: true means a -45° body rotation with the right boost
	/// effect, false means +45° with the left one.
	/// </summary>
	private bool direction;

	private bool deadSwitch;


	/// <summary>
	/// Speed actually used for movement; gameManager's end point loop zeroes it so the rocket
	/// accelerates again from rest.
	/// </summary>
	public float curSpeed;


	private bool portalState;
	private bool portalDirection;

	private Vector2 portalMoveVector = new Vector2(0f,1f);


	private ParticleSystem starGetEffect;
	private ParticleSystem boostEffect_left;
	private ParticleSystem boostEffect_right;
	private Collider2D boostCollider;
	private AudioSource boostSfx;



	private Animation anim;
	private Animation score_anim;


	public int currentLevel;
	UILabel remainDistanceLabel;
	private Vector3 nextLevelPos;

	/// <summary>
	/// boostSwitch covers the whole seven-second boost (hazard immunity, effects, collider), while
	/// boostMoveSwitch covers only the first five seconds of extra speed.
	/// </summary>
	private bool boostSwitch;
	private bool boostMoveSwitch;

	/// <summary>
	/// Last timing circle entered in mode 2; the next tap judges it and clears it.
	/// </summary>
	public Transform timingCircle;

	/// <summary>
	/// Freezes input and movement in Update while true.
	/// </summary>
	public bool repeatPauseState;

	void Awake(){

		score_anim = GameObject.Find("currentScore").GetComponent<Animation>();

		deadEffect = transform.FindChild("deadEffect").GetComponent<ParticleSystem>();
		bodyRenderer = transform.FindChild("body").GetComponent<MeshRenderer>();
		gameManager.currentCharacter = this.gameObject;
		anim = GetComponent<Animation>();
		effectFindGet();
	
		// direction starts false, so this first flip leaves the rocket at -45° before any tap.
		direction_changeNormal();


		// Effect look comes from the saved selection, e.g. the default size 0.5 gives 0.5 * 3.5 +
		// 0.7 = 2.45 and the default distance 0.4 gives an emission rate of 0.4 * 0.64 + 0.08 =
		// 0.336.
		moveEffect.startColor = gameManager.saveEffectColor[gameManager.selectEffectID];
		moveEffect.startSize = (gameManager.selectEffectSize * 3.5f) + 0.7f;
		moveEffect.emissionRate = (gameManager.selectEffectDistance * 0.64f) + 0.08f;


		// A portal start resumes from the portal's level; otherwise the run measures distance to
		// the first portal line.
		if(portalManager.portalState){
			portalStart();
		}
		else{
			currentLevel = 0;
			distanceSet();
		}

		speedUpValue = 0.25f;

		UIManager.instance.playScoreLabelSet((int)gameManager.normalScore);
		remainDistanceLabel = UIManager.instance.ramainDistanceLabel;
	}

	void Update(){
		Vector3 position = this.transform.position;
		
		// portalManager.portalState also blocks movement here; portalState_IE clears it one second
		// after a portal start.
		if(deadSwitch || !gameManager.gamePlaying || portalManager.portalState || repeatPauseState)		return;


		// Input is handled before movement, so a heading flip already steers this frame's
		// Translate.
		if(Input.GetMouseButtonDown(0)){
			curveTouch();

			if(gameManager.instance.modeId == 2 && timingCircle != null){
				score_anim.Play(PlayMode.StopAll);
				timingCircleControl circle = timingCircle.GetComponent<timingCircleControl>();
				circle.judge();
				// Dropping the reference means each entered circle receives at most one judge call
				// from taps.
				timingCircle = null;
			}
		}
	
		if(gameManager.instance.modeId == 1){
			// Score counts tens of units climbed above y 22.3, the start height used by the end
			// point loop, e.g. y 122.3 gives 10 here and 20 in mode 4; the int cast truncates
			// slightly negative values to 0.
			int score = (int)((position.y - 22.3f)/10);
			gameManager.normalScore_I = score;
			UIManager.instance.scoreLabel.text = gameManager.normalScore_I.ToString();
		}
		else if(gameManager.instance.modeId == 4){
			int score = (int)((position.y - 22.3f)/5);
			gameManager.normalScore_R = score;
			UIManager.instance.scoreLabel.text = gameManager.normalScore_R.ToString();
		}
		else{
			// Modes 0, 2 and 3 show the distance to the next portal line in tens of units, e.g.
			// 157 units shows 15.
			int distance = (int)(Vector3.Distance(position, nextLevelPos)/10);
			remainDistanceLabel.text = distance.ToString();
		}

		if(!boostMoveSwitch)
			normalZoneMove();
		else
			boostMove();

		if(boostSwitch){
			boostTime += Time.deltaTime;

			// Boost timeline: extra speed runs for 0–5 s, normal easing brings speed back down
			// during 5–7 s while immunity remains, and after 7 s the collider and effects are
			// switched off.
			if(boostTime >= 5f && boostTime <= 7f){
				boostMoveSwitch = false;
			}
			else if(boostTime > 7f){
				boostCollider.enabled = false;


				boostEffect_right.gameObject.SetActive(false);
				boostEffect_left.gameObject.SetActive(false);
				boostSwitch = false;
			}
		}
	}

	/// <summary>
	/// Starts the rocket inside the portal chosen earlier: it plays that portal's effect at the
	/// rocket, sets speed 43, and targets the line after the portal's level.
	/// </summary>
	private void portalStart(){
		int portalID = portalManager.portalIndex;

		ParticleSystem portal = portalManager.instance.portalEffect[portalID];

		portal.transform.position = transform.position;

		moveSpeed = 43f;
		currentLevel = portalID + 1;
		distanceSet();

		portal.Play();
		StartCoroutine("portalState_IE");
	}

	IEnumerator portalState_IE(){

		soundManager.sfxPlay(9);
		// A zero-duration tween snaps the body to zero scale, and the second tween grows it back
		// to full size over one second.
		TweenScale.Begin(bodyRenderer.gameObject,0, new Vector3(0,0,0));
		TweenScale.Begin(bodyRenderer.gameObject,1, new Vector3(1f,1f,1f));

		yield return new WaitForSeconds(1f);
		// Releasing portalState lets Update resume input and movement.
		portalManager.portalState = false;
	}

	private void curveTouch(){
		// A zero-direction raycast reports only the collider under the touch point, so only taps
		// on a collider tagged MainCamera turn the rocket.
		Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
		
		if(hit.collider != null && hit.collider.tag == "MainCamera"){
			curve();
		}
	}

	/// <summary>
	/// Called through Invoke one second after death; it hands control to gameManager and removes
	/// this rocket.
	/// </summary>
	void mainJoin(){
		gameManager.mainJoin();
		Destroy(gameObject);
	}



	/// <summary>
	/// The boost effects and boost collider are found and parented to the rocket's origin only in
	/// mode 1; boost, boostEffectSet and dead's mode-1 branch rely on these fields.
	/// </summary>
	void effectFindGet(){

		starGetEffect = GameObject.Find("starGetEffect").GetComponent<ParticleSystem>();

		if(gameManager.instance.modeId == 1){
			//-- boost
			boostEffect_left = GameObject.Find("boostEffect_left").GetComponent<ParticleSystem>();
			boostEffect_left.transform.parent = gameObject.transform;
			boostEffect_right = GameObject.Find("boostEffect_right").GetComponent<ParticleSystem>();
			boostEffect_right.transform.parent = gameObject.transform;
			boostEffect_left.transform.localPosition = Vector2.zero;
			boostEffect_right.transform.localPosition = Vector2.zero;

			boostEffect_left.transform.localRotation = Quaternion.Euler(90,0,0);
			boostEffect_right.transform.localRotation = Quaternion.Euler(90,0,0);

			boostCollider = GameObject.Find("boostCollider").GetComponent<Collider2D>();
			boostCollider.transform.parent = gameObject.transform;
			boostCollider.transform.localPosition = Vector2.zero;
		}

		// The dotted trail texture is loaded by the selected effect ID.
		moveMaterial.mainTexture = Resources.Load("effectImage/dotLine/effect_"+ gameManager.selectEffectID, typeof(Texture)) as Texture;
	}

	/// <summary>
	/// Moves the scene's judgeCollider onto the rocket, so its colorCircle checks travel with it.
	/// </summary>
	public void judgeColliderSet(){
		GameObject judgeBox = GameObject.Find("judgeCollider");
		judgeBox.transform.parent = gameObject.transform;
		judgeBox.transform.localPosition = Vector3.zero;
	}



	void normalZoneMove(){
		Vector2 moveVector = Vector2.up;

		// Speed changes by at most smoothDeltaTime * accelValue per frame and never overshoots,
		// e.g. accelValue 10 at 0.02 s per frame adds 0.2 per frame.
		curSpeed = Mathf.MoveTowards(curSpeed, moveSpeed, Time.smoothDeltaTime * accelValue);

		transform.Translate(moveVector * Time.smoothDeltaTime * curSpeed);
	}


	void boostMove(){
		Vector2 moveVector = Vector2.up;

		// Same easing toward moveSpeed + 30, e.g. a moveSpeed of 40 gives a boost target of 70.
		curSpeed = Mathf.MoveTowards(curSpeed, moveSpeed + 30f , Time.smoothDeltaTime * accelValue);

		transform.Translate(moveVector * Time.smoothDeltaTime * curSpeed);
	}

	private float boostTime;
	/// <summary>
	/// Calling this again mid-boost restarts the full seven-second window.
	/// </summary>
	public void boost(){
		boostTime = 0f;

		boostEffectSet();
		boostCollider.enabled = true;
		boostMoveSwitch = true;
		boostSwitch = true;
	}

	void boostEffectSet(){
		// The exhaust is shown on the side matching the current heading.
		if(!direction){
			boostEffect_left.gameObject.SetActive(true);
			boostEffect_right.gameObject.SetActive(false);
			boostEffect_left.Play();
		}
		else{
			boostEffect_right.gameObject.SetActive(true);
			boostEffect_left.gameObject.SetActive(false);
			boostEffect_right.Play();
		}
	}


	void direction_changeNormal(){
		direction = !direction;

			if(direction){
				transform.rotation = Quaternion.Euler(0, 0, -45);
				// 0.7853982 radians is 45°, so the trail particles match the body's rotation.
				moveEffect.startRotation = 0.7853982f;
			}
			else{
				transform.rotation = Quaternion.Euler(0, 0, 45);
				moveEffect.startRotation = -0.7853982f;
			}
	}

	void direction_changePortalZone(){
		portalDirection = !portalDirection;

		if(portalDirection){
			portalMoveVector = new Vector2(0.55f, 1f);
		}
		else{
			portalMoveVector = new Vector2(-0.55f, 1f);
		}
	}


	
	/// <summary>
	/// While a mode-1 boost is active, the exhaust side is refreshed so it follows the new heading.
	/// </summary>
	void curve(){
		direction_changeNormal();
		anim.Play(PlayMode.StopAll);

		if(gameManager.instance.modeId == 1 && boostSwitch){
			boostEffectSet();
		}
	}



	/// <summary>
	/// currentLevel must be a valid index into portalLines.
	/// </summary>
	public void distanceSet(){
		nextLevelPos = portalManager.instance.portalLines[currentLevel].position;
	
	}

	public void dead(){
		// Once dead, later hazard, wall or lock triggers change nothing.
		if(deadSwitch)		return;
		deadSwitch = true;
		soundManager.sfxPlay(8);

		// The boost effects exist only in mode 1, hence the mode check.
		if(gameManager.instance.modeId == 1){
			boostEffect_left.gameObject.SetActive(false);
			boostEffect_right.gameObject.SetActive(false);
		}

		bodyRenderer.enabled = false;
		deadEffect.Play();

		moveEffect.Stop();
		soundManager.bgmStop();
		keyGuide.gameObject.SetActive(false);

		if(optionController.vibrateState)
			Handheld.Vibrate();
		gameManager.gamePlaying = false;

		// The delay leaves one second for the death effect before returning to the main scene.
		Invoke("mainJoin", 1f);
	}


	/// <summary>
	/// Death for timing mode: it shrinks the whole rocket over 0.8 s instead of hiding the body,
	/// and also stops movement by zeroing both speeds.
	/// </summary>
	public void timingDead(){
		deadSwitch = true;
		soundManager.sfxPlay(19);

		TweenScale.Begin(this.gameObject,0.8f, new Vector3(0,0,0));
	
		moveEffect.Stop();
		soundManager.bgmStop();

		if(optionController.vibrateState)
			Handheld.Vibrate();
		moveSpeed = 0f;
		curSpeed = 0f;
		gameManager.gamePlaying = false;

		Invoke("mainJoin", 1f);
	}


	public void score_play(){
		score_anim.Play(PlayMode.StopAll);
	}

	/// <summary>
	/// IDs 0–3 use the same colour names as keyObject; other IDs keep the previous sprite but still
	/// show the guide.
	/// </summary>
	void getKey(int keyID){
		curKeyID = keyID;

		switch(keyID){
		case 0:
			keyGuide.spriteId = keyGuide.GetSpriteIdByName("keyRed");
			break;
		case 1:
			keyGuide.spriteId = keyGuide.GetSpriteIdByName("keyYellow");
			break;
		case 2:
			keyGuide.spriteId = keyGuide.GetSpriteIdByName("keyGreen");
			break;
		case 3:
			keyGuide.spriteId = keyGuide.GetSpriteIdByName("keyBlue");
			break;
		}

		keyGuide.gameObject.SetActive(true);
	}




	/// <summary>
	/// Each tag check is independent, and the Wall layer check runs whatever the tag.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll){


		if(coll.gameObject.CompareTag("Star")){
			soundManager.sfxPlay(4);

			// Counted in every mode; mainJoinSet banks it into starValue when the run ends.
			gameManager.collectStarValue++;

			if(gameManager.instance.modeId == 0){
				gameManager.normalScore++;
				UIManager.instance.playScoreLabelSet((int)gameManager.normalScore);
				score_anim.Play(PlayMode.StopAll);
			}
			else if(gameManager.instance.modeId == 1){
				limitlessGameController.instance.starValueSet();
			}
			else if(gameManager.instance.modeId == 4){
				repeatGameController.instance.starValueSet();
			}

			// Recorded so that getObjectReset can reactivate it when the end point loops the
			// course.
			gameManager.instance.playObjectAdd(coll.transform);
			coll.gameObject.SetActive(false);

			starGetEffect.transform.position = coll.transform.position;
			starGetEffect.Play();
		}

		if(coll.gameObject.CompareTag("Key")){
			soundManager.sfxPlay(6);
			keyObject key = coll.GetComponent<keyObject>();
			getKey(key.keyID);

			gameManager.instance.playObjectAdd(coll.transform);
			coll.gameObject.SetActive(false);
		}

		if(coll.gameObject.CompareTag("Lock")){

			lockObject lockObj = coll.GetComponent<lockObject>();
	

			// With no key (-1), a lock is opened only if its lockID is also -1; any mismatch kills
			// the rocket.
			if(lockObj.lockID == curKeyID){

				lockObj.unlock();
				gameManager.playUnLockCount ++;
				soundManager.sfxPlay(7);

				keyGuide.gameObject.SetActive(false);


			}else{
				dead();
				keyGuide.gameObject.SetActive(false);
			}

		}

		if(coll.gameObject.CompareTag("portalUnlock")){
			portalUnlocker portalObj = coll.GetComponent<portalUnlocker>();

			portalManager.portalUnlock(portalObj.portalId, (int)gameManager.normalScore);
			portalManager.stageClearReward(portalObj.portalId);
			
			// Advances to the next portal line and speeds up while below 43, e.g. 41 becomes 43
			// and then stops, while 42 becomes 44.
			currentLevel ++ ;
			distanceSet();

			if(moveSpeed < 43f){
				moveSpeed += 2;
			}

		}

		if(coll.gameObject.CompareTag("endPoint")){
			gameManager.instance.endPointEnter();
		}

		if(coll.gameObject.CompareTag("endPointSwitch")){
			gameManager.instance.endPointPortal.SetActive(true);
		}

		if(coll.gameObject.CompareTag("stageDoor")){
			coll.SendMessage("stageDoorControl", SendMessageOptions.DontRequireReceiver);
		}

		if(coll.gameObject.CompareTag("meteo")){
			// While boosting, a meteor is destroyed and recorded for reset instead of killing the
			// rocket.
			if(!boostSwitch)			dead();
			else{
				coll.SendMessage("destroy", SendMessageOptions.DontRequireReceiver);
				gameManager.instance.playObjectAdd(coll.transform);
				coll.gameObject.SetActive(false);
			}
		}

		if(coll.gameObject.CompareTag("stars")){
			limitlessGameController.instance.reset();
		}

		if(coll.gameObject.CompareTag("pattern")){
			coll.SendMessage("fireShot", SendMessageOptions.DontRequireReceiver);
		}

		if(coll.gameObject.CompareTag("fireBall")){
			// Fireballs are ignored during a boost.
			if(!boostSwitch)		dead();
		}

		if(coll.gameObject.CompareTag("timingLoopCollider")){
			timingGameController.instance.tileLoop();
		}

		if(coll.gameObject.CompareTag("timingCircle")){
			timingCircle = coll.transform;
		}

		if(coll.gameObject.CompareTag("timingStart")){
			coll.SendMessage("timingStart", SendMessageOptions.DontRequireReceiver);
		}

		if(coll.gameObject.CompareTag("colorLoopCollider")){
			colorGameController.instance.tileLoop();
		}

		if(coll.gameObject.CompareTag("colorStart")){
			colorGameController.instance.gameStart();
		}

		if(coll.gameObject.CompareTag("repeatPauseCollider")){
			repeatGameController.instance.repeatPause();
		}

		// Wall contact is checked by layer, not by tag.
		if(coll.gameObject.layer == LayerMask.NameToLayer("Wall")){
			dead();
		}
	}







}
