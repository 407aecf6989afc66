// Main menu, saving, Google Play, ads, evaluation prompt, options.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using G = gameManager;

public class MenuTests {
	// A run that hits the wall and comes back to the menu.
	static void run(){
		Game.Do("click playButton", "wait 4");
	}

	/// <summary>
	/// Loads the cloud save by the name the game saves under and returns its text; the callback
	/// must arrive within one frame, or the result stays null. The handler is removed so later
	/// loads don't write into this call's variable.
	/// </summary>
	static string cloud(){
		string data = null;
		System.Action<GP_SpanshotLoadResult> got = r => data = r.Snapshot.stringData;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += got;
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName("StarSpace_SaveData");
		Host.Step();
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= got;
		return data;
	}

	/// <summary>
	/// Joins every saved value into one string, so a single Equal compares them all before and
	/// after a restart or a cloud load.
	/// </summary>
	static string values(){
		Color c = G.saveEffectColor[3];
		return string.Join(" ", G.starValue, G.collectedStarValue, G.selectCharacterID, G.characterOwn[2], G.characterNewValue[2],
			G.selectEffectID, G.effectOwn[3], G.effectNewValue[3], c.r, c.g, c.b, c.a, G.selectEffectSize, G.selectEffectDistance,
			G.playGameCount, G.unLockCount, UIManager.evaluationCount, ADManager.rewardAdCount, evaluationController.evaluationChecker, portalManager.portalLockState[1],
			portalManager.portalScore[1], G.bestScore, G.infiniteBestScore, G.timingBestScore, G.colorBestScore, G.repeatBestScore);
	}

	/// <summary>
	/// The effect image that the menu rocket's trail material should carry while that effect is
	/// shown.
	/// </summary>
	static Object texture(int id){
		return Resources.Load("effectImage/effect_" + id, typeof(Texture));
	}

	[Fact]
	public void MenuShowsSavedLabelsOwnedRocketShootingStarAndGuides(){
		Game.Launch();
		// Prefs written here are read only at the next launch, hence Launch(false), which keeps
		// the prefs file.
		EncryptedPlayerPrefs.SetInt("starValue", 777);
		EncryptedPlayerPrefs.SetString("bestScore0", "150");
		EncryptedPlayerPrefs.SetInt("characterOwn5", 1);
		EncryptedPlayerPrefs.SetInt("effectOwn3", 1);
		EncryptedPlayerPrefs.SetInt("portalExcalGuide", 1);
		Game.Launch(false);
		Assert.Equal("777", Game.Text("starValue"));
		Assert.Equal("150", Game.Text("bestScore"));
		Assert.NotNull(GameObject.Find("portalExcal"));
		mainMenuRocket rocket = Game.Find<mainMenuRocket>("mainMenuRocket");
		GameObject star = Game.Find<shootingStarControl>("shootingStarRoot").shootingStar;
		HashSet<string> skins = new HashSet<string>();
		HashSet<Object> effects = new HashSet<Object>();
		int starChanges = 0;
		bool shown = star.activeSelf;
		// Forty seconds of frames; a skin is recorded only while the rocket climbs, and every
		// change between shown and hidden of the shooting star is counted.
		for(int i = 0; i < 40 * 60; i++){
			float y = rocket.transform.localPosition.y;
			Host.Step();
			if(rocket.transform.localPosition.y > y)	skins.Add(rocket.body.spriteName);
			effects.Add(rocket.moveMaterial.mainTexture);
			if(star.activeSelf != shown)	starChanges ++;
			shown = star.activeSelf;
		}
		// Only owned rockets (0 and the saved 5) and owned effects (0 and the saved 3) appear.
		Assert.True(skins.SetEquals(new[]{ "rocket_0", "rocket_5" }));
		Assert.True(effects.SetEquals(new[]{ texture(0), texture(3) }));
		// At least six changes, so the star appeared and vanished at least three times.
		Assert.True(starChanges >= 6);
		// A Korean launch shows the Korean guide and leaves out the English one.
		Game.Launch(language: "Korean");
		Assert.Equal("플레이를 눌러 시작", Game.Text("startGuide_ko"));
		Assert.Null(GameObject.Find("startGuide_en"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SavedValuesSurviveRestartAndCloudSaveGoesOutAndIn(){
		Game.Launch();
		Game.Launch(false);
		G.starValue = 1234;
		G.collectedStarValue = 56;
		G.selectCharacterID = 2;
		G.selectEffectID = 3;
		G.characterOwn[2] = G.effectOwn[3] = portalManager.portalLockState[1] = true;
		G.characterNewValue[2] = G.effectNewValue[3] = evaluationController.evaluationChecker = 1;
		G.saveEffectColor[3] = new Color(0.1f, 0.2f, 0.3f, 0.9f);
		G.selectEffectSize = 0.7f;
		G.selectEffectDistance = 0.2f;
		G.playGameCount = 7;
		G.unLockCount = 8;
		UIManager.evaluationCount = 3;
		ADManager.rewardAdCount = 4;
		portalManager.portalScore[1] = 90;
		G.bestScore = 150;
		G.infiniteBestScore = 11;
		G.timingBestScore = 12;
		G.colorBestScore = 13;
		G.repeatBestScore = 14;
		string set = values();
		// Uploads to the cloud, reads the snapshot back and applies it, so the values pass through
		// the save data both ways.
		saveLoadManager.instance.googleGameSave(false);
		string saved = cloud();
		saveLoadManager.jsonDataLoad(saved);
		// A relaunch on the same prefs must restore every value and leave the cloud copy
		// unchanged.
		Game.Launch(false);
		Assert.Equal(set, values());
		Assert.Equal(saved, cloud());
		// A fresh save with the account kept is a new phone: prefs are empty, so the 1234 label
		// and the values can come only from the cloud, and loading them writes prefs such as
		// portalScore1.
		Game.Launch(keepAccount: true);
		Assert.Equal("1234", Game.Text("starValue"));
		Assert.Equal(set, values());
		Assert.Equal(90, EncryptedPlayerPrefs.GetInt("portalScore1"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GooglePlayScreensWhenSignedInConnectGuideWhenNot(){
		Game.Launch();
		Game.Do("click leaderboardButton", "click achievementButton");
		// Signed in, each button opens its own screen, leaderboards before achievements.
		Assert.Matches("leaderboards(.|\n)*achievements", Game.Printed());
		// With the network off, a Google Play button opens the connect guide instead, and
		// connecting fails.
		Game.Launch(network: "off");
		Game.Do("click achievementButton");
		Assert.Contains("GPSConnectGuide", Game.Shown());
		Game.Do("click connectButton", "wait 0.1");
		Assert.Contains("[message] Fail", Game.Printed());
		// Once the network is reachable, the same connect signs in, closes the guide and stores
		// connectedChecker as 1.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Game.Do("click leaderboardButton", "click connectButton", "wait 0.1");
		Assert.Contains("[google play] signed in", Game.Printed());
		Assert.DoesNotContain("GPSConnectGuide", Game.Shown());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("connectedChecker"));
		Game.Do("click leaderboardButton", "wait 0.1");
		Assert.Contains("[leaderboards]", Game.Printed());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AchievementsUnlockAtThresholdsOnlyWhenSignedIn(){
		Game.Launch();
		// Nine earlier games plus this run make ten, which unlocks achievement 5 but not 6.
		G.playGameCount = 9;
		run();
		Assert.Contains("[event] YOUR_EVENT_ID_0 +1", Game.Printed());
		Game.Do("click leaderboardButton");
		Assert.Contains("YOUR_LEADERBOARD_ID_1:", Game.Printed());
		googlePlayManager g = googlePlayManager.instance;
		achivementManager a = achivementManager.instance;
		Assert.True(g.achievementStateGet(5));
		Assert.False(g.achievementStateGet(6));
		// Score 300 unlocks achievements 0 and 1; 20 unlocks give 10 and 11 but not 12.
		a.highScore(300);
		Assert.True(g.achievementStateGet(0) && g.achievementStateGet(1));
		a.unLock(20);
		Assert.True(g.achievementStateGet(10) && g.achievementStateGet(11));
		Assert.False(g.achievementStateGet(12));
		// Effects 1 to 4 join effect 0, owned at launch, which reaches achievement 15 but not 16.
		for(int i = 1; i < 5; i++)	G.effectOwn[i] = true;
		a.effectCollect();
		Assert.True(g.achievementStateGet(15));
		Assert.False(g.achievementStateGet(16));
		// While disconnected nothing unlocks, even for 500 games.
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		a.playGame(500);
		Assert.False(g.achievementStateGet(9));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AdsBannerInterstitialAfterRunAndRewardedStars(){
		Game.Launch();
		// The banner is created and shown at launch.
		Assert.Contains("[ad] banner created\n[ad] banner shown", Game.Printed());
		Assert.Contains("starButton: button_star_up", Game.Shown());
		// A rewarded ad gives 50 stars, shows +50 and stores the ad count.
		Game.Do("click starButton");
		Assert.Equal("50", Game.Text("starValue"));
		Assert.Equal("+50", Game.Text("starGuide"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("rewardAdCount"));
		Game.Do("click playButton");
		Assert.Contains("[ad] banner hidden", Game.Printed());
		Game.Do("wait 4");
		string printed = Game.Printed();
		// After the run the interstitial comes first, and the banner is shown again after it.
		Assert.True(printed.IndexOf("[ad] interstitial shown") >= 0 && printed.IndexOf("[ad] banner shown") > printed.IndexOf("interstitial"));
		// Offline, the star button is locked and takes no click.
		Game.Launch(network: "off");
		Assert.Contains("starButton: button_star_lock", Game.Shown());
		Game.Do("click starButton");
		Assert.Contains("nothing to click", Game.Printed());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EvaluationPromptAtFiveRunsRateOnceCancelRestarts(){
		Game.Launch();
		// From 3, the first run reaches 4 with no prompt and the second reaches 5 and opens it.
		UIManager.evaluationCount = 3;
		run();
		Assert.DoesNotContain("evaluationWindow", Game.Shown());
		run();
		Assert.Contains("evaluationWindow", Game.Shown());
		// Cancel closes the prompt and stores the count as 0.
		Game.Do("click cancelButton");
		Assert.DoesNotContain("evaluationWindow", Game.Shown());
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("evaluationCount"));
		// At 4, a single run brings the prompt back.
		UIManager.evaluationCount = 4;
		run();
		int stars = G.starValue;
		// Rating opens the store page; the 3000-star reward arrives only a second later.
		Game.Do("click rateButton");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.Tallavik.Space", Game.Printed());
		Assert.Equal(stars, G.starValue);
		Game.Do("wait 1");
		Assert.Equal(stars + 3000, G.starValue);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("evaluationChecker"));
		// After rating, the count is -1 and the prompt no longer appears.
		run();
		Assert.Equal(-1, UIManager.evaluationCount);
		Assert.DoesNotContain("evaluationWindow", Game.Shown());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OptionTogglesChangeSoundAndVibrationAndComeBack(){
		Game.Launch();
		Game.Do("click optionButton");
		// The option screen plays its own music, which stops when it closes.
		Assert.True(soundManager.optionBgmSound.isPlaying);
		// All three toggles off: music volume 0, effects volume 0, vibration off.
		Game.Do("click bgmButton", "click sfxButton", "click vibrateButton");
		Assert.Equal(0, soundManager.bgmSound.volume);
		Assert.Equal(0, soundManager.sfxVolumeOption);
		Assert.False(optionController.vibrateState);
		Assert.Equal("option_off", Game.Find<UISprite>("bgmButton").spriteName);
		Game.Do("click optionClose");
		Assert.False(soundManager.optionBgmSound.isPlaying);
		// The off states are saved and come back at the next launch.
		Game.Launch(false);
		Assert.False(soundManager.bgmOptionState || soundManager.sfxOptionState || optionController.vibrateState);
		Assert.Equal(0, soundManager.bgmSound.volume);
		// Turning vibration back on vibrates once, which is printed.
		Game.Do("click optionButton", "click vibrateButton");
		Assert.Contains("[vibrate]", Game.Printed());
		Assert.Equal("option_on", Game.Find<UISprite>("vibrateButton").spriteName);
		Assert.Empty(Host.exceptions);
	}
}
