// Stand-in for the Google Play services and Android dialogs plug-in: sign-in and events for the run; the
// account's leaderboard bests, achievement states and saved games in one JSON file (GooglePlayAccount);
// dialogs printed and answered by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public enum GPConnectionState { STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING }
public enum GPBoardTimeSpan { ALL_TIME, WEEK, TODAY }
public enum GPCollectionType { GLOBAL, FRIENDS }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }
public enum AndroidDialogResult { YES, NO, CLOSED }

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}

	protected void Later(Action answer) { StartCoroutine(LaterCo(answer)); }
	static IEnumerator LaterCo(Action answer) { yield return null; answer(); }
	protected static bool connected => GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
}

// The player's account: { "bests": { board: score }, "achievements": { id: state }, "saves": { name: data } }.
public static class GooglePlayAccount
{
	public static string file;

	static JsonObject Part(JsonObject root, string part)
	{
		if (!(root[part] is JsonObject o)) root[part] = o = new JsonObject();
		return o;
	}

	static JsonObject Root() => File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject ?? new JsonObject() : new JsonObject();

	internal static JsonObject Read(string part) => Part(Root(), part);

	internal static void Write(string part, string key, JsonNode value)
	{
		JsonObject root = Root();
		Part(root, part)[key] = value;
		File.WriteAllText(file, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}
}

public class GooglePlayConnectionResult { public bool IsSuccess; }
public class GooglePlayResult { public bool IsSucceeded; public bool isSuccess => IsSucceeded; }
public class GooglePlayerTemplate { public string playerId; }
public class GPScore { public long LongScore; public int Rank; }
public class GPAchievement { public string Id, Name; public GPAchievementState State = GPAchievementState.STATE_REVEALED; public int CurrentSteps; }
public class GP_Snapshot { public string stringData = ""; }
public class GP_SpanshotLoadResult : GooglePlayResult { public GP_Snapshot Snapshot; }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public void Connect()
	{
		State = GPConnectionState.STATE_CONNECTING;
		Later(() =>
		{
			// Sign-in in this stub succeeds whenever the device has any network connection and
			// always reports the same player id; Google Play signs in a real account and can fail
			// even while online.
			bool ok = Application.internetReachability != NetworkReachability.NotReachable;
			State = ok ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
			GooglePlayManager.me = ok ? new GooglePlayerTemplate { playerId = "g01234567890" } : null;
			Console.WriteLine(ok ? "[google play] signed in" : "[google play] sign-in failed");
			ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = ok });
		});
	}

	public static void Reset()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		ActionConnectionResultReceived = null;
		GooglePlayManager.Clear();
		GooglePlayEvents.counts.Clear();
		GooglePlaySavedGamesManager.Clear();
		AndroidDialog.current = null;
	}
}

public class GPLeaderBoard
{
	public string Id;

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
	{
		if (!GooglePlayManager.boardsLoaded) return null;
		JsonNode best = GooglePlayAccount.Read("bests")[Id];
		// Rank is 1 whenever a best is stored and 0 otherwise, whereas Google Play returns the
		// player's actual position on the board.
		return new GPScore { LongScore = best == null ? 0 : (long)best, Rank = best == null ? 0 : 1 };
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	internal static GooglePlayerTemplate me;
	internal static bool boardsLoaded;
	static readonly List<GPAchievement> achievements = new List<GPAchievement>();
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded, ActionAchievementsLoaded;

	public GooglePlayerTemplate player => me;
	public List<GPAchievement> Achievements => achievements;

	internal static void Clear()
	{
		me = null;
		boardsLoaded = false;
		achievements.Clear();
		ActionLeaderboardsLoaded = ActionAchievementsLoaded = null;
	}

	public void SubmitScoreById(string id, long score)
	{
		if (!connected) return;
		JsonNode best = GooglePlayAccount.Read("bests")[id];
		if (best == null || score > (long)best) GooglePlayAccount.Write("bests", id, score);
	}

	public void LoadLeaderBoards()
	{
		Later(() =>
		{
			boardsLoaded |= connected;
			ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = connected });
		});
	}

	public void loadAchievements()
	{
		Later(() =>
		{
			if (connected) foreach (KeyValuePair<string, JsonNode> a in GooglePlayAccount.Read("achievements")) GetAchievement(a.Key).State = Enum.Parse<GPAchievementState>((string)a.Value);
			ActionAchievementsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = connected });
		});
	}

	public GPLeaderBoard GetLeaderBoard(string id) => new GPLeaderBoard { Id = id };

	public GPAchievement GetAchievement(string id)
	{
		GPAchievement a = achievements.Find(x => x.Id == id);
		if (a == null) achievements.Add(a = new GPAchievement { Id = id, Name = id });
		return a;
	}

	public void UnlockAchievementById(string id)
	{
		if (!connected) return;
		GetAchievement(id).State = GPAchievementState.STATE_UNLOCKED;
		GooglePlayAccount.Write("achievements", id, GPAchievementState.STATE_UNLOCKED.ToString());
	}

	/// <summary>
	/// Only adds to CurrentSteps and never writes them to the account file; on Google Play,
	/// reaching the total steps unlocks the achievement, which never happens here.
	/// </summary>
	public void IncrementAchievementById(string id, int steps) { if (connected) GetAchievement(id).CurrentSteps += steps; }

	public void ShowLeaderBoardsUI()
	{
		JsonObject bests = GooglePlayAccount.Read("bests");
		Console.WriteLine("[leaderboards] " + bests.Count + " boards");
		foreach (KeyValuePair<string, JsonNode> b in bests) Console.WriteLine("[leaderboards] " + b.Key + ": " + b.Value);
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("[achievements] " + achievements.Count + " achievements");
		foreach (GPAchievement a in achievements) Console.WriteLine("[achievements] " + a.Name + ": " + a.State);
	}
}

public class GooglePlayEvents : SA_Singleton<GooglePlayEvents>
{
	internal static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public void SumbitEvent(string id, int count)
	{
		if (!connected) return;
		int n;
		counts.TryGetValue(id, out n);
		counts[id] = n + count;
		Console.WriteLine("[event] " + id + " +" + count + " = " + counts[id]);
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;

	internal static void Clear() { ActionGameSaveLoaded = null; }
	public void CreateNewSnapshot(string name, string data) { if (connected) GooglePlayAccount.Write("saves", name, data); }

	public void LoadSpanshotByName(string name)
	{
		Later(() =>
		{
			GP_SpanshotLoadResult r = new GP_SpanshotLoadResult { IsSucceeded = connected };
			if (connected) r.Snapshot = new GP_Snapshot { stringData = (string)GooglePlayAccount.Read("saves")[name] ?? "" };
			ActionGameSaveLoaded?.Invoke(r);
		});
	}
}

public class AndroidDialog
{
	public static AndroidDialog current;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message)
	{
		Console.WriteLine("[dialog] " + title + ": " + message + " (answer yes|no)");
		return current = new AndroidDialog();
	}

	public void Answer(AndroidDialogResult result)
	{
		if (current == this) current = null;
		ActionComplete?.Invoke(result);
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Console.WriteLine("[message] " + title + ": " + message);
		return new AndroidMessage();
	}
}
