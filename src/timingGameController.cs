/*
 * Runs the timing mode. A gauge starts at its maximum and drains 5 per second, and when it hits
 * zero the rocket's timingDead is called. circleSet places the ring ahead of the rocket, with a
 * shrink time taken from distance and speed. Every ten circles the level rises, shrinking rings
 * and speeding the rocket. judgeControl sorts each reported value into a miss or a best, good or
 * lowest hit, and adjusts the gauge, score, stars, effect and sound. tileLoop cycles three
 * background tiles.
 */
using UnityEngine;

public class timingGameController : MonoBehaviour {
	public static timingGameController instance;
    
    public Transform[] loopTileMap = new Transform[3];
	public Transform loopCollider;
    public int currentLevel;
	
	int circleNum;
	public timingCircleControl timingCircle;
	public ParticleSystem[] judgeEffect;
	public UISprite timeGageSprite;
	
	public UILabel starValueLabel;
	public UILabel gageValueLabel;
	public UILabel gagePlusValueLabel;
	public Animation gagePlusLabelAnim;
	
	fuelRocket rocket;
	float levelSize;
	int score;
	
	float maxGage;
	float currentGage;
	
	int comboCount;
	
	/// <summary>
	/// Set true by each circleSet and false when the gauge empties. While it is false, the gauge
	/// does not drain and judgements are ignored.
	/// </summary>
	bool gameState;
	
	void Awake(){
		instance = GetComponent<timingGameController>();
	}
	void Start(){
		maxGageSet();
		currentGage = maxGage;
		gageValueLabel.text = ((int)currentGage).ToString();
	}
	void Update(){
		if(!gameManager.gamePlaying || !gameState){
			return;	
		}
		// Example: a maximum of 112 empties in 22.4 seconds with no hits.
		currentGage = Mathf.MoveTowards(currentGage, 0, 5 * Time.deltaTime);
		float gageRatio = currentGage / maxGage;
		timeGageSprite.fillAmount = gageRatio;
		gageValueLabel.text = ((int)currentGage).ToString();
		if(currentGage <= 0){
			rocket.timingDead();
			gameState = false;
		}
	}
	void OnEnable(){
		// The rocket is cached here, and circleSet returns early until it is set.
		rocket = gameManager.currentCharacter.GetComponent<fuelRocket>();
		levelSize = levelSizeGet();
		rocket.moveSpeed = levelSpeedGet();
	}
	void maxGageSet(){
		int unSealTmpNum = 0;
		for(int i = 0 ; i < portalManager.portalLockState.Length ; i++){
			if(portalManager.portalLockState[i]){
				unSealTmpNum++;	
			}
		}
		// Example: three unlocked portals give a maximum of 118.
		maxGage = 100 + unSealTmpNum * 6;
	}
	public void tileLoop(){
		// Moves the lowest tile 175 above the highest, then rotates the array so index 2 stays the
		// highest. The collider then moves to 87.5 above the new middle tile.
		Vector2 setPos = new Vector2(-28.4f ,loopTileMap[2].position.y + 175);
		loopTileMap[0].position = setPos;
		
		Transform tTile = loopTileMap[0];
		loopTileMap[0] = loopTileMap[1];
		loopTileMap[1] = loopTileMap[2];
		loopTileMap[2] = tTile;
		
		
		Vector2 collidersetPos = new Vector2(0 ,loopTileMap[1].position.y + 87.5f);
		loopCollider.position = collidersetPos;
	}
	public void circleSet(){
		if(rocket == null){
			return;	
		}
		// The int overload gives an x from -20 to 19.
		float xRandom = Random.Range(-20,20);
		
		// Vertical gap of the circle above the rocket: 45 plus 0.5 per level, capped at 50 from
		// level 10.
		float localSpeed = 45 + currentLevel * 0.5f;
		if(localSpeed > 50){
			localSpeed = 50;	
		}
		float distance = 0;
		float time = 0;
		float speed = rocket.moveSpeed;
		
		Vector2 rPos = rocket.transform.position;
		Vector2 circlePos = new Vector2(xRandom, localSpeed + rPos.y);
		Vector3 circleScale = new Vector3(levelSize,levelSize,1);
		
		distance = Vector2.Distance(rPos, circlePos);
		// Example: rocket speed 50 and a circle 45 units straight above give a distance of 45 and
		// a time of about 1.27 seconds.
		time = Mathf.Sqrt(2) * (distance / speed);
		
		timingCircle.transform.position = circlePos;
		timingCircle.transform.localScale = circleScale;
		timingCircle.gameObject.SetActive(true);
		timingCircle.judgeSet(time);
		
		circleNum++;
		// Integer division, so the level rises at the 10th, 20th and later circles, and size and
		// speed are refreshed at those points.
		currentLevel = circleNum / 10;
		if(circleNum%10 == 0 && circleNum > 0){
			levelSize = levelSizeGet();
			rocket.moveSpeed = levelSpeedGet();
		}
		
		gameState = true;
	}
	
	public void judgeControl(float judgeValue){
		if(!gameManager.gamePlaying || !gameState){
			return;	
		}
		
		// 0.005 per level, moving the judgement windows down, capped at 0.05 from level 10.
		float progressValue = currentLevel * 0.005f;
		if(progressValue > 0.05f){
			progressValue = 0.05f;	
		}
		// At the cap p = 0.05: below -0.05 is a miss, -0.05 to 0.03 is best, up to 0.115 is good, and
		// anything larger is the lowest hit.
		if(judgeValue < -0.05f){
			effectPlay(3);	
			timeGagePlus(-6);
			// A miss also clears the rocket's timingCircle reference.
			rocket.timingCircle = null;
		}else if(judgeValue > 0.08f - progressValue && judgeValue <= 0.165f - progressValue){
			gameManager.normalScore_T += 6;
			timeGagePlus(4);
			effectPlay(1);
			comboCount++;
			starPlus(2);
		}else if(judgeValue >= -0.05f && judgeValue <= 0.08f - progressValue){
			gameManager.normalScore_T += 10;
			timeGagePlus(6);
			starPlus(3);
			effectPlay(2);
		}else{
			timeGagePlus(2);
			gameManager.normalScore_T += 3;
			starPlus(1);
			effectPlay(0);
		}
		UIManager.instance.scoreLabel.text = gameManager.normalScore_T.ToString();
	}
	void timeGagePlus(int value){
		currentGage += value;
		
		// The gauge is clamped between 0 and maxGage, and the popup label shows a plus sign only
		// for gains.
		if(currentGage > maxGage){
			currentGage = maxGage;
		}else if(currentGage < 0){
			currentGage = 0;	
		}
		
		if(value > 0){
			gagePlusValueLabel.text = "+" + value.ToString();
		}else{
			gagePlusValueLabel.text = value.ToString();
		}
		gagePlusLabelAnim.Play(PlayMode.StopSameLayer);
	}
	void starPlus(int value){
		gameManager.collectStarValue += value;
		starValueLabel.text = gameManager.collectStarValue.ToString();
	}
	void effectPlay(int id){
		// Effects 0 to 3 play sounds 15 to 18.
		int sfxId = 15 + id;
		ParticleSystem tEffect = judgeEffect[id];
		tEffect.transform.position = timingCircle.transform.position;
		tEffect.Play();
		soundManager.sfxPlay(sfxId);
	}
	
	float levelSizeGet(){
		float size = 0;
		// Example: level 5 gives 1.5. From level 14 the size stays at 0.6.
		size = 2 - currentLevel * 0.1f;
		if(size <= 0.6f){
			size = 0.6f;	
		}
		return size;
	}
	float levelSpeedGet(){
		float speed = 45;
		// Example: level 5 gives 54. From level 14 (70.2) the speed is capped at 70.
		speed = 45 + currentLevel * 1.8f;
		if(speed > 70){
			speed = 70;	
		}
		return speed;
	}
	float judgeGet(){
		return 0;	
	}
}
