// The start: does Unity's part. It registers the scenes, loads scene 0, runs the frames and takes typed
// commands on standard input (wait S, tap, swipe, click NAME, slide NAME V, answer yes|no, show).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
	static readonly string[] windows = { "company", "loadingGuide", "mainMenu", "portalShop", "effectShop", "colorSelector",
		"effectPackOpen", "limitlessWindow", "timingWindow", "colorWindow", "repeatWindow", "shareCard", "optionWindow",
		"GPSConnectGuide", "evaluationWindow", "mainGuide", "boostGuide", "scoreParent", "pauseWindow" };

	/// <summary>
	/// Setup has to run before LoadScene because it registers the scene builders. A "company"
	/// argument anywhere in the list selects the company branch of scene 0. The loop then feeds
	/// each typed line to Command and ends when standard input is closed.
	/// </summary>
	public static void Main(string[] args){
		Setup(Array.IndexOf(args, "company") >= 0);
		Host.LoadScene(0);
		string line;
		while((line = Console.ReadLine()) != null){
			Command(line);
		}
	}

	/// <summary>
	/// An empty variable is treated like an unset one, so both give the fallback.
	/// </summary>
	static string setting(string name, string fallback){
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	// Settings: GAME_PREFS, GAME_PARSE_ROWS and GAME_PLAY files, GAME_NETWORK on|off, GAME_LANGUAGE, GAME_PLATFORM.
	public static void Setup(bool company){
		// All three state files default to the system temp directory, so runs share saved state
		// unless the variables point elsewhere.
		string dir = Path.GetTempPath();
		PlayerPrefs.path = setting("GAME_PREFS", Path.Combine(dir, "game_prefs.json"));
		Parse.ParseClient.rowsFile = setting("GAME_PARSE_ROWS", Path.Combine(dir, "game_parse_rows.json"));
		GooglePlayAccount.file = setting("GAME_PLAY", Path.Combine(dir, "game_play.json"));
		// Any value other than exactly "off", including "OFF", leaves the network reachable.
		Application.internetReachability = setting("GAME_NETWORK", "on") == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		// Enum.Parse ignores case here, so "english" works too, but a name that is not in the enum
		// throws and stops start-up.
		Application.systemLanguage = Enum.Parse<SystemLanguage>(setting("GAME_LANGUAGE", "English"), true);
		Application.platform = Enum.Parse<RuntimePlatform>(setting("GAME_PLATFORM", "Android"), true);
		// The flag is only read when scene 0 is built, so it must be set before LoadScene.
		Scenes.company = company;
		Scenes.Register();
	}

	/// <summary>
	/// Both tap and swipe aim at this middle of the screen, where the camera's touch-panel collider
	/// sits.
	/// </summary>
	static Vector3 center { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); } }

	public static void Command(string line){
		// RemoveEmptyEntries lets repeated spaces pass, so "wait   2" still yields two words. A
		// blank line gives no words and is ignored.
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(word.Length == 0)	return;
		switch(word[0]){
		case "wait":
			// The invariant culture makes "0.5" parse the same in every locale. A missing or
			// unreadable number drops to the help text.
			if(word.Length < 2 || !float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))	goto default;
			Host.Run(seconds);
			break;
		case "tap":
			Input.QueuePress(center);
			Input.QueueRelease(center);
			// Running 2/60 of a second gives the queued press and release time to be handled
			// before the next command.
			Host.Run(2 / 60f);
			break;
		case "swipe":
			// The press starts 150 below the middle and the release ends 150 above it, an upward
			// drag of 300.
			Input.QueuePress(center - new Vector3(0, 150, 0));
			Input.QueueRelease(center + new Vector3(0, 150, 0));
			Host.Run(2 / 60f);
			break;
		case "click":
			GameObject target = GameObject.Find(word[1]);
			Collider2D collider = target == null ? null : target.GetComponent<Collider2D>();
			// A target with a disabled collider is refused, but a target with no collider at all
			// is still clicked.
			if(target == null || (collider != null && !collider.enabled)){
				Console.WriteLine("nothing to click: " + word[1]);
				break;
			}
			// DontRequireReceiver means an object without an OnClick handler is passed over
			// without an error. One Step then lets the effects of the click run.
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Host.Step();
			break;
		case "slide":
			if(word.Length < 3 || !float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))	goto default;
			GameObject slider = GameObject.Find(word[1]);
			if(slider == null || slider.GetComponent<UISlider>() == null){
				Console.WriteLine("no slider: " + word[1]);
				break;
			}
			// The value is written straight to the slider. The following Step lets its event
			// receiver react.
			slider.GetComponent<UISlider>().value = value;
			Host.Step();
			break;
		case "answer":
			if(word.Length < 2 || (word[1] != "yes" && word[1] != "no"))	goto default;
			if(AndroidDialog.current == null){
				Console.WriteLine("no dialog open");
				break;
			}
			// Only the exact words "yes" and "no" get this far; anything else already went to the
			// help text.
			AndroidDialog.current.Answer(word[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
			Host.Step();
			break;
		case "show":
			show();
			break;
		default:
			Console.WriteLine("commands: wait S, tap, swipe, click NAME, slide NAME V, answer yes|no, show");
			break;
		}
	}

	static void show(){
		Console.WriteLine("scene " + Host.loadedScene);
		string open = "";
		effectShopController shop = null;
		// Only objects active in the hierarchy are reported, so hidden windows and their children
		// are skipped.
		foreach(GameObject go in Host.AllObjects){
			if(!go.activeInHierarchy)	continue;
			mainMenuRocket menuRocket = go.GetComponent<mainMenuRocket>();
			if(menuRocket != null)	Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "menu rocket x {0:0.0} y {1:0.0} skin {2} trail {3}", go.transform.position.x, go.transform.position.y, menuRocket.body.spriteName, color(menuRocket.moveEffect.startColor)));
			if(go.GetComponent<shootingStar>() != null)	Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "shooting star x {0:0.0} y {1:0.0}", go.transform.position.x, go.transform.position.y));
			// If several active shops exist, the last one visited is the one whose sliders are
			// printed.
			if(go.GetComponent<effectShopController>() != null)	shop = go.GetComponent<effectShopController>();
			UILabel label = go.GetComponent<UILabel>();
			if(label != null)	Console.WriteLine("label " + go.name + ": " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			// Fill is printed only when it is below 1, so full bars stay quiet.
			if(sprite != null && sprite.fillAmount < 1)	Console.WriteLine("sprite " + go.name + " fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			// Objects named "icon" are skipped, which keeps the 45 effect-button icons out of the
			// listing.
			if(sprite != null && sprite.spriteName != "" && go.name != "icon")	Console.WriteLine("sprite " + go.name + ": " + sprite.spriteName);
			// Each open window name is added with a leading space. Only names in the windows table
			// count.
			if(Array.IndexOf(windows, go.name) >= 0)	open += " " + go.name;
		}
		GameObject rocket = gameManager.currentCharacter;
		if(rocket != null){
			Vector3 p = rocket.transform.position;
			fuelRocket script = rocket.GetComponent<fuelRocket>();
			// eulerAngles.z lies in 0..360. For example, z = 350 (tilted 10 degrees clockwise)
			// prints "right" and z = 10 prints "left".
			string heading = rocket.transform.rotation.eulerAngles.z > 180 ? "right" : "left";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "rocket x {0:0.0} y {1:0.0} heading {2} speed {3:0.0} trail {4}", p.x, p.y, heading, script.moveSpeed, particle(script.moveEffect)));
		}
		// Slider values are printed only while the colour selector is open. The order follows
		// hsbSlider then transformSlider.
		if(shop != null && shop.colorSelector.activeInHierarchy){
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sliders hue {0:0.00} saturation {1:0.00} brightness {2:0.00} size {3:0.00} density {4:0.00}",
				shop.hsbSlider[0].value, shop.hsbSlider[1].value, shop.hsbSlider[2].value, shop.transformSlider[0].value, shop.transformSlider[1].value));
			Console.WriteLine("preview " + particle(shop.guideEffect));
		}
		// The two sources are read through static members, so they are only touched once an
		// instance exists.
		if(soundManager.instance != null){
			Console.WriteLine("music " + (soundManager.bgmSound.clip == null ? "none" : soundManager.bgmSound.clip.name) + " " + state(soundManager.bgmSound)
				+ ", option music " + state(soundManager.optionBgmSound));
		}
		Console.WriteLine("windows:" + open);
	}

	static string color(Color c){
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", c.r, c.g, c.b);
	}

	static string particle(ParticleSystem p){
		return string.Format(CultureInfo.InvariantCulture, "colour {0} size {1:0.000} rate {2:0.00}", color(p.startColor), p.startSize, p.emissionRate);
	}

	static string state(AudioSource source){
		// Playing is checked first; paused is considered only for a source that is not playing.
		return source.isPlaying ? "playing" : source.paused ? "paused" : "stopped";
	}
}
