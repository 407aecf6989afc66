// Jobs 1 to 3: start-up, company start, update prompt.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void FirstOnlineLaunchRegistersPlayerLoadsAndOpensMenu(){
		Game.Launch(toMenu: false);
		Game.Do("wait 1");
		Assert.Contains("windows: company", Game.Shown());
		Game.Do("wait 1.2");
		Assert.Contains("loadingGuide", Game.Shown());
		Assert.True(Game.Until(() => Host.loadedScene == 1, 5));
		Assert.Contains("UserConnection", File.ReadAllText(Game.rowsFile));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("googleSaveLoad"));
		Assert.Equal(1, gameManager.startGameTimes);
		Assert.Empty(Host.exceptions);
	}
}
