// Endless, timing, colour and repeat modes, their windows and the share card.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the endless, timing, colour and repeat modes through the Game harness and checks their
/// layouts, level rules, scoring, saving and mode windows. The small helpers wrap common harness
/// moves: start clicks a mode's button and then its play button, fly and dodge advance time until a
/// condition holds, and hit puts the rocket on an object between two host steps. Every test calls
/// Game.Launch first, so the static instance properties read the controllers of that launch. Every
/// test ends by asserting that the host recorded no exceptions.
/// </summary>
public class ModeTests {
	/// <summary>
	/// Read through the instance on each use, so after a relaunch these resolve to the new
	/// controllers.
	/// </summary>
	static limitlessGameController endless { get { return limitlessGameController.instance; } }
	static timingGameController timing { get { return timingGameController.instance; } }
	static Vector3 at { get { return Game.rocket.transform.position; } }

	static void start(string mode){
		Game.Do("click " + mode + "Button", "click " + mode + "Play");
	}

	/// <summary>
	/// The condition is checked before each 0.1 s step and once more after the loop, so the result
	/// is true if it holds at the end even when time ran out; with 20 seconds this is about 200
	/// steps.
	/// </summary>
	static bool fly(Func<bool> until, float seconds){
		for(float t = 0; t < seconds && !until(); t += 0.1f)	Game.Fly(0.1f);
		return until();
	}

	static bool toMenu(){
		// Both parts must hold within 5 s: the rocket is gone and the main menu object exists.
		return Game.Until(() => gameManager.currentCharacter == null && GameObject.Find("mainMenu") != null, 5);
	}

	static void hit(Transform thing){
		// One host step before and one after placing, so contact at the object's position is
		// processed before the caller checks the outcome.
		Host.Step();
		Game.Place(thing.position.x, thing.position.y);
		Host.Step();
	}

	static Transform live(){
		// Takes the first active meteor in pattern order; First throws if none is active.
		return endless.patterns.SelectMany(p => p.meteos).First(m => m.gameObject.activeInHierarchy);
	}

	static bool[] white(){
		// One flag per boost icon, true where the icon is fully white, which these tests read as
		// an unused boost.
		return endless.boostIcons.Select(i => i.color == Color.white).ToArray();
	}

	// Holds the rocket clear of the circle and the walls until the condition holds.
	static bool dodge(Func<bool> until, float seconds){
		Transform c = timing.timingCircle.transform;
		// Places the rocket at x -30 when the circle is right of centre and at 30 otherwise,
		// keeping its height, and only while a character exists, so placing stops once the run
		// ends.
		return Game.Until(() => { if(gameManager.currentCharacter != null) Game.Place(c.position.x > 0 ? -30 : 30, at.y); return until(); }, seconds);
	}

	[Fact]
	public void EndlessLaysShuffledPatternsClimbsLevelsAndSavesDistance(){
		Game.Launch();
		start("limitless");
		Assert.Contains("boostGuide", Game.Shown());
		Game.Do("click boostGuideClose");
		// Four patterns start at fixed heights in a set order, and the stars sit 120 above the
		// highest pattern at 400.
		Assert.Equal(new float[]{ 280, 160, 400, 40 }, endless.patterns.Select(p => p.transform.position.y));
		Assert.Equal(520, endless.stars.position.y);
		Assert.Equal(50, Game.rocket.moveSpeed);
		// Reaching level 1 raises speed from 50 by 1.5 to 51.5 and grows this meteor to 1.15.
		Assert.True(fly(() => endless.currentLevel == 1, 20));
		Assert.Equal(51.5f, Game.rocket.moveSpeed);
		Assert.Equal(1.15f, endless.patterns[2].meteos[1].localScale.x, 4);
		// By then every pattern has been moved above the rocket.
		Assert.True(endless.patterns.All(p => p.transform.position.y > at.y));
		// The score is climbed distance in tens from the start height 22.3: at y 122.3 it reads
		// (122.3 - 22.3) / 10 = 10.
		Assert.Equal("" + (int)((at.y - 22.3f) / 10), Game.Text("currentScore"));
		Assert.True(Game.Until(() => !gameManager.gamePlaying, 5));
		// Without input the run ends by itself with the rocket 40 to 45 from the centre line.
		Assert.InRange(Math.Abs(at.x), 40, 45);
		string score = Game.Text("currentScore");
		Assert.True(toMenu());
		Assert.Equal(score, EncryptedPlayerPrefs.GetString("bestScore1"));
		// Relaunching on the same save shows the saved best, and the boost guide does not return.
		Game.Launch(false);
		Game.Do("click limitlessButton");
		Assert.Equal(score, Game.Text("limitlessBest"));
		Game.Do("click limitlessPlay");
		Assert.DoesNotContain("boostGuide", Game.Shown());
		Assert.True(gameManager.gamePlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BoostCountGaugeAndMeteorShield(){
		Game.Launch();
		// With portals 0 and 2 unlocked, three of the six boost icons start white.
		portalManager.portalLockState[0] = portalManager.portalLockState[2] = true;
		start("limitless");
		Game.Do("click boostGuideClose");
		Assert.Equal(new[]{ true, true, true, false, false, false }, white());
		// t0 marks the first swipe; the second swipe, 0.5 s later during the boost, leaves the
		// icon count as after the first, so only one icon is dark.
		Game.Do("swipe");
		float t0 = Time.time;
		Game.Do("wait 0.5", "swipe");
		Assert.Equal(new[]{ true, true, false, false, false, false }, white());
		Transform meteo = live();
		// During a boost a touched meteor is disabled and the destroy effect plays at its position
		// instead of ending the run.
		hit(meteo);
		Assert.False(meteo.gameObject.activeSelf);
		Assert.True(endless.destroyEffect.isPlaying);
		Assert.Equal(meteo.position, endless.destroyEffect.transform.position);
		Game.Fly(3);
		// The gauge drains 0.142 per second: about 3.5 s after t0 it holds 1 - 3.5 × 0.142 =
		// 0.503.
		Assert.Equal(1 - (Time.time - t0) * 0.142f, endless.boostGage.fillAmount, 2);
		// At about 7.1 s the gauge is empty (1 / 0.142 ≈ 7.04 s), so it hides and the boost
		// collider turns off.
		Game.Fly(3.6f);
		Assert.False(endless.boostGage.gameObject.activeSelf);
		Assert.False(GameObject.Find("boostCollider").GetComponent<Collider2D>().enabled);
		// Two more full boosts use the remaining two icons.
		Game.Do("swipe");
		Game.Fly(7.1f);
		Game.Do("swipe");
		Game.Fly(7.1f);
		Assert.True(white().All(w => !w));
		// With no icon left a swipe starts no boost, and a meteor then ends the run.
		Game.Do("swipe");
		Assert.False(endless.boostGage.gameObject.activeSelf);
		hit(live());
		Assert.False(gameManager.gamePlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FireballsFromLevelTwoOnFirePatternsAndTheyKill(){
		Game.Launch();
		start("limitless");
		Game.Do("click boostGuideClose");
		// Stops at level 2 or at the first fire line; the next assertion requires that no fire
		// line appeared before level 2.
		Assert.True(fly(() => endless.currentLevel == 2 || endless.fireLine.gameObject.activeSelf, 40));
		Assert.False(endless.fireLine.gameObject.activeSelf);
		Assert.True(fly(() => endless.fireLine.gameObject.activeSelf, 10));
		Assert.Contains(endless.fireLine.localPosition.x, new float[]{ -20, 0, 20 });
		// The camera height is taken before the ball spawns: the ball appears within 1.1 s in the
		// fire line's lane, 116 to 120 above that height.
		float y = Camera.main.transform.position.y;
		Assert.True(fly(() => GameObject.Find("fireBall(Clone)") != null, 1.1f));
		Transform ball = GameObject.Find("fireBall(Clone)").transform;
		Assert.Equal(endless.fireLine.localPosition.x, ball.position.x);
		Assert.InRange(ball.position.y - y, 116, 120);
		hit(ball);
		Assert.False(gameManager.gamePlaying);
		// Two seconds after the hit the ball has been removed.
		Game.Do("wait 2");
		Assert.Null(GameObject.Find("fireBall(Clone)"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelSizeAndSpeedCaps(){
		Game.Launch();
		start("limitless");
		Game.Do("click boostGuideClose");
		// Each triple is level, meteor scale and speed; hitting the stars raises the level by one
		// first, so level 4 gives 50 + 1.5 × 5 = 57.5, level 12 gives 69.5, and level 20 is held
		// at 70 while the scale stays at 1.8.
		foreach(float[] c in new[]{ new float[]{ 4, 1.75f, 57.5f }, new float[]{ 12, 1.8f, 69.5f }, new float[]{ 20, 1.8f, 70 } }){
			endless.currentLevel = (int)c[0];
			hit(endless.stars);
			Assert.Equal(c[1], endless.patterns[0].meteos[0].localScale.x, 4);
			Assert.Equal(c[2], Game.rocket.moveSpeed);
		}
		Game.Launch();
		start("timing");
		Assert.True(Game.Until(() => timing.timingCircle.gameObject.activeSelf, 3));
		// Calls circleSet directly 199 times: speed is 46.8 before the tenth call and 70 from the
		// 140th, and circle scale is 1.9 before the eleventh call and 0.6 before the 141st.
		for(int n = 1; n < 200; n++){
			if(n == 10 || n == 140 || n == 199)	Assert.Equal(n == 10 ? 46.8f : 70, Game.rocket.moveSpeed, 3);
			if(n == 11 || n == 141)	Assert.Equal(n == 11 ? 1.9f : 0.6f, timing.timingCircle.transform.localScale.x, 4);
			timing.circleSet();
		}
		Assert.Equal(20, timing.currentLevel);
		// After these calls the level is 20 and the circle sits 50 above the rocket.
		Assert.Equal(50, timing.timingCircle.transform.position.y - at.y, 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TimingJudgesTapsMissesAndEndsOnEmptyGauge(){
		Game.Launch();
		start("timing");
		Transform c = timing.timingCircle.transform;
		Assert.True(Game.Until(() => c.gameObject.activeSelf, 3));
		// The first circle appears 44 to 45 above the rocket.
		Assert.InRange(c.position.y - at.y, 44, 45);
		// A tap 2 below the circle centre scores 3, one star and +2 gauge, the same as the lowest
		// paying grade judged in the next test.
		Game.Place(c.position.x, c.position.y - 2);
		Game.Do("tap");
		Assert.Equal(new[]{ "3", "1", "+2" }, new[]{ Game.Text("currentScore"), Game.Text("timingStarValue"), Game.Text("gagePlusValue") });
		// Keeping clear of the circle counts as a miss: -6 gauge and no score.
		Assert.True(dodge(() => Game.Text("gagePlusValue") == "-6", 5));
		Assert.Equal("3", Game.Text("currentScore"));
		// Repeated misses drain the gauge to 0, which ends the run.
		Assert.True(dodge(() => !gameManager.gamePlaying, 30));
		Assert.Equal("0", Game.Text("gageValue"));
		Assert.True(toMenu());
		// The score is saved under bestScore2 and the one collected star is banked.
		Assert.Equal("3", EncryptedPlayerPrefs.GetString("bestScore2"));
		Assert.Equal("1", Game.Text("starValue"));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Takes the score and star totals before judging, so calls can be chained and each one checks
	/// only its own change and gauge text.
	/// </summary>
	static void judge(float value, int score, int stars, string gauge){
		long s = gameManager.normalScore_T;
		int st = gameManager.collectStarValue;
		timing.judgeControl(value);
		Assert.Equal(s + score, gameManager.normalScore_T);
		Assert.Equal(st + stars, gameManager.collectStarValue);
		Assert.Equal(gauge, Game.Text("gagePlusValue"));
	}

	[Fact]
	public void JudgingWindowsShiftUntilLevelTenThenStay(){
		Game.Launch();
		start("timing");
		Assert.True(Game.Until(() => timing.timingCircle.gameObject.activeSelf, 3));
		// At the starting level -0.1 misses, -0.05 and 0.08 get the top grade, 0.09 the middle
		// grade and 0.17 the low grade.
		judge(-0.1f, 0, 0, "-6");
		judge(-0.05f, 10, 3, "+6");
		judge(0.08f, 10, 3, "+6");
		judge(0.09f, 6, 2, "+4");
		judge(0.17f, 3, 1, "+2");
		// At level 20 the top grade still covers 0, but 0.04 already falls to the middle grade and
		// 0.12 to the low grade.
		timing.currentLevel = 20;
		judge(0, 10, 3, "+6");
		judge(0.04f, 6, 2, "+4");
		judge(0.12f, 3, 1, "+2");
		Assert.Equal("" + gameManager.normalScore_T, Game.Text("currentScore"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ColourJoinsJudgeColliderLoopsTilesAndEndsOnWall(){
		Game.Launch();
		start("color");
		Transform judge = GameObject.Find("judgeCollider").transform;
		colorGameController color = colorGameController.instance;
		// Within 3 s the judge collider becomes a child of the rocket and sits at its position.
		Assert.True(fly(() => judge.parent == Game.rocket.transform, 3));
		Assert.Equal(at, judge.position);
		// Once the loop collider passes 600, the three tiles sit 175 apart from 350 and the
		// collider rests at 612.5.
		Assert.True(fly(() => color.loopCollider.position.y > 600, 30));
		Assert.Equal(new float[]{ 350, 525, 700 }, color.loopTileMap.Select(t => t.position.y));
		Assert.Equal(612.5f, color.loopCollider.position.y);
		// The rocket is then 433 to 438 high, and the run ends without input.
		Assert.InRange(at.y, 433, 438);
		Assert.True(toMenu());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RepeatPausesCountsDownMovesCourseUpAndSpeedsUp(){
		Game.Launch();
		start("repeat");
		UILabel count = repeatGameController.instance.pauseCount;
		// At the first pause the count reads 5, two stars are held and the score is climbed
		// distance in fives from 22.3.
		Assert.True(fly(() => count.gameObject.activeSelf, 10));
		float y = at.y;
		Assert.Equal(new[]{ "5", "2", "" + (int)((y - 22.3f) / 5) }, new[]{ count.text, Game.Text("repeatStarValue"), Game.Text("currentScore") });
		Assert.Equal(50, Game.rocket.moveSpeed);
		// The course is moved to 5 above the held rocket.
		Assert.Equal(y + 5, GameObject.Find("repeatCourse").transform.position.y);
		// The count drops by one each second while the rocket stays at the same height.
		foreach(string n in new[]{ "4", "3", "2", "1" }){
			Game.Do("wait 1");
			Assert.Equal(n, count.text);
		}
		Assert.Equal(y, at.y);
		// 1.1 s after showing 1 the count hides and the rocket climbs again.
		Game.Fly(1.1f);
		Assert.False(count.gameObject.activeSelf);
		Assert.True(at.y > y);
		Assert.True(fly(() => count.gameObject.activeSelf, 10));
		// By the next pause speed has risen by 5 to 55.
		Assert.Equal(55, Game.rocket.moveSpeed);
		Assert.True(Game.Until(() => !gameManager.gamePlaying, 10));
		// The run ends holding 4 stars, which the menu banks, and its score becomes the shown
		// best.
		string score = Game.Text("currentScore"), stars = Game.Text("repeatStarValue");
		Assert.Equal("4", stars);
		Assert.True(toMenu());
		Assert.Equal(stars, Game.Text("starValue"));
		Game.Do("click repeatButton");
		Assert.Equal(score, Game.Text("repeatBest"));
		Assert.Empty(Host.exceptions);
	}

	static string toy(string name){
		// Reads the sprite name that a window shows for a rocket.
		return Game.Find<tk2dSprite>(name).spriteName;
	}

	[Fact]
	public void ModeWindowsAndShareCardShowSelectedRocketAndBoostIcons(){
		Game.Launch();
		// Character 3 is selected, so every window shows rocket_3; with two portals unlocked the
		// endless window lists three boost icons.
		gameManager.selectCharacterID = 3;
		portalManager.portalLockState[1] = portalManager.portalLockState[4] = true;
		Game.Do("click limitlessButton");
		Assert.Equal("rocket_3", toy("limitlessToy"));
		Assert.Equal(3, Enumerable.Range(0, 6).Count(i => GameObject.Find("limitlessBoostIcon_" + i) != null));
		Game.Do("click limitlessClose", "click repeatButton");
		Assert.Equal("rocket_3", toy("repeatToy"));
		Game.Do("click repeatClose", "click shareButton");
		Assert.Equal("rocket_3", toy("shareRocket"));
		Assert.Empty(Host.exceptions);
	}
}
