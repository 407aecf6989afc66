/*
 * Runs the startup loading screen and chooses between a local load and a Google Play sign-in chain
 * before loading scene 1. After a two-second splash, Start either loads saved data from disk or
 * connects. A successful connect then runs, in order, the leaderboard load, the achievement load
 * and, on first sign-in, the cloud snapshot load. Each step's callback unsubscribes itself and
 * starts the next step. Every path ends in load_IE. failLoad starts load_IE after eight seconds
 * unless a connection has succeeded. The progress field accumulates each step's share, and Update
 * adds the scene load's progress to it.
 */
using System.Collections;
using UnityEngine;

public class loadGame : MonoBehaviour
{
	private void Awake()
	{
		instance = GetComponent<loadGame>();
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(2f);
		this.company.SetActive(false);
		this.loadingGuide.SetActive(true);
		// Starts the eight-second fallback timer before connecting, so a stalled connection still
		// reaches the game.
		StartCoroutine("failLoad");
		this.progress += 0.2f;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Skips connecting when the device is offline and has never connected, or when a
			// missing-player sign-in has set the noLoginChecker opt-out.
			if ((!googlePlayManager.instance.networkCheck() && EncryptedPlayerPrefs.GetInt("connectedChecker") != 1) || EncryptedPlayerPrefs.GetInt("noLoginChecker") == 1)
			{
				this.gameDataLoad();
				saveLoadManager.bestScoreLoadDisk();
				StartCoroutine("load_IE");
			}
			else
			{
				GooglePlayConnection.ActionConnectionResultReceived += this.ActionConnectionResultReceived;
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
				this.loadStateIcon.spriteName = "icon_connecting";
			}
		}
		else
		{
			this.gameDataLoad();
			saveLoadManager.bestScoreLoadDisk();
			StartCoroutine("load_IE");
		}
	}

	private void achieveValueLabelSet()
	{
		this.achieveLabel[0].text = "PLAY GAME : " + gameManager.playGameCount.ToString();
		this.achieveLabel[1].text = "UNLOCK : " + gameManager.unLockCount.ToString();
	}

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		GooglePlayConnection.ActionConnectionResultReceived -= this.ActionConnectionResultReceived;
		// Local data is loaded first whatever the result, so the later steps start from the saved
		// values.
		this.gameDataLoad();
		if (result.IsSuccess)
		{
			// The parseConnect flag lets versionLoad.playerUpdate run only on the first successful
			// connection.
			if (EncryptedPlayerPrefs.GetInt("parseConnect") != 1)
			{
				versionLoad.playerUpdate();
				EncryptedPlayerPrefs.SetInt("parseConnect", 1);
			}
			EncryptedPlayerPrefs.SetInt("connectedChecker", 1);
			this.connectScoreLoad();
			// Setting connectChecker stops failLoad from starting its fallback load.
			this.connectChecker = true;
		}
		else
		{
			saveLoadManager.bestScoreLoadDisk();
			StartCoroutine("load_IE");
		}
	}

	private void gameDataLoad()
	{
		saveLoadManager.startGameTimeLoad();
		// A positive start count means saved data exists and is loaded. Zero means a first run, so
		// default options and effect colours are written instead.
		if (gameManager.startGameTimes > 0)
		{
			saveLoadManager.starValueLoad();
			saveLoadManager.characterDataLoad();
			saveLoadManager.effectDataLoad();
			saveLoadManager.bgmOptionDataLoad();
			saveLoadManager.sfxOptionDataLoad();
			saveLoadManager.playCountLoad();
			saveLoadManager.googleAdCountLoad();
			saveLoadManager.portalStateLoad();
			saveLoadManager.vibrateOptionDataLoad();
			saveLoadManager.evalationLoad();
			saveLoadManager.earnStarLoad();
		}
		else
		{
			saveLoadManager.bgmOptionDataSave();
			saveLoadManager.sfxOptionDataSave();
			saveLoadManager.effectOptionDataSave();
			saveLoadManager.vibrateOptionDataSave();
			this.startEffectColorSet();
		}
		// The count is saved after the branch, so the branch sees the value as it was before this
		// start.
		saveLoadManager.startGameTimesSave();
		this.achieveValueLabelSet();
	}

	private void startEffectColorSet()
	{
		for (int i = 0; i < gameManager.saveEffectColor.Length; i++)
		{
			if (i == 0)
			{
				// Slot 0 gets a fixed reddish colour and every other slot gets white, and each
				// slot is saved as it is set.
				gameManager.saveEffectColor[i] = new Color(0.835f, 0.308f, 0.2666f, 1f);
			}
			else
			{
				gameManager.saveEffectColor[i] = Color.white;
			}
			saveLoadManager.effectColorDataSave(i);
		}
	}

	private void connectScoreLoad()
	{
		// With no signed-in player, the game falls back to disk scores and sets noLoginChecker, so
		// Start skips connecting on later launches.
		if (SA_Singleton<GooglePlayManager>.Instance.player == null)
		{
			saveLoadManager.bestScoreLoadDisk();
			StartCoroutine("load_IE");
			EncryptedPlayerPrefs.SetInt("noLoginChecker", 1);
		}
		else
		{
			this.loadStateIcon.spriteName = "icon_leaderLoad";
			GooglePlayManager.ActionLeaderboardsLoaded += this.OnLeaderBoardsLoaded;
			SA_Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
			this.progress += 0.03f;
		}
	}

	private void OnLeaderBoardsLoaded(GooglePlayResult result)
	{
		GooglePlayManager.ActionLeaderboardsLoaded -= this.OnLeaderBoardsLoaded;
		this.progress += 0.1f;
		if (result.IsSucceeded)
		{
			saveLoadManager.bestScoreLoadLeaderBoard();
		}
		else
		{
			saveLoadManager.bestScoreLoadDisk();
		}
		this.achieveLoad();
	}

	private void achieveLoad()
	{
		this.loadStateIcon.spriteName = "icon_achieveLoad";
		GooglePlayManager.ActionAchievementsLoaded += this.OnAchivmentsLoaded;
		SA_Singleton<GooglePlayManager>.Instance.loadAchievements();
		this.progress += 0.03f;
	}

	private void OnAchivmentsLoaded(GooglePlayResult result)
	{
		GooglePlayManager.ActionAchievementsLoaded -= this.OnAchivmentsLoaded;
		this.progress += 0.1f;
		if (result.IsSucceeded)
		{
			// googleSaveLoad stays 0 until a cloud snapshot has been loaded once. After that, the
			// local state is pushed to the cloud instead.
			if (EncryptedPlayerPrefs.GetInt("googleSaveLoad") == 0)
			{
				this.googleGameLoad();
			}
			else
			{
				saveLoadManager.instance.googleGameSave(false);
				StartCoroutine("load_IE");
			}
		}
		else
		{
			saveLoadManager.instance.googleGameSave(false);
			StartCoroutine("load_IE");
		}
	}

	private void googleGameLoad()
	{
		this.loadStateIcon.spriteName = "icon_googleLoad";
		this.progress += 0.1f;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += this.ActionGameSaveLoaded;
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName("StarSpace_SaveData");
	}

	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= this.ActionGameSaveLoaded;
		if (result.IsSucceeded)
		{
			// Only non-empty snapshot data is applied, but the flag below is still set so the
			// cloud load is not retried.
			if (result.Snapshot.stringData != string.Empty && result.Snapshot.stringData != null)
			{
				saveLoadManager.jsonDataLoad(result.Snapshot.stringData);
			}
			EncryptedPlayerPrefs.SetInt("googleSaveLoad", 1);
			this.achieveValueLabelSet();
			this.progress += 0.1f;
			StartCoroutine("load_IE");
		}
		else
		{
			this.progress += 0.1f;
			StartCoroutine("load_IE");
		}
	}

	private IEnumerator load_IE()
	{
		// On the full connected path, progress reaches 0.66 by this point (0.2 + 0.03 + 0.1 + 0.03
		// + 0.1 + 0.1 + 0.1).
		this.loadStateIcon.spriteName = "icon_gameLoad";
		ADManager.instance.bannerCreate();
		yield return new WaitForSeconds(1f);
		// The asynchronous scene load is created before loadSwitch is set, so Update never reads
		// async while it is unset.
		this.async = Application.LoadLevelAsync(1);
		this.loadSwitch = true;
	}

	private IEnumerator failLoad()
	{
		yield return new WaitForSeconds(8f);
		if (!this.connectChecker)
		{
			StartCoroutine("load_IE");
		}
	}

	private void Update()
	{
		this.loadingBar.fillAmount = this.progress;
		if (this.loadSwitch)
		{
			if (this.async.isDone)
			{
				this.loadingBar.fillAmount = 1f;
			}
			else
			{
				// The bar shows the scene-load progress plus the accumulated step progress. For
				// example, 0.3 + 0.66 gives 0.96.
				this.loadingBar.fillAmount = this.async.progress + this.progress;
			}
		}
	}

	public static loadGame instance;

	public UISprite loadingBar;

	private AsyncOperation async;

	private bool loadSwitch;

	private float progress;

	public GameObject company;

	public GameObject loadingGuide;

	public UISprite loadStateIcon;

	public UILabel[] achieveLabel;

	private bool connectChecker;
}
