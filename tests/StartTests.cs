// Start-up, company start, update prompt.
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the start-up paths: the company screen and loading guide, first-launch registration and
/// saved state, sign-in online, offline and opted out, the fallback when sign-in hangs, the start
/// outside Android, and the update prompt driven by server rows. Most tests launch without going to
/// the menu and wait for scene 1 to load.
/// </summary>
public class StartTests {
	// versionLoad's fetch ends on another thread; in Unity the 3 s of loading leave it time.
	static void launchWithRows(string rows){
		Game.Launch(rows: rows, toMenu: false);
		Host.Step();
		// Waits up to 2 s for a server version, then up to 5 s for the scene, and runs 0.1 s more
		// before the caller reads output.
		SpinWait.SpinUntil(() => versionLoad.app_version > 0, 2000);
		Assert.True(Game.Until(() => Host.loadedScene == 1, 5));
		Host.Run(0.1f);
	}

	[Fact]
	public void FirstOnlineLaunchRegistersPlayerLoadsAndOpensMenu(){
		Game.Launch(toMenu: false);
		Game.Do("wait 1");
		// The company window shows after 1 s, and the loading guide 1.2 s later.
		Assert.Contains("windows: company", Game.Shown());
		Game.Do("wait 1.2");
		Assert.Contains("loadingGuide", Game.Shown());
		Assert.True(Game.Until(() => Host.loadedScene == 1, 5));
		// A first online launch writes a player row and sets googleSaveLoad.
		Assert.Contains("UserConnection", File.ReadAllText(Game.rowsFile));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("googleSaveLoad"));
		Assert.Equal(1, gameManager.startGameTimes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SecondLaunchReadsWhatTheFirstSaved(){
		Game.Launch();
		// Clicking the star button on the first launch leaves 50 stars, which the second launch
		// reads back along with the count and colour; no new player row is written.
		Game.Do("click starButton");
		Game.Launch(freshSave: false);
		Assert.Equal("50", Game.Text("starValue"));
		Assert.Equal(2, gameManager.startGameTimes);
		Assert.Equal(0.835f, gameManager.saveEffectColor[0].r);
		Assert.DoesNotContain("UserConnection", File.ReadAllText(Game.rowsFile));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LocalOnlyWhenOfflineNeverConnectedOrOptedOut(){
		// Offline with no earlier connection, the scene loads without any sign-in output.
		Game.Launch(network: "off", toMenu: false);
		Assert.True(Game.Until(() => Host.loadedScene == 1, 3.2f));
		Assert.DoesNotContain("[google play]", Game.Printed());
		Assert.Equal(1, gameManager.startGameTimes);
		Game.Launch();
		// After an online launch, an offline launch reports a failed sign-in.
		Game.Launch(false, "off");
		Assert.Contains("[google play] sign-in failed", Game.Printed());
		// The opt-out flag suppresses sign-in even when online.
		EncryptedPlayerPrefs.SetInt("noLoginChecker", 1);
		Game.Launch(false);
		Assert.DoesNotContain("[google play]", Game.Printed());
		Assert.Equal(3, gameManager.startGameTimes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HangingSignInOpensMenuAfterEightSeconds(){
		Game.Launch(toMenu: false);
		SA_Singleton<GooglePlayConnection>.Instance.gameObject.SetActive(false);
		// With the connection object inactive, the scene must not load within 10.9 s and must load
		// in the next 0.2 s.
		Assert.False(Game.Until(() => Host.loadedScene == 1, 10.9f));
		Assert.True(Game.Until(() => Host.loadedScene == 1, 0.2f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CompanyStartConnectsOnAndroidElseOpensMainAtOnce(){
		Game.Launch(company: true);
		Assert.Contains("[google play] signed in", Game.Printed());
		Game.Launch(company: true, toMenu: false);
		// On a non-Android platform the company start loads the scene within 0.6 s without
		// sign-in.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.True(Game.Until(() => Host.loadedScene == 1, 0.6f));
		Assert.DoesNotContain("[google play]", Game.Printed());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void NewerServerVersionOpensUpdateDialog(){
		string row = "{\"updateGuide\":{\"VhwlxXGYNu\":{\"version\":38}}}";
		// A server version of 38 opens the update dialog; yes opens a store link, no closes it
		// without one, and 37 opens no dialog.
		launchWithRows(row);
		Assert.Contains("[dialog] Update Notification", Game.Printed());
		Game.Do("answer yes");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.Tallavik.Space", Game.Printed());
		launchWithRows(row);
		Game.Do("answer no");
		Assert.Null(AndroidDialog.current);
		Assert.DoesNotContain("[url]", Game.Printed());
		launchWithRows(row.Replace("38", "37"));
		Assert.DoesNotContain("[dialog]", Game.Printed());
		Assert.Empty(Host.exceptions);
	}
}
