/*
 * Wraps the Google Play plugin singletons behind index-based calls for connection, leaderboards,
 * achievements and events, and lives across scene loads. Awake fills the event and achievement ID
 * tables, which the methods that take an index look up. Connection and leaderboard loading are
 * asynchronous: each request subscribes a handler to a plugin event, and that handler unsubscribes
 * itself as its first step, so it runs once per request. A successful message-style connect writes
 * the connectedChecker and noLoginChecker flags, which the loading scene reads on the next start.
 * Opening the leaderboard or achievement screens while disconnected shows a connection guide
 * instead.
 */
using System;
using UnityEngine;


public class googlePlayManager : MonoBehaviour
{
	private void Awake()
	{
		// Exposes this component through the static instance, so other scripts reach it as
		// googlePlayManager.instance.
		instance = GetComponent<googlePlayManager>();
		DontDestroyOnLoad(gameObject);
		// Fills event slots 0-3 and achievement slots 0-19, matching the array sizes declared
		// below.
		this.EVENT_ID[0] = "YOUR_EVENT_ID_0";
		this.EVENT_ID[1] = "YOUR_EVENT_ID_1";
		this.EVENT_ID[2] = "YOUR_EVENT_ID_2";
		this.EVENT_ID[3] = "YOUR_EVENT_ID_3";
		this.ACHIEVE_ID[0] = "YOUR_ACHIEVEMENT_ID_0";
		this.ACHIEVE_ID[1] = "YOUR_ACHIEVEMENT_ID_1";
		this.ACHIEVE_ID[2] = "YOUR_ACHIEVEMENT_ID_2";
		this.ACHIEVE_ID[3] = "YOUR_ACHIEVEMENT_ID_3";
		this.ACHIEVE_ID[4] = "YOUR_ACHIEVEMENT_ID_4";
		this.ACHIEVE_ID[5] = "YOUR_ACHIEVEMENT_ID_5";
		this.ACHIEVE_ID[6] = "YOUR_ACHIEVEMENT_ID_6";
		this.ACHIEVE_ID[7] = "YOUR_ACHIEVEMENT_ID_7";
		this.ACHIEVE_ID[8] = "YOUR_ACHIEVEMENT_ID_8";
		this.ACHIEVE_ID[9] = "YOUR_ACHIEVEMENT_ID_9";
		this.ACHIEVE_ID[10] = "YOUR_ACHIEVEMENT_ID_10";
		this.ACHIEVE_ID[11] = "YOUR_ACHIEVEMENT_ID_11";
		this.ACHIEVE_ID[12] = "YOUR_ACHIEVEMENT_ID_12";
		this.ACHIEVE_ID[13] = "YOUR_ACHIEVEMENT_ID_13";
		this.ACHIEVE_ID[14] = "YOUR_ACHIEVEMENT_ID_14";
		this.ACHIEVE_ID[15] = "YOUR_ACHIEVEMENT_ID_15";
		this.ACHIEVE_ID[16] = "YOUR_ACHIEVEMENT_ID_16";
		this.ACHIEVE_ID[17] = "YOUR_ACHIEVEMENT_ID_17";
		this.ACHIEVE_ID[18] = "YOUR_ACHIEVEMENT_ID_18";
		this.ACHIEVE_ID[19] = "YOUR_ACHIEVEMENT_ID_19";
	}

	public void gpConnect()
	{
		// The handler must be attached before Connect, so that a result raised during the call is
		// not missed.
		GooglePlayConnection.ActionConnectionResultReceived += this.ActionConnectionResultReceived;
		SA_Singleton<GooglePlayConnection>.Instance.Connect();
	}

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		// Loads scene 1 whether or not the connection succeeded.
		GooglePlayConnection.ActionConnectionResultReceived -= this.ActionConnectionResultReceived;
		Application.LoadLevel(1);
	}

	public void gpConnectMessage()
	{
		GooglePlayConnection.ActionConnectionResultReceived += this.ActionConnectionResultReceivedMessage;
		SA_Singleton<GooglePlayConnection>.Instance.Connect();
	}

	private void ActionConnectionResultReceivedMessage(GooglePlayConnectionResult result)
	{
		GooglePlayConnection.ActionConnectionResultReceived -= this.ActionConnectionResultReceivedMessage;
		if (result.IsSuccess)
		{
			// Marks that a connection has succeeded and clears the no-login opt-out, so the
			// loading scene tries to connect on later starts.
			EncryptedPlayerPrefs.SetInt("connectedChecker", 1);
			EncryptedPlayerPrefs.SetInt("noLoginChecker", 0);
		}
		else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			AndroidMessage.Create("구글계정연결실패", "네트워크연결이 잘 되어있는지 확인해주세요.");
		}
		else
		{
			AndroidMessage.Create("Fail", "Can't connect to GooglePlayService.\nPlease check the network.");
		}
	}

	public bool connectCheckState()
	{
		return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
	}

	/// <summary>
	/// Reports whether the current player's all-time friends score on the main board is loaded,
	/// which leaderboardShow uses to decide whether a load is needed first.
	/// </summary>
	public bool leaderBoardScoreState()
	{
		return SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS) != null;
	}

	/// <summary>
	/// Maps id 0-4 to boards 1, 3, 4, 5 and 6. Board 2 has no id here, and any other id returns 0
	/// without reading a board.
	/// </summary>
	public long leaderboardScoreGet(int id)
	{
		long result = 0L;
		if (id == 0)
		{
			result = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore;
		}
		else if (id == 1)
		{
			result = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID_3).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore;
		}
		else if (id == 2)
		{
			result = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID_4).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore;
		}
		else if (id == 3)
		{
			result = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID_5).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore;
		}
		else if (id == 4)
		{
			result = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID_6).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS).LongScore;
		}
		return result;
	}

	/// <summary>
	/// Reads the player's rank from the global collection, whereas the score getters read the
	/// friends collection.
	/// </summary>
	public int leaderboardRankGet()
	{
		return SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).Rank;
	}

	/// <summary>
	/// Each submitScore variant sends to one fixed board: this one to board 1, and _2 through _6 to
	/// boards 2 through 6.
	/// </summary>
	public void submitScore(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID, score);
	}

	public void submitScore_2(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID_2, score);
	}

	public void submitScore_3(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID_3, score);
	}

	public void submitScore_4(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID_4, score);
	}

	public void submitScore_5(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID_5, score);
	}

	public void submitScore_6(long score)
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID_6, score);
	}

	public void leaderboardShow()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			// If the score is already present, the UI opens immediately. Otherwise the boards are
			// loaded first, and the callback opens the UI.
			if (this.leaderBoardScoreState())
			{
				SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
			}
			else
			{
				GooglePlayManager.ActionLeaderboardsLoaded += this.OnLeaderBoardsLoadedShow;
				SA_Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
			}
		}
		else
		{
			UIManager.instance.GPSConnectGuideOn();
		}
	}

	private void OnLeaderBoardsLoadedShow(GooglePlayResult result)
	{
		GooglePlayManager.ActionLeaderboardsLoaded -= this.OnLeaderBoardsLoadedShow;
		// On success, the best scores are pulled from the boards and then written to disk slots
		// 0-4 in the same order as leaderboardScoreGet's ids, before the labels are refreshed.
		if (result.isSuccess)
		{
			saveLoadManager.bestScoreLoadLeaderBoard();
			saveLoadManager.bestScoreDiskSave(gameManager.bestScore, 0);
			saveLoadManager.bestScoreDiskSave(gameManager.infiniteBestScore, 1);
			saveLoadManager.bestScoreDiskSave(gameManager.timingBestScore, 2);
			saveLoadManager.bestScoreDiskSave(gameManager.colorBestScore, 3);
			saveLoadManager.bestScoreDiskSave(gameManager.repeatBestScore, 4);
			mainController.instance.labelSet();
		}
		// The leaderboard UI opens even when the load failed.
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
	}

	public void achievementShow()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}
		else
		{
			UIManager.instance.GPSConnectGuideOn();
		}
	}

	/// <summary>
	/// Indexes the plugin's loaded achievement list by position, not the ACHIEVE_ID table, so the
	/// index meaning depends on the plugin's list order.
	/// </summary>
	public string achievementGetID(int index)
	{
		return SA_Singleton<GooglePlayManager>.Instance.Achievements[index].Id;
	}

	public string achievementGetName(int index)
	{
		return SA_Singleton<GooglePlayManager>.Instance.Achievements[index].Name;
	}

	/// <summary>
	/// Returns true only for the unlocked state; every other state returns false.
	/// </summary>
	public bool achievementStateGet(int index)
	{
		return SA_Singleton<GooglePlayManager>.Instance.GetAchievement(this.ACHIEVE_ID[index]).State == GPAchievementState.STATE_UNLOCKED;
	}

	public void unlockAchievementUpdate(int index)
	{
		SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(this.ACHIEVE_ID[index]);
	}

	/// <summary>
	/// Adds step to an incremental achievement, whereas unlockAchievementUpdate unlocks one
	/// outright.
	/// </summary>
	public void IncrementAchievementUpdate(int index, int step)
	{
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(this.ACHIEVE_ID[index], step);
	}

	public void submitEvent(int index, int count)
	{
		SA_Singleton<GooglePlayEvents>.Instance.SumbitEvent(this.EVENT_ID[index], count);
	}

	/// <summary>
	/// Returns false only for NotReachable. Any other reachability value keeps the initial true.
	/// </summary>
	public bool networkCheck()
	{
		bool result = true;
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			result = true;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			result = true;
		}
		else if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			result = false;
		}
		return result;
	}

	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID_1";

	private const string LEADERBOARD_ID_2 = "YOUR_LEADERBOARD_ID_2";

	private const string LEADERBOARD_ID_3 = "YOUR_LEADERBOARD_ID_3";

	private const string LEADERBOARD_ID_4 = "YOUR_LEADERBOARD_ID_4";

	private const string LEADERBOARD_ID_5 = "YOUR_LEADERBOARD_ID_5";

	private const string LEADERBOARD_ID_6 = "YOUR_LEADERBOARD_ID_6";

	private const string LEADERBOARD_NAME = "BestScore";

	public static googlePlayManager instance;

	public static bool connectIsSuccess;

	/// <summary>
	/// Indexed by submitEvent with indexes 0-3.
	/// </summary>
	private string[] EVENT_ID = new string[4];

	/// <summary>
	/// Indexed by the achievement methods with indexes 0-19.
	/// </summary>
	private string[] ACHIEVE_ID = new string[20];
}
