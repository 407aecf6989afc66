// Normal mode, the portal shop, pause; the lock, portal record and speed rules.
using UnityEngine;
using Xunit;

/// <summary>
/// Plays normal mode through the harness and checks turning, scoring, portal unlocks and records,
/// star rewards, speed rises, the portal shop, pause and locks. Runs are moved either by flying,
/// through FlyWhile and FlyTo, or by placing, through Pass, which puts the rocket just under a
/// marker; Loop uses Pass to cross every marker from a chosen stage to the end point. Play seeds
/// Random after clicking play, so a given seed repeats the course. FirstRun leaves a save in which
/// portal 0 is unlocked with a record of 3.
/// </summary>
public class NormalTests {
	static float y { get { return gameManager.currentCharacter.transform.position.y; } }

	static void FlyWhile(System.Func<bool> going){
		// At most 600 steps of 0.1 s (60 s); stops early once the character is gone.
		for(int i = 0; i < 600 && gameManager.currentCharacter != null && going(); i++)	Game.Fly(0.1f);
	}

	static void FlyTo(float top){
		FlyWhile(() => y < top);
	}

	// Puts the rocket just below a marker and lets it run into it.
	static void Pass(float marker){
		// x 0 and 3 below the marker; the 0.2 s wait carries the rocket across it.
		Game.Place(0, marker - 3);
		Game.Do("wait 0.2");
	}

	// Every stage door and portal line, the end point switch and the end point, by placing.
	static void Loop(int from = 0){
		// Markers sit 200 apart from 212.3 up to 1012.3, then come 1122.3 and 1212.3; the 1.1 s
		// wait lets the end point be handled.
		for(int i = from; i < 5; i++)	Pass(212.3f + 200 * i);
		Pass(1122.3f);
		Pass(1212.3f);
		Game.Do("wait 1.1");
	}

	static bool Menu(){
		return Game.Until(() => GameObject.Find("mainMenu") != null, 4);
	}

	static void Play(int seed = 7){
		Game.Do("click playButton");
		// Seeding after the click fixes what the new run draws at random.
		Random.InitState(seed);
	}

	// A first run that passes portal 0 with 3 stars, then dies on a wall.
	static void FirstRun(){
		Game.Launch();
		Play();
		FlyTo(220);
		Assert.True(Menu());
	}

	[Fact]
	public void NormalRunTurnsScoresUnlocksPortalAndDeathBanksStars(){
		Game.Launch();
		Play();
		Game.Do("wait 0.5");
		// A tap flips the heading.
		bool right = Game.headingRight;
		int distance = int.Parse(Game.Text("remainDistance"));
		Game.Do("tap");
		Assert.NotEqual(right, Game.headingRight);
		// By height 160 the score is 2 and lock 0 has been opened.
		FlyTo(160);
		Assert.Equal("2", Game.Text("currentScore"));
		Assert.True(int.Parse(Game.Text("remainDistance")) < distance);
		Assert.False(Game.Find<Transform>("stage_0").Find("lock_0").gameObject.activeSelf);
		FlyTo(220);
		// At portal 0 the unlock guide shows the record 3, 10 stars are added and speed becomes
		// 37.
		Assert.Contains("label portalUnlockGuide: PORTAL 1 UNLOCKED 3", Game.Shown());
		Assert.True(portalManager.portalLockState[0]);
		Assert.Equal(3, portalManager.portalScore[0]);
		Assert.Equal(10, gameManager.starValue);
		Assert.Equal(37, Game.rocket.moveSpeed);
		Assert.True(stageManager.instance.stage[1].activeSelf);
		Assert.True(Game.Until(() => !gameManager.gamePlaying, 3));
		string score = Game.Text("currentScore");
		// Clears the printed lines, so the next read holds only what the end of the run printed.
		Game.Printed();
		Assert.True(Menu());
		string shown = Game.Printed() + Game.Shown();
		Assert.Contains("[ad] interstitial shown", shown);
		// The menu banks the 10 portal stars plus one star per score point.
		Assert.Contains("label starValue: " + (10 + int.Parse(score)), shown);
		Assert.Contains("label bestScore: " + score, shown);
		Assert.Equal(score, EncryptedPlayerPrefs.GetString("bestScore0"));
		Assert.Equal(long.Parse(score), googlePlayManager.instance.leaderboardScoreGet(0));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FullCourseEndPointGives400AndRestartsFaster(){
		Game.Launch();
		Play(3);
		// With seed 3 the rocket flies the whole course; near 1050 stage 5 is active and stage 3
		// is not.
		FlyTo(1050);
		Assert.True(stageManager.instance.stage[5].activeSelf);
		Assert.False(stageManager.instance.stage[3].activeSelf);
		int stars = gameManager.starValue;
		FlyWhile(() => gameManager.instance.endPointReachNum == 0);
		Game.Fly(0.8f);
		// The end point pays 400 stars, raises speed to 46 and restarts the rocket near the start
		// with the stages and locks reset.
		Assert.Equal(stars + 400, gameManager.starValue);
		Assert.Equal(46, Game.rocket.moveSpeed);
		Assert.InRange(y, 22.3f, 30);
		Assert.False(stageManager.instance.stage[5].activeSelf);
		Assert.NotNull(GameObject.Find("lock_0"));
		Assert.InRange(int.Parse(Game.Text("remainDistance")), 17, 19);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PortalShopShowsLockersAndEntersAtPortalFor250Stars(){
		FirstRun();
		Game.Do("click portalShopButton");
		// The locker animation plays on the first shop visit only; on the second, locker_0 is
		// gone.
		Assert.True(Game.Find<Animation>("locker_0").isPlaying);
		Assert.Equal("3", Game.Text("portalScore_0"));
		Game.Do("click portalShopBack", "click portalShopButton");
		Assert.Null(GameObject.Find("locker_0"));
		Assert.NotNull(GameObject.Find("locker_1"));
		Game.Printed();
		Game.Do("click portalIcon_1");
		// A locked portal's icon cannot be clicked.
		Assert.Contains("nothing to click: portalIcon_1", Game.Printed());
		int stars = gameManager.starValue;
		// With too few stars the enter button takes none, and no run starts.
		Game.Do("click portalIcon_0", "click portalEnterButton", "wait 1");
		Assert.Equal(stars, gameManager.starValue);
		Assert.Null(gameManager.currentCharacter);
		// 300 - 250 = 50, so entering costs 250 stars.
		gameManager.starValue = 300;
		Game.Do("click portalEnterButton", "wait 0.6");
		Assert.Equal(50, gameManager.starValue);
		Assert.Null(GameObject.Find("portalShop"));
		// The run starts at portal 0's exit with its record 3 as score, level 1 and speed 43.
		Assert.Contains("rocket x -3.0 y 232.3", Game.Shown());
		Assert.Equal("3", Game.Text("currentScore"));
		Assert.Equal(1, Game.rocket.currentLevel);
		Assert.Equal(43, Game.rocket.moveSpeed);
		Assert.True(stageManager.instance.stage[1].activeSelf);
		Game.Fly(3, -3);
		Assert.True(y > 250);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PauseStopsRocketAndMusicResumeContinuesExitReturnsToMenu(){
		Game.Launch();
		Play();
		Game.Do("wait 0.5", "click pauseButton");
		float at = y;
		// A tap during pause does not move the rocket.
		Game.Do("wait 1", "tap");
		Assert.Equal(at, y);
		Assert.False(soundManager.bgmSound.isPlaying);
		Assert.Contains("pauseWindow", Game.Shown());
		Game.Do("click resumeButton", "wait 0.3");
		Assert.True(y > at);
		Assert.True(soundManager.bgmSound.isPlaying);
		Game.Do("click pauseButton", "click exitButton");
		Assert.True(Menu());
		// Leaving through the exit button still counts as one game played.
		Assert.Equal(1, gameManager.playGameCount);
		Game.Do("click limitlessButton", "click limitlessPlay", "wait 0.5", "click pauseButton");
		// In endless mode pause is locked while the boost guide is open and works once it is
		// closed.
		Assert.True(UIManager.pauseLock);
		Assert.DoesNotContain("pauseWindow", Game.Shown());
		Game.Do("click boostGuideClose", "click pauseButton");
		Assert.Contains("pauseWindow", Game.Shown());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LockKillsWithoutKeyAndWithWrongKey(){
		Game.Launch();
		Play();
		// Reaching the lock at 152.3 without its key ends the run.
		Pass(152.3f);
		Assert.False(gameManager.gamePlaying);
		Assert.True(Menu());
		Play(0);
		FlyTo(400);
		// With seed 0 the stage 1 key does not fit lock 1, so the rocket dies there after one
		// unlock with score 5.
		Assert.NotEqual(1, stageManager.instance.stage[1].transform.Find("key_1").GetComponent<keyObject>().keyID);
		Assert.True(Menu());
		Assert.Equal(1, gameManager.unLockCount);
		Assert.Equal(5, gameManager.bestScore);
		Assert.Empty(Host.exceptions);
	}

	// Taps every 0.5 s meet lock 0 again while it shrinks; the held key still lets the rocket through.
	[Fact]
	public void KeyHolderPassesLockMetAgainWhileItShrinks(){
		Game.Launch();
		Game.Do("click playButton");
		// Fourteen taps 0.467 s apart keep the rocket alive past lock 0.
		for(int i = 0; i < 14; i++)	Game.Do("tap", "wait 0.467");
		Assert.True(gameManager.gamePlaying);
		Assert.True(y > 152.8f);
		Assert.False(Game.Find<Transform>("stage_0").Find("lock_0").gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PortalRecordsOnlyHigherScoresNoneAfterEndPointAndRewardScales(){
		FirstRun();
		int stars = gameManager.starValue;
		Play();
		// A score of 3 at portal 0 does not beat the stored 3, so no guide shows, but the 10 stars
		// are still paid.
		FlyTo(215);
		Assert.Equal(3, gameManager.normalScore);
		Assert.Null(GameObject.Find("portalUnlockGuide"));
		Assert.Equal(stars + 10, gameManager.starValue);
		// Portals 1 to 4 and the end point add 140 and 400 stars, and portal 4 is unlocked with a
		// record of 3.
		Loop(1);
		Assert.True(portalManager.portalLockState[4]);
		Assert.Equal(3, portalManager.portalScore[4]);
		Assert.Equal(stars + 10 + 140 + 400, gameManager.starValue);
		// After the end point portal 0 pays 20 stars, 550 + 20 = 570, and its record stays 3 even
		// at score 6.
		FlyTo(215);
		Assert.Equal(6, gameManager.normalScore);
		Assert.Equal(3, portalManager.portalScore[0]);
		Assert.Equal(stars + 570, gameManager.starValue);
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("portalScore0"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpeedRisesByTwoPerPortalUnder43AndByThreePerEndPointUpTo55(){
		Game.Launch();
		Play();
		// Speed goes 37, 39, 41, 43, then stays at 43 for portal 4, so the end point brings it to
		// 46.
		Pass(212.3f);
		Assert.Equal(37, Game.rocket.moveSpeed);
		Loop(1);
		Assert.Equal(46, Game.rocket.moveSpeed);
		// Each further full course adds 3 until speed is held at 55.
		foreach(int speed in new int[]{ 49, 52, 55, 55 }){
			Loop();
			Assert.Equal(speed, Game.rocket.moveSpeed);
		}
		Assert.Equal(5, gameManager.instance.endPointReachNum);
		Assert.Empty(Host.exceptions);
	}
}
