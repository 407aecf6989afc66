// The two scenes Unity would load, built in code: each object the scripts look up or are handed, as the
// plainest placeholder (no art). The UI sits far to the side of the play area, as on its own camera.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Read when scene 0 is built. When true, that scene holds only the managers and companyScene,
	/// with no loading UI.
	/// </summary>
	public static bool company;
	/// <summary>
	/// Each of the six normal stages is this tall, so stage i starts at startY + i * 200. Stage 2,
	/// for example, starts at 422.3.
	/// </summary>
	const float stageHeight = 200f;
	/// <summary>
	/// Base of stage 0 and the y of the rocket's start position. The camera and the repeat course
	/// are placed from it too.
	/// </summary>
	const float startY = 22.3f;
	/// <summary>
	/// Created by buildMain and handed to the endless controller in buildModes, so buildMain must
	/// run first.
	/// </summary>
	static GameObject fireBall;

	/// <summary>
	/// Builders are stored by scene index and run when that scene loads. Each index below
	/// effectOwn.Length gets two 1x1 textures under the two effectImage paths.
	/// </summary>
	public static void Register(){
		Host.RegisterScene(0, buildLoading);
		Host.RegisterScene(1, buildMain);
		for(int i = 0; i < gameManager.effectOwn.Length; i++){
			Resources.Register("effectImage/effect_" + i, new Texture2D(1, 1));
			Resources.Register("effectImage/dotLine/effect_" + i, new Texture2D(1, 1));
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent. Deactivation
	/// comes last, after placement.
	/// </summary>
	static GameObject obj(string name, Transform parent, float x = 0, float y = 0, bool active = true){
		GameObject go = new GameObject(name);
		if(parent != null)	go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		if(!active)	go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The collider is w by h, centred on the object. Omitting the tag leaves the default one.
	/// </summary>
	static GameObject box(string name, Transform parent, float x, float y, float w, float h, string tag = null){
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		if(tag != null)	go.tag = tag;
		return go;
	}

	static UILabel label(string name, Transform parent, string text = "", bool active = true){
		UILabel l = obj(name, parent, 0, 0, active).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite sprite(string name, Transform parent, bool active = true){
		return obj(name, parent, 0, 0, active).AddComponent<UISprite>();
	}

	static ParticleSystem particle(string name, Transform parent){
		return obj(name, parent).AddComponent<ParticleSystem>();
	}

	static tk2dSprite toy(string name, Transform parent){
		return obj(name, parent).AddComponent<tk2dSprite>();
	}

	/// <summary>
	/// The 10x10 collider is enabled, so the "click" command accepts the button. The UISprite lets
	/// it be listed in main.buttons. intButton and toggle pass a null target so they can add their
	/// own component instead of UIButtonMessage.
	/// </summary>
	static GameObject button(string name, Transform parent, GameObject target, string function){
		GameObject go = box(name, parent, 0, 0, 10, 10);
		go.AddComponent<UISprite>();
		if(target != null){
			UIButtonMessage m = go.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = function;
		}
		return go;
	}

	/// <summary>
	/// The function is sent along with send_value. Examples are the mode index for gameStart and
	/// the effect index for selectEffect.
	/// </summary>
	static GameObject intButton(string name, Transform parent, GameObject target, string function, int value){
		GameObject go = button(name, parent, null, null);
		button_int_message m = go.AddComponent<button_int_message>();
		m.target = target;
		m.functionName = function;
		m.send_value = value;
		return go;
	}

	/// <summary>
	/// In this file, state true is used on buttons that open a window and false on close buttons.
	/// </summary>
	static GameObject toggle(string name, Transform parent, GameObject target, bool state){
		GameObject go = button(name, parent, null, null);
		UIButtonActivate a = go.AddComponent<UIButtonActivate>();
		a.target = target;
		a.state = state;
		return go;
	}

	/// <summary>
	/// Receiver may be null; the scroll bars are built without one.
	/// </summary>
	static UISlider slider(string name, Transform parent, GameObject receiver){
		UISlider s = obj(name, parent).AddComponent<UISlider>();
		s.eventReceiver = receiver;
		return s;
	}

	/// <summary>
	/// Walls are 4 wide, centred 45 to each side of x. With x = 0 their inner faces are at -43 and
	/// 43, leaving a lane 86 wide. They go on the "Wall" layer.
	/// </summary>
	static void walls(Transform parent, float x, float y, float h){
		box("wall_left", parent, x - 45, y, 4, h).layer = LayerMask.NameToLayer("Wall");
		box("wall_right", parent, x + 45, y, 4, h).layer = LayerMask.NameToLayer("Wall");
	}

	/// <summary>
	/// The four managers are created before the company check, so both branches of scene 0 have
	/// them. buildWindows later reads googlePlayManager.instance and ADManager.instance from them.
	/// </summary>
	static void buildLoading(){
		obj("googlePlayManager", null).AddComponent<googlePlayManager>();
		obj("versionLoad", null).AddComponent<versionLoad>();
		obj("saveLoadManager", null).AddComponent<saveLoadManager>();
		obj("ADManager", null).AddComponent<ADManager>();
		if(company){
			obj("companyScene", null).AddComponent<companyScene>();
			return;
		}
		Transform ui = obj("UIRoot", null, 10000).transform;
		loadGame load = obj("loadGame", ui).AddComponent<loadGame>();
		load.company = obj("company", ui);
		label("splashLabel", load.company.transform, "SPLASH");
		// The loading guide starts hidden, while the company splash starts shown.
		load.loadingGuide = obj("loadingGuide", ui, 0, 0, false);
		Transform guide = load.loadingGuide.transform;
		label("loadingLabel", guide, "LOADING");
		load.loadingBar = sprite("loadingBar", guide);
		load.loadStateIcon = sprite("loadStateIcon", guide);
		load.achieveLabel = new UILabel[]{ label("achievePlay", guide), label("achieveUnlock", guide) };
	}

	/// <summary>
	/// The player rocket is a 4x4 box tagged "Player" with its particles, body and hidden key
	/// guide. buildMain registers it under prefab/character/rocket_0.
	/// </summary>
	static GameObject rocketPrefab(){
		GameObject go = box("rocket_0", null, 0, 0, 4, 4, "Player");
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Animation>();
		particle("deadEffect", go.transform);
		obj("body", go.transform).AddComponent<MeshRenderer>();
		fuelRocket rocket = go.AddComponent<fuelRocket>();
		// Starting speed 35, which show prints as the rocket's speed.
		rocket.moveSpeed = 35;
		rocket.accelValue = 30;
		rocket.moveEffect = particle("moveEffect", go.transform);
		rocket.moveMaterial = new Material();
		rocket.keyGuide = toy("keyGuide", go.transform);
		rocket.keyGuide.gameObject.SetActive(false);
		Host.MakeAsset(go);
		return go;
	}

	static void buildMain(){
		// The rocket template is registered each time scene 1 is built, before anything in that
		// scene can look it up.
		Resources.Register("prefab/character/rocket_0", rocketPrefab());
		fireBall = box("fireBall", null, 0, 0, 8, 8, "fireBall");
		Host.MakeAsset(fireBall);

		// Camera: follows the rocket; its collider is the touch panel a tap must hit.
		GameObject cam = box("mainCamera", null, 0, startY + 30, 140, 260, "MainCamera");
		// The box placed the camera at z 0; here it moves to z -20 while keeping y = 52.3, which
		// is startY plus the 30 given as pos_y.
		cam.transform.position = new Vector3(0, startY + 30, -20);
		cam.AddComponent<Camera>();
		cam.AddComponent<followCamera>().pos_y = 30;

		GameObject sound = obj("soundManager", null);
		obj("playBgmSoundSource", sound.transform).AddComponent<AudioSource>().volume = 0.8f;
		// Option music starts paused: the option window unpauses it (soundManager.optionBgmPlay).
		AudioSource optionBgm = obj("optionBgmSoundSource", sound.transform).AddComponent<AudioSource>();
		optionBgm.Play();
		optionBgm.Pause();
		soundManager sm = sound.AddComponent<soundManager>();
		// Five music clips named bgm_0 to bgm_4, and 20 sound names sfx_0 to sfx_19, all at volume
		// 1.
		sm.bgmClip = new AudioClip[5];
		for(int i = 0; i < 5; i++){
			sm.bgmClip[i] = new AudioClip();
			sm.bgmClip[i].name = "bgm_" + i;
		}
		sm.soundName = new string[20];
		sm.soundVolume = new float[20];
		for(int i = 0; i < 20; i++){
			sm.soundName[i] = "sfx_" + i;
			sm.soundVolume[i] = 1;
		}

		particle("starGetEffect", null);
		particle("boostEffect_left", null);
		particle("boostEffect_right", null);
		// The boost collider starts disabled, 100 below the origin and away from the course.
		box("boostCollider", null, 0, -100, 16, 16).GetComponent<BoxCollider2D>().enabled = false;

		Transform ui = obj("UIRoot", null, 10000).transform;

		// Play labels.
		GameObject scoreParent = obj("scoreParent", ui, 0, 0, false);
		scoreUIset scoreSet = scoreParent.AddComponent<scoreUIset>();
		UILabel currentScore = label("currentScore", scoreParent.transform, "0");
		currentScore.gameObject.AddComponent<Animation>();
		scoreSet.normal = obj("normalPanel", scoreParent.transform, 0, 0, false);
		scoreSet.infinite = obj("infinitePanel", scoreParent.transform, 0, 0, false);
		scoreSet.timing = obj("timingPanel", scoreParent.transform, 0, 0, false);
		scoreSet.repeat = obj("repeatPanel", scoreParent.transform, 0, 0, false);

		// Menu.
		GameObject menu = obj("mainMenu", ui);
		mainController main = menu.AddComponent<mainController>();
		main.starValueLabel = label("starValue", menu.transform);
		main.bestScoreLabel = label("bestScore", menu.transform);
		main.starGetGuide = label("starGetGuide", menu.transform, "", false);
		// The portal exclamation starts hidden.
		main.portalExcal = obj("portalExcal", menu.transform, 0, 0, false).AddComponent<Animation>();
		languageController language = obj("startGuide", menu.transform).AddComponent<languageController>();
		language.english = label("startGuide_en", language.transform, "TAP PLAY TO START").gameObject;
		// languageController gets one English and one Korean child label for the start guide.
		language.korea = label("startGuide_ko", language.transform, "플레이를 눌러 시작").gameObject;

		GameObject uiManagerObject = obj("UIManager", ui);
		UIManager manager = uiManagerObject.AddComponent<UIManager>();
		manager.scoreLabel = currentScore;
		// The remaining-distance label lives on the normal panel, so it shows only with that
		// panel.
		manager.ramainDistanceLabel = label("remainDistance", scoreSet.normal.transform);
		manager.mainMenu = menu;

		// Shooting star and menu rocket fly in front of the camera.
		GameObject shooting = obj("shootingStarRoot", cam.transform);
		shootingStarControl shootingControl = shooting.AddComponent<shootingStarControl>();
		// The shooting-star points are -40 and 40 relative to the camera. The left and right angle
		// ranges below are -60..-30 and 30..60.
		shootingControl.point = new float[]{ -40, 40 };
		GameObject star = obj("shootingStar", shooting.transform, 0, 0, false);
		star.AddComponent<TrailRenderer>();
		shootingStar starScript = star.AddComponent<shootingStar>();
		starScript.speed = 60;
		starScript.star = particle("shootingStarParticle", star.transform);
		starScript.applyAngle_left = new float[]{ -60, -30 };
		starScript.applyAngle_right = new float[]{ 30, 60 };
		shootingControl.shootingStar = star;

		// The menu rocket is a child of the camera, 70 below it, so it moves with the camera.
		GameObject menuRocket = obj("mainMenuRocket", cam.transform, 0, -70);
		menuRocket.AddComponent<Animation>();
		mainMenuRocket menuRocketScript = menuRocket.AddComponent<mainMenuRocket>();
		menuRocketScript.moveEffect = particle("mainMenuRocketEffect", menuRocket.transform);
		menuRocketScript.moveMaterial = new Material();
		menuRocketScript.body = toy("mainMenuRocketBody", menuRocket.transform);
		manager.mainRocket = menuRocketScript;

		// Game manager with the portals and achievements.
		GameObject gm = obj("gameManager", null);
		gameManager game = gm.AddComponent<gameManager>();
		portalManager portals = gm.AddComponent<portalManager>();
		gm.AddComponent<achivementManager>();
		game.scoreParent = scoreParent;
		// Start at (-3, 22.3), the same x as every portal position set below.
		game._startPosition = new Vector3(-3, startY, 0);
		game._adGetStarValue = 50;
		game.shootingStar = shooting;
		game.playGetObjects = new List<Transform>();
		UISprite splash = sprite("endPointSplash", ui);
		splash.alpha = 0;
		game.endPointSplash = splash.gameObject;
		// Six line slots for five unlock lines, with the end point filling slot 5. Positions and
		// effects have only five entries, one per unlock line.
		portals.portalLines = new Transform[6];
		portals.portalPosition = new Vector3[5];
		portals.rewardValue = new int[]{ 10, 20, 30, 40, 50 };
		portals.portalEffect = new ParticleSystem[5];

		// Normal course: six stages; stage 0 stays on, the doors switch the others.
		GameObject stages = obj("stageManager", null);
		stageManager stageControl = stages.AddComponent<stageManager>();
		// Worked example for stage 0 (base 22.3): stars at 62.3, 92.3 and 182.3; key at 122.3;
		// lock at 152.3; the on-door at 207.3 with id 1; the unlock line at 212.3; portal position
		// y 232.3.
		for(int i = 0; i < 6; i++){
			float b = startY + i * stageHeight;
			// Only stage 0 is active when built; the others start hidden.
			Transform stage = obj("stage_" + i, stages.transform, 0, 0, i == 0).transform;
			stageControl.stage[i] = stage.gameObject;
			walls(stage, 0, b + stageHeight / 2, stageHeight);
			box("star_" + i + "_0", stage, 0, b + 40, 30, 4, "Star");
			box("star_" + i + "_1", stage, 0, b + 70, 30, 4, "Star");
			box("star_" + i + "_2", stage, 0, b + 160, 30, 4, "Star");
			// Only stages 0 and 1 have a key and lock. The key's randomID_max is 0 in stage 0 and
			// 3 in stage 1, and lockID equals the stage index.
			if(i < 2){
				GameObject key = box("key_" + i, stage, 0, b + 100, 60, 4, "Key");
				key.AddComponent<tk2dSprite>();
				keyObject keyScript = key.AddComponent<keyObject>();
				keyScript.randomID_max = i == 0 ? 0 : 3;
				GameObject lockObj = box("lock_" + i, stage, 0, b + 130, 90, 4, "Lock");
				lockObj.AddComponent<tk2dSprite>();
				lockObj.AddComponent<lockObject>().lockID = i;
			}
			// Stages 2 to 5 get an "off" door 20 above their base with the previous stage's id.
			// For example, stage 3's off-door has id 2.
			if(i >= 2){
				box("stageDoorOff_" + i, stage, 0, b + 20, 90, 4, "stageDoor").AddComponent<stageDoor>().id = i - 1;
			}
			// Stages 0 to 4 get an "on" door 15 below their top with the next stage's id, plus the
			// unlock line for portal i just above it.
			if(i < 5){
				stageDoor door = box("stageDoorOn_" + i, stage, 0, b + 185, 90, 4, "stageDoor").AddComponent<stageDoor>();
				door.onoff = true;
				door.id = i + 1;
				GameObject line = box("portalUnlock_" + i, stage, 0, b + 190, 90, 4, "portalUnlock");
				line.AddComponent<portalUnlocker>().portalId = i;
				portals.portalLines[i] = line.transform;
				portals.portalPosition[i] = new Vector3(-3, b + stageHeight + 10, 0);
				portals.portalEffect[i] = particle("portalEffect_" + i, null);
			}
			else{
				box("endPointSwitch", stage, 0, b + 100, 90, 4, "endPointSwitch");
				game.endPointPortal = box("endPoint", stage, 0, b + 190, 90, 4, "endPoint");
				// The end point starts hidden, still inside the active-or-not stage 5.
				game.endPointPortal.SetActive(false);
				portals.portalLines[5] = game.endPointPortal.transform;
			}
		}

		buildModes(game, cam.transform, ui, scoreSet, manager);
		buildWindows(ui, menu, main, manager, uiManagerObject);
	}

	/// <summary>
	/// Three tiles 175 apart, at local y 0, 175 and 350, spanning 0..525. The tiles sit at x -28.4
	/// and their walls at local 28.4, which centres the walls on x 0. The loop colliders at 262.5
	/// mark the middle of that span.
	/// </summary>
	static Transform[] tiles(Transform root, string name){
		Transform[] map = new Transform[3];
		for(int i = 0; i < 3; i++){
			map[i] = obj(name + "Tile_" + i, root, -28.4f, i * 175).transform;
			walls(map[i], 28.4f, 87.5f, 175);
		}
		return map;
	}

	static void buildModes(gameManager game, Transform cam, Transform ui, scoreUIset scoreSet, UIManager manager){
		// Endless: meteor patterns, a star group, boosts and fireballs.
		GameObject limitless = obj("limitless", null, 0, 0, false);
		game.limitless = limitless.transform;
		limitless.AddComponent<AudioSource>();
		// Side walls over a level's height; the root moves up with each level.
		walls(limitless.transform, 0, 230, 660);
		limitlessGameController endless = limitless.AddComponent<limitlessGameController>();
		endless.playCamera = cam;
		endless.patterns = new patternControl[4];
		for(int i = 0; i < 4; i++){
			GameObject p = box("pattern_" + i, limitless.transform, 0, 0, 90, 4, "pattern");
			patternControl pattern = p.AddComponent<patternControl>();
			pattern.meteos = new List<Transform>();
			// Patterns 1 and 3 carry fire; 0 and 2 do not. Each pattern gets three fire points at
			// -20, 0 and 20.
			pattern.fireOwn = i % 2 == 1;
			pattern.firePoint = new float[]{ -20, 0, 20 };
			for(int m = 0; m < 3; m++){
				// Meteors zig-zag: m = 0 at (-25, 30), m = 1 at (25, 60), m = 2 at (-25, 90). Each
				// pattern's end point sits at 120 above them.
				GameObject meteo = box("meteo_" + i + "_" + m, p.transform, m == 1 ? 25 : -25, 30 + m * 30, 8, 8, "meteo");
				meteoControl meteoScript = meteo.AddComponent<meteoControl>();
				meteoScript.sprite = toy("meteoSprite", meteo.transform);
			}
			pattern.endPoint = obj("endPoint_" + i, p.transform, 0, 120).transform;
			endless.patterns[i] = pattern;
		}
		GameObject stars = box("limitlessStars", limitless.transform, 0, 0, 90, 4, "stars");
		limitlessStarsControl starControl = stars.AddComponent<limitlessStarsControl>();
		starControl.stars = new Transform[3];
		for(int i = 0; i < 3; i++){
			// Stars at x -20, 0 and 20, all 10 below the group's origin.
			starControl.stars[i] = box("limitlessStar_" + i, stars.transform, -20 + i * 20, -10, 10, 4, "Star").transform;
		}
		endless.stars = stars.transform;
		endless.destroyEffect = particle("destroyEffect", null);
		endless.destroyColor = new Color[]{ Color.white, Color.red, Color.yellow, Color.green };
		endless.fireLine = obj("fireLine", cam, 0, 0, false).transform;
		endless.fireBall = fireBall;
		endless.boostUseColor = new Color(0.3f, 0.3f, 0.3f);
		Transform infinite = scoreSet.infinite.transform;
		// Six boost icons on the infinite panel. The limitless window builds its own separate six.
		endless.boostIcons = new UISprite[6];
		for(int i = 0; i < 6; i++){
			endless.boostIcons[i] = sprite("boostIcon_" + i, infinite);
		}
		endless.boostGuide = obj("boostGuide", ui, 0, 0, false);
		label("boostGuideLabel", endless.boostGuide.transform, "SWIPE UP TO BOOST");
		button("boostGuideClose", endless.boostGuide.transform, limitless, "boostGuideOff");
		// The boost gauge starts hidden.
		endless.boostGage = sprite("boostGage", infinite, false);
		endless.starValueLabel = label("limitlessStarValue", infinite, "0");

		// Timing: three looping tiles, a start marker and one circle at a time.
		GameObject timing = obj("timing", null, 0, 0, false);
		game.timing = timing.transform;
		timingGameController timingControl = timing.AddComponent<timingGameController>();
		timingControl.loopTileMap = tiles(timing.transform, "timing");
		timingControl.loopCollider = box("timingLoop", timing.transform, 0, 262.5f, 90, 4, "timingLoopCollider").transform;
		box("timingStartMarker", timing.transform, 0, 40, 90, 4, "timingStart").AddComponent<timingStartCircle>();
		// The circle is hidden before its controller is added. The controller then gets its judge
		// circle.
		GameObject circle = box("timingCircle", timing.transform, 0, 0, 20, 20, "timingCircle");
		circle.SetActive(false);
		timingControl.timingCircle = circle.AddComponent<timingCircleControl>();
		timingControl.timingCircle.judgeCircle = toy("judgeCircle", circle.transform);
		// Four judge effects, unparented.
		timingControl.judgeEffect = new ParticleSystem[4];
		for(int i = 0; i < 4; i++){
			timingControl.judgeEffect[i] = particle("judgeEffect_" + i, null);
		}
		Transform timingPanel = scoreSet.timing.transform;
		timingControl.timeGageSprite = sprite("timeGage", timingPanel);
		timingControl.starValueLabel = label("timingStarValue", timingPanel, "0");
		timingControl.gageValueLabel = label("gageValue", timingPanel);
		timingControl.gagePlusValueLabel = label("gagePlusValue", timingPanel);
		timingControl.gagePlusLabelAnim = timingControl.gagePlusValueLabel.gameObject.AddComponent<Animation>();

		// Colour: looping tiles, a start marker and the judge collider.
		GameObject colorMode = obj("colorMode", null, 0, 0, false);
		game.colorMode = colorMode.transform;
		colorGameController colorControl = colorMode.AddComponent<colorGameController>();
		colorControl.loopTileMap = tiles(colorMode.transform, "color");
		colorControl.loopCollider = box("colorLoop", colorMode.transform, 0, 262.5f, 90, 4, "colorLoopCollider").transform;
		box("colorStartMarker", colorMode.transform, 0, 40, 90, 4, "colorStart");
		// Its own body, so what it touches does not reach the rocket a second time.
		box("judgeCollider", colorMode.transform, 0, -50, 4, 4).AddComponent<Rigidbody2D>().gameObject.AddComponent<judgeCollider>();

		// Repeat: a course that the pause marker moves up again.
		GameObject repeatMode = obj("repeatMode", null, 0, 0, false);
		game.repeatMode = repeatMode.transform;
		repeatGameController repeatControl = repeatMode.AddComponent<repeatGameController>();
		// The course root sits at x -85.35 and its children at +85.35, so everything lands on
		// world x 0. It starts at startY, putting stars at 82.3 and 132.3 and the pause line at
		// 172.3.
		Transform course = obj("repeatCourse", repeatMode.transform, -85.35f, startY).transform;
		repeatControl.repeatGameObject = course.gameObject;
		walls(course, 85.35f, 100, 200);
		box("repeatStar_0", course, 85.35f, 60, 30, 4, "Star");
		box("repeatStar_1", course, 85.35f, 110, 30, 4, "Star");
		box("repeatPause", course, 85.35f, 150, 90, 4, "repeatPauseCollider");
		// The pause count starts hidden.
		repeatControl.pauseCount = label("pauseCount", scoreSet.repeat.transform, "", false);
		repeatControl.starValueLabel = label("repeatStarValue", scoreSet.repeat.transform, "0");
	}

	static void buildWindows(Transform ui, GameObject menu, mainController main, UIManager manager, GameObject uiManagerObject){
		// Relies on the googlePlayManager created by buildLoading still being set when scene 1
		// builds. The star button below relies on ADManager.instance in the same way.
		GameObject googlePlay = googlePlayManager.instance.gameObject;
		Transform m = menu.transform;
		// Collects, in order: portal shop, effect shop, the four mode windows, share card,
		// options, GPS guide and evaluation window. These become menuWindows; mainGuide and
		// pauseWindow are not included.
		List<GameObject> windows = new List<GameObject>();

		// Portal shop.
		GameObject portalShop = obj("portalShop", ui, 0, 0, false);
		windows.Add(portalShop);
		portalShopController shop = portalShop.AddComponent<portalShopController>();
		shop.scrollBar = slider("portalScrollBar", portalShop.transform, null);
		shop.portalRequestButton = button("portalEnterButton", portalShop.transform, portalShop, "portalEnter");
		// The cancel button is a child of the enter button, so hiding the enter button also hides
		// it.
		button("portalCancelButton", shop.portalRequestButton.transform, portalShop, "portalCancel");
		shop.portalRequestButton.SetActive(false);
		shop.backButton = toggle("portalShopBack", portalShop.transform, portalShop, false).GetComponent<UISprite>();
		// Five portals, each with a locker sprite, score label, icon button sending its index to
		// portal_select, and an effect. Every portal costs 250.
		for(int i = 0; i < 5; i++){
			shop.locker[i] = sprite("locker_" + i, portalShop.transform);
			shop.locker[i].spriteName = "locker";
			shop.locker[i].gameObject.AddComponent<Animation>();
			shop.score[i] = label("portalScore_" + i, portalShop.transform);
			shop.portalIcon[i] = intButton("portalIcon_" + i, portalShop.transform, portalShop, "portal_select", i).GetComponent<UISprite>();
			shop.portalEffect[i] = particle("portalShopEffect_" + i, portalShop.transform);
			shop.portalPrice[i] = 250;
		}

		// Effect shop: 45 buttons, the colour selector and the effect pack.
		GameObject effectShop = obj("effectShop", ui, 0, 0, false);
		windows.Add(effectShop);
		Transform e = effectShop.transform;
		effectShopController effects = effectShop.AddComponent<effectShopController>();
		effects.effectNum = 45;
		effects.effectScroll = obj("effectScroll", e);
		effects.UIgrid = obj("effectGrid", effects.effectScroll.transform).transform;
		effects.UIgrid.gameObject.AddComponent<UIGrid>();
		// Each effect button sends its index to selectEffect. It gets an "icon" child, which show
		// skips, and a hidden "new" marker.
		for(int i = 0; i < effects.effectNum; i++){
			GameObject b = intButton("effect_" + i, effects.UIgrid, effectShop, "selectEffect", i);
			sprite("icon", b.transform);
			sprite("new", b.transform, false);
		}
		effects.scrollBar = slider("effectScrollBar", e, null);
		effects.effectScrollBar = effects.scrollBar.gameObject;
		effects.selectSign = obj("selectSign", e).transform;
		effects.starValueLabel = obj("effectShopStarPanel", e);
		effects.backButton = toggle("effectShopBack", e, effectShop, false);
		effects.handPoint = sprite("handPoint", e, false);
		effects.ownGuideLabel = label("effectOwnCount", e);
		effects.guideMaterial = new Material();
		GameObject selector = obj("colorSelector", e, 0, 0, false);
		Transform c = selector.transform;
		effects.colorSelector = selector;
		effects.colorSelectGuide = sprite("colorGuide", c);
		effects.saturation_bar = sprite("saturationBar", c);
		effects.saturation_back = sprite("saturationBack", c);
		effects.brightness_back = sprite("brightnessBack", c);
		effects.guideCharacter = toy("previewRocket", c);
		effects.guideEffect = particle("previewEffect", c);
		// All five sliders report to the effect shop. show reads them by these positions: hue,
		// saturation, brightness, then size and density.
		effects.hsbSlider = new UISlider[]{ slider("hueSlider", c, effectShop), slider("saturationSlider", c, effectShop), slider("brightnessSlider", c, effectShop) };
		effects.transformSlider = new UISlider[]{ slider("sizeSlider", c, effectShop), slider("densitySlider", c, effectShop) };
		button("effectConfirm", c, effectShop, "optionSelectComplete");
		// Slot 0 is the closed pack with the buy button, slot 1 the hidden opening view, and slot
		// 2 the shine inside it.
		effects.effectPack = new GameObject[3];
		effects.effectPack[0] = obj("effectPack", e);
		button("effectBuy", effects.effectPack[0].transform, effectShop, "buyEffect");
		effects.effectPack[1] = obj("effectPackOpen", e, 0, 0, false);
		effects.effectPack[1].AddComponent<Animation>();
		effects.effectPackSprite = sprite("effectPackIcon", effects.effectPack[1].transform);
		effects.effectPack[2] = sprite("effectPackShine", effects.effectPack[1].transform).gameObject;
		button("effectPackExit", effects.effectPack[1].transform, effectShop, "buyEffectExit");

		// Mode windows and the share card.
		GameObject limitlessWindow = obj("limitlessWindow", ui, 0, 0, false);
		limitlessController limitlessWin = limitlessWindow.AddComponent<limitlessController>();
		limitlessWin.toy_sprite = toy("limitlessToy", limitlessWindow.transform);
		limitlessWin.grid = obj("boostIconGrid", limitlessWindow.transform).AddComponent<UIGrid>();
		limitlessWin.boostIcons = new UISprite[6];
		for(int i = 0; i < 6; i++){
			limitlessWin.boostIcons[i] = sprite("limitlessBoostIcon_" + i, limitlessWin.grid.transform);
		}
		limitlessWin.scoreLabel = label("limitlessBest", limitlessWindow.transform);
		GameObject timingWindow = obj("timingWindow", ui, 0, 0, false);
		GameObject colorWindow = obj("colorWindow", ui, 0, 0, false);
		GameObject repeatWindow = obj("repeatWindow", ui, 0, 0, false);
		repreatController repeatWin = repeatWindow.AddComponent<repreatController>();
		repeatWin.toy_sprite = toy("repeatToy", repeatWindow.transform);
		repeatWin.scoreLabel = label("repeatBest", repeatWindow.transform);
		GameObject[] modeWindows = { limitlessWindow, timingWindow, colorWindow, repeatWindow };
		string[] modeNames = { "limitless", "timing", "color", "repeat" };
		// Each mode's Play button sends gameStart with i + 1, so limitless is 1 and repeat is 4.
		// The menu's own play button sends 0. Each Close button hides its window.
		for(int i = 0; i < 4; i++){
			windows.Add(modeWindows[i]);
			intButton(modeNames[i] + "Play", modeWindows[i].transform, uiManagerObject, "gameStart", i + 1);
			toggle(modeNames[i] + "Close", modeWindows[i].transform, modeWindows[i], false);
		}
		GameObject share = obj("shareCard", ui, 0, 0, false);
		windows.Add(share);
		share.AddComponent<scoreShareController>().character = toy("shareRocket", share.transform);
		toggle("shareClose", share.transform, share, false);

		// Options.
		GameObject option = obj("optionWindow", ui, 0, 0, false);
		windows.Add(option);
		optionController options = option.AddComponent<optionController>();
		options.bgmButton = button("bgmButton", option.transform, option, "bgmToggle").GetComponent<UISprite>();
		options.sfxButton = button("sfxButton", option.transform, option, "sfxToggle").GetComponent<UISprite>();
		options.vibrateButton = button("vibrateButton", option.transform, option, "vibrateToggle").GetComponent<UISprite>();
		toggle("optionClose", option.transform, option, false);

		// Guides, the evaluation prompt and pause.
		manager.mainGuide = obj("mainGuide", ui, 0, 0, false);
		label("mainGuideLabel", manager.mainGuide.transform, "TAP TO TURN");
		toggle("mainGuideClose", manager.mainGuide.transform, manager.mainGuide, false);
		manager.portalUnlockGuide = label("portalUnlockGuide", ui, "", false);
		manager.stageRewardGuide = label("stageRewardGuide", ui, "", false);
		manager.starGuide = label("starGuide", ui, "", false);
		manager.GPSConnectGuide = obj("GPSConnectGuide", ui, 0, 0, false);
		windows.Add(manager.GPSConnectGuide);
		label("GPSConnectLabel", manager.GPSConnectGuide.transform, "SIGN IN TO GOOGLE PLAY");
		// The connect button both messages the Google Play object and hides the guide in one
		// press.
		UIButtonActivate connectClose = button("connectButton", manager.GPSConnectGuide.transform, googlePlay, "gpConnectMessage").AddComponent<UIButtonActivate>();
		connectClose.target = manager.GPSConnectGuide;
		connectClose.state = false;
		toggle("connectGuideClose", manager.GPSConnectGuide.transform, manager.GPSConnectGuide, false);
		manager.evaluationWindow = obj("evaluationWindow", ui, 0, 0, false);
		windows.Add(manager.evaluationWindow);
		manager.evaluationWindow.AddComponent<evaluationController>().starSprite = sprite("evaluationStar", manager.evaluationWindow.transform);
		button("rateButton", manager.evaluationWindow.transform, manager.evaluationWindow, "openURL");
		button("cancelButton", manager.evaluationWindow.transform, manager.evaluationWindow, "cancle");
		// The pause button starts hidden. Resume and exit both go to the UI manager.
		manager.pauseButton = button("pauseButton", ui, uiManagerObject, "pause");
		manager.pauseButton.SetActive(false);
		manager.pauseWindow = obj("pauseWindow", ui, 0, 0, false);
		button("resumeButton", manager.pauseWindow.transform, uiManagerObject, "resume");
		button("exitButton", manager.pauseWindow.transform, uiManagerObject, "exit");
		manager.menuWindows = windows.ToArray();

		// Menu buttons: 8 is the star button that the reward ad unlocks.
		main.buttons = new UISprite[]{
			intButton("playButton", m, uiManagerObject, "gameStart", 0).GetComponent<UISprite>(),
			toggle("portalShopButton", m, portalShop, true).GetComponent<UISprite>(),
			toggle("effectShopButton", m, effectShop, true).GetComponent<UISprite>(),
			toggle("limitlessButton", m, limitlessWindow, true).GetComponent<UISprite>(),
			toggle("timingButton", m, timingWindow, true).GetComponent<UISprite>(),
			toggle("colorButton", m, colorWindow, true).GetComponent<UISprite>(),
			toggle("repeatButton", m, repeatWindow, true).GetComponent<UISprite>(),
			toggle("optionButton", m, option, true).GetComponent<UISprite>(),
			button("starButton", m, ADManager.instance.gameObject, "rewardAdShow").GetComponent<UISprite>()
		};
		// Leaderboard, achievement and share buttons are not part of main.buttons.
		button("leaderboardButton", m, googlePlay, "leaderboardShow");
		button("achievementButton", m, googlePlay, "achievementShow");
		toggle("shareButton", m, share, true);
	}
}
