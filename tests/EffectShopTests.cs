// The effect shop (open, buy, select, colour, size and density options); HSB conversion and buy rules.
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectShopTests {
	/// <summary>
	/// Compares only r, g and b, with the three differences summed below 0.005, so alpha and
	/// rounding in the HSB conversion don't fail a test.
	/// </summary>
	static void near(Color want, Color got){
		Assert.True(Mathf.Abs(want.r - got.r) + Mathf.Abs(want.g - got.g) + Mathf.Abs(want.b - got.b) < 0.005f, want + " != " + got);
	}

	/// <summary>
	/// Child 0 of an effect button is its icon sprite and child 1 its new badge, as the tests below
	/// read them.
	/// </summary>
	static UISprite child(int id, int n){
		return Game.Find<effectShopController>("effectShop").effectButtons[id].transform.GetChild(n).GetComponent<UISprite>();
	}

	static float slider(string name){
		return Game.Find<UISlider>(name).value;
	}

	[Fact]
	public void OpeningShowsOwnedColouredLockedCountAndUsesBadge(){
		Game.Launch();
		gameManager.effectOwn[3] = true;
		gameManager.saveEffectColor[3] = Color.red;
		gameManager.effectNewValue[3] = 2;
		Game.Do("click effectShopButton");
		// An owned effect shows its own icon in its saved colour; an unowned one shows the lock
		// icon and takes no click.
		Assert.Equal("effect_3", child(3, 0).spriteName);
		near(Color.red, child(3, 0).color);
		Assert.Equal("icon_lockParticle", child(4, 0).spriteName);
		// Clears the output so the next read holds only the click's message.
		Game.Printed();
		Game.Do("click effect_4");
		Assert.Contains("nothing to click: effect_4", Game.Printed());
		// Effect 0 is owned on a fresh launch, so with effect 3 the count is 2 of the 45 effects
		// numbered 0 to 44.
		Assert.Equal("2 / 45", Game.Text("effectOwnCount"));
		Assert.True(child(3, 1).gameObject.activeSelf);
		// Opening the shop lowers the stored badge count from 2 to 1, and the badge is still shown
		// at 1; two more openings hide it.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("effectNew3"));
		Game.Do("click effectShopBack", "click effectShopButton", "click effectShopBack", "click effectShopButton");
		Assert.False(child(3, 1).gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BuyOwnsRandomEffectSpendsStarsAndExitWaitsForPack(){
		Game.Launch();
		// 1500 stars less the price leaves 500, so one buy costs 1000.
		gameManager.starPlus(1500);
		Game.Do("click effectShopButton", "click effectBuy");
		// Single throws unless exactly one of effects 1 to 44 became owned by the buy.
		int id = Enumerable.Range(1, 44).Single(i => gameManager.effectOwn[i]);
		Assert.Equal("500", Game.Text("starValue"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("effectOwn" + id));
		Assert.Equal("effect_" + id, child(id, 0).spriteName);
		Assert.Equal(4, gameManager.effectNewValue[id]);
		Assert.Equal("shopPackage_open", Game.Find<Animation>("effectPackOpen").clip);
		// The exit button does nothing 1.9 seconds into the pack animation and closes it by 2.2
		// seconds.
		Game.Do("wait 1.9", "click effectPackExit");
		Assert.Contains("effectPackOpen", Game.Shown());
		Game.Do("wait 0.3", "click effectPackExit");
		Assert.DoesNotContain("effectPackOpen", Game.Shown());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BuyNeedsStarsPicksOnlyUnownedAndSpendsNothingWhenAllOwned(){
		Game.Launch();
		// 999 is one star short of the 1000 price, so the buy changes neither stars nor owned
		// effects.
		gameManager.starPlus(999);
		Game.Do("click effectShopButton", "click effectBuy");
		Assert.Equal(999, gameManager.starValue);
		Assert.Equal(1, gameManager.effectOwnNum());
		// With effects 0 to 43 owned, 44 is the only one a buy can pick, and one more star makes
		// exactly 1000.
		for(int i = 0; i < 44; i++)	gameManager.effectOwn[i] = true;
		gameManager.starPlus(1);
		Game.Do("click effectBuy", "wait 2.2", "click effectPackExit");
		Assert.True(gameManager.effectOwn[44]);
		Assert.Equal(0, gameManager.starValue);
		// Once all 45 are owned, a buy spends nothing and shows no pack, even with stars to spare.
		gameManager.starPlus(5000);
		Game.Do("click effectBuy");
		Assert.Equal(5000, gameManager.starValue);
		Assert.DoesNotContain("effectPackOpen", Game.Shown());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SelectClearsBadgeAndOpensColourWithGoldForWhite(){
		Game.Launch();
		gameManager.effectOwn[5] = true;
		gameManager.effectNewValue[5] = 3;
		Game.Do("click effectShopButton", "click effect_5");
		Assert.Equal(5, gameManager.selectEffectID);
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("selectEffect"));
		// Selecting sets the stored badge count straight to 0, unlike opening, which lowers it by
		// one.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("effectNew5"));
		Assert.False(child(5, 1).gameObject.activeSelf);
		Assert.Contains("colorSelector", Game.Shown());
		// Worked check: for (0.933, 0.737, 0.219) brightness is the largest channel, 0.933;
		// saturation is (0.933 - 0.219) / 0.933 = 0.765; hue is (0.737 - 0.219) / 0.714 / 6 =
		// 0.121.
		near(new Color(0.933f, 0.737f, 0.219f), Game.Find<UISprite>("colorGuide").color);
		Assert.Equal(0.121f, slider("hueSlider"), 3);
		Assert.Equal(0.765f, slider("saturationSlider"), 3);
		Assert.Equal(0.933f, slider("brightnessSlider"), 3);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SlidersPreviewAndConfirmSavesForTrailAndRestart(){
		Game.Launch();
		Game.Do("click effectShopButton", "click effect_0", "slide hueSlider 0.5", "slide saturationSlider 1", "slide brightnessSlider 1", "slide sizeSlider 1", "slide densitySlider 1");
		ParticleSystem preview = Game.Find<ParticleSystem>("previewEffect");
		near(new Color(0, 1, 1), preview.startColor);
		Assert.Equal(0.156f, preview.startSize, 3);
		Assert.Equal(19.6f, preview.emissionRate, 3);
		Game.Do("click effectConfirm");
		near(new Color(0, 1, 1), child(0, 0).color);
		// Run 0 checks the rocket trail in the same launch, run 1 after a relaunch that keeps the
		// prefs, so the choice is both applied and saved.
		for(int run = 0; run < 2; run++){
			if(run == 1)	Game.Launch(freshSave: false);
			Game.Do("click effectShopBack", "click playButton", "wait 1");
			ParticleSystem trail = Game.rocket.moveEffect;
			near(new Color(0, 1, 1), trail.startColor);
			Assert.Equal(4.2f, trail.startSize, 3);
			Assert.Equal(0.72f, trail.emissionRate, 3);
		}
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HsbConvertsBothWaysInEverySector(){
		Game.Launch();
		Game.Do("click effectShopButton", "click effect_0", "slide saturationSlider 0.5", "slide brightnessSlider 0.8");
		// One hue per sixth of the wheel. At saturation 0.5 and brightness 0.8 the channels run
		// from 0.4 to 0.8; for hue 0.1, 0.1 * 6 = 0.6 gives green 0.4 + 0.4 * 0.6 = 0.64.
		float[] hue = { 0.1f, 0.25f, 0.4f, 0.6f, 0.75f, 0.9f };
		Color[] rgb = { new Color(.8f, .64f, .4f), new Color(.6f, .8f, .4f), new Color(.4f, .8f, .56f), new Color(.4f, .56f, .8f), new Color(.6f, .4f, .8f), new Color(.8f, .4f, .64f) };
		for(int i = 0; i < 6; i++){
			Game.Do("slide hueSlider " + hue[i]);
			near(rgb[i], Game.Find<UISprite>("colorGuide").color);
			// Confirming and reopening must turn the saved RGB back into the same three slider
			// values.
			Game.Do("click effectConfirm", "click effect_0");
			near(rgb[i], Game.Find<UISprite>("colorGuide").color);
			Assert.Equal(hue[i], slider("hueSlider"), 3);
			Assert.Equal(0.5f, slider("saturationSlider"), 3);
			Assert.Equal(0.8f, slider("brightnessSlider"), 3);
		}
		// The bar shows the last hue, 0.9, at full saturation: 0.9 * 6 = 5.4, blue 0.8 - 0.8 * 0.4
		// = 0.48; the back shows it at brightness 1, blue 1 - 0.5 * 0.4 = 0.8.
		near(new Color(.8f, 0, .48f), Game.Find<UISprite>("saturationBar").color);
		near(new Color(1, .5f, .8f), Game.Find<UISprite>("brightnessBack").color);
		Game.Do("slide saturationSlider 0");
		near(new Color(.8f, .8f, .8f), Game.Find<UISprite>("colorGuide").color);
		Assert.Empty(Host.exceptions);
	}
}
