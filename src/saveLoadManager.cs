/*
 * Stores every persistent game value in EncryptedPlayerPrefs, one key per value, with array items
 * keyed by name plus index. It moves these values between disk and the static fields of
 * gameManager, soundManager, optionController, UIManager, ADManager, portalManager and
 * evaluationController: load methods overwrite the statics from disk, and save methods write one
 * group of statics back. For the cloud, googleGameSave packs the same statics into one saveData
 * JSON snapshot, and jsonDataLoad unpacks such JSON, keeps the higher best score per mode and then
 * rewrites every disk key. The array loads and saves assume the static arrays already exist at
 * their final length.
 */
using UnityEngine;

// Every saved value, one EncryptedPlayerPrefs key each (arrays: key + index), and the cloud save JSON.
public class saveLoadManager : MonoBehaviour {
	public static saveLoadManager instance;

	/// <summary>
	/// JsonUtility matches fields by name, so renaming a field here stops older cloud JSON from
	/// filling it.
	/// </summary>
	[System.Serializable]
	public class saveData {
		public int starValue, earnStar, selectCharacterID, selectEffectID, playGameCount, unLockCount, evaluationCount, rewardAdCount, evaluationChecker;
		public float effectSize, effectDistance;
		public bool[] characterOwn, effectOwn, portalLockState;
		public int[] characterNewValue, effectNewValue, portalScore;
		public float[] effectColor;
		public long[] bestScore;
	}

	void Awake(){
		instance = GetComponent<saveLoadManager>();
		DontDestroyOnLoad(gameObject);
	}

	static void setInt(string key, int value){
		EncryptedPlayerPrefs.SetInt(key, value);
	}

	static int getInt(string key){
		return EncryptedPlayerPrefs.GetInt(key);
	}

	static void setBool(string key, bool value){
		setInt(key, value ? 1 : 0);
	}

	/// <summary>
	/// Booleans are stored as 1 or 0 and only 1 reads true; the default goes to GetInt as 1 or 0,
	/// so a key never saved reads as that default.
	/// </summary>
	static bool getBool(string key, bool defaultValue){
		return EncryptedPlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void startGameTimeLoad(){
		gameManager.startGameTimes = getInt("startGameTimes");
	}

	/// <summary>
	/// Adds one and saves in the same call, so every call counts another start.
	/// </summary>
	public static void startGameTimesSave(){
		gameManager.startGameTimes ++;
		setInt("startGameTimes", gameManager.startGameTimes);
	}

	public static void starValueLoad(){
		gameManager.starValue = getInt("starValue");
	}

	public static void starValueSave(){
		setInt("starValue", gameManager.starValue);
	}

	public static void earnStarLoad(){
		gameManager.collectedStarValue = getInt("earnStar");
	}

	public static void earnStarSave(){
		setInt("earnStar", gameManager.collectedStarValue);
	}

	public static void characterDataLoad(){
		for(int i = 0; i < gameManager.characterOwn.Length; i++){
			// Only item 0 defaults to owned, so a fresh install has just the first character;
			// effects below follow the same rule.
			gameManager.characterOwn[i] = getBool("characterOwn" + i, i == 0);
			gameManager.characterNewValue[i] = getInt("characterNew" + i);
		}
		gameManager.selectCharacterID = getInt("selectCharacter");
	}

	public static void characterDataSave(){
		for(int i = 0; i < gameManager.characterOwn.Length; i++){
			setBool("characterOwn" + i, gameManager.characterOwn[i]);
			setInt("characterNew" + i, gameManager.characterNewValue[i]);
		}
		setInt("selectCharacter", gameManager.selectCharacterID);
	}

	public static void effectDataLoad(){
		for(int i = 0; i < gameManager.effectOwn.Length; i++){
			gameManager.effectOwn[i] = getBool("effectOwn" + i, i == 0);
			gameManager.effectNewValue[i] = getInt("effectNew" + i);
			// A colour never saved reads as white, the shop's "not set" marker.
			float[] c = new float[4];
			for(int j = 0; j < 4; j++){
				c[j] = EncryptedPlayerPrefs.GetFloat("effectColor" + i + "_" + j, 1f);
			}
			gameManager.saveEffectColor[i] = new Color(c[0], c[1], c[2], c[3]);
		}
		gameManager.selectEffectID = getInt("selectEffect");
		// With nothing saved, the effect size reads 0.5 and the distance 0.4.
		gameManager.selectEffectSize = EncryptedPlayerPrefs.GetFloat("effectSize", 0.5f);
		gameManager.selectEffectDistance = EncryptedPlayerPrefs.GetFloat("effectDistance", 0.4f);
	}

	/// <summary>
	/// Each of these per-id saves writes only one slot; jsonDataLoad calls them for every id to
	/// rewrite them all.
	/// </summary>
	public static void effectBuyDataSave(int id){
		setBool("effectOwn" + id, gameManager.effectOwn[id]);
	}

	public static void effectNewDataSave(int id){
		setInt("effectNew" + id, gameManager.effectNewValue[id]);
	}

	/// <summary>
	/// Each channel has its own key, effectColor + id + "_" + 0 to 3 for r, g, b and a, so effect
	/// 2's red is stored under effectColor2_0.
	/// </summary>
	public static void effectColorDataSave(int id){
		Color color = gameManager.saveEffectColor[id];
		float[] c = {color.r, color.g, color.b, color.a};
		for(int j = 0; j < 4; j++){
			EncryptedPlayerPrefs.SetFloat("effectColor" + id + "_" + j, c[j]);
		}
	}

	public static void effectSelectDataSave(int id){
		setInt("selectEffect", id);
	}

	public static void effectOptionDataSave(){
		EncryptedPlayerPrefs.SetFloat("effectSize", gameManager.selectEffectSize);
		EncryptedPlayerPrefs.SetFloat("effectDistance", gameManager.selectEffectDistance);
	}

	public static void bgmOptionDataLoad(){
		soundManager.bgmOptionState = getBool("bgmOption", true);
	}

	public static void bgmOptionDataSave(){
		setBool("bgmOption", soundManager.bgmOptionState);
	}

	public static void sfxOptionDataLoad(){
		soundManager.sfxOptionState = getBool("sfxOption", true);
	}

	public static void sfxOptionDataSave(){
		setBool("sfxOption", soundManager.sfxOptionState);
	}

	public static void vibrateOptionDataLoad(){
		optionController.vibrateState = getBool("vibrateOption", true);
	}

	public static void vibrateOptionDataSave(){
		setBool("vibrateOption", optionController.vibrateState);
	}

	public static void playCountLoad(){
		gameManager.playGameCount = getInt("playGameCount");
		gameManager.unLockCount = getInt("unLockCount");
		UIManager.evaluationCount = getInt("evaluationCount");
	}

	public static void playCountSave(){
		setInt("playGameCount", gameManager.playGameCount);
		setInt("unLockCount", gameManager.unLockCount);
		setInt("evaluationCount", UIManager.evaluationCount);
	}

	public static void googleAdCountLoad(){
		ADManager.rewardAdCount = getInt("rewardAdCount");
	}

	public static void googleAdCountSave(){
		setInt("rewardAdCount", ADManager.rewardAdCount);
	}

	public static void portalStateLoad(){
		for(int i = 0; i < portalManager.portalLockState.Length; i++){
			// A portal never saved reads as false with a score of 0.
			portalManager.portalLockState[i] = getBool("portalLock" + i, false);
			portalManager.portalScore[i] = getInt("portalScore" + i);
		}
	}

	public static void portalStateSave(){
		for(int i = 0; i < portalManager.portalLockState.Length; i++){
			setBool("portalLock" + i, portalManager.portalLockState[i]);
			setInt("portalScore" + i, portalManager.portalScore[i]);
		}
	}

	public static void evalationLoad(){
		evaluationController.evaluationChecker = getInt("evaluationChecker");
	}

	public static void evalationSave(){
		setInt("evaluationChecker", evaluationController.evaluationChecker);
	}

	// Best scores by mode 0-4; longs are stored as strings.
	static long[] bestScores(){
		// The array index is the mode number. bestScoresSet, the bestScore + mode disk keys and
		// the leaderboard index all use this same order.
		return new long[]{gameManager.bestScore, gameManager.infiniteBestScore, gameManager.timingBestScore, gameManager.colorBestScore, gameManager.repeatBestScore};
	}

	static void bestScoresSet(long[] b){
		gameManager.bestScore = b[0];
		gameManager.infiniteBestScore = b[1];
		gameManager.timingBestScore = b[2];
		gameManager.colorBestScore = b[3];
		gameManager.repeatBestScore = b[4];
	}

	static long bestScoreDisk(int mode){
		long score;
		// When the string is missing or does not parse, TryParse leaves score at 0, so an unsaved
		// mode reads 0.
		long.TryParse(EncryptedPlayerPrefs.GetString("bestScore" + mode), out score);
		return score;
	}

	public static void bestScoreLoadDisk(){
		long[] b = new long[5];
		for(int i = 0; i < 5; i++){
			b[i] = bestScoreDisk(i);
		}
		bestScoresSet(b);
	}

	// Needs the leaderboards loaded (googlePlayManager reads the cached scores).
	public static void bestScoreLoadLeaderBoard(){
		long[] b = new long[5];
		for(int i = 0; i < 5; i++){
			// Takes the higher of disk and leaderboard for each mode and writes it back to disk:
			// disk 300 and board 450 both end as 450.
			b[i] = System.Math.Max(bestScoreDisk(i), googlePlayManager.instance.leaderboardScoreGet(i));
			bestScoreDiskSave(b[i], i);
		}
		bestScoresSet(b);
	}

	public static void bestScoreDiskSave(long score, int mode){
		EncryptedPlayerPrefs.SetString("bestScore" + mode, score.ToString());
	}

	/// <summary>
	/// Fills saveData from the live statics and writes it as one snapshot named StarSpace_SaveData.
	/// The arrays are assigned directly and serialised at once; showMessage only adds the
	/// confirmation popup.
	/// </summary>
	public void googleGameSave(bool showMessage){
		saveData d = new saveData();
		d.starValue = gameManager.starValue;
		d.earnStar = gameManager.collectedStarValue;
		d.selectCharacterID = gameManager.selectCharacterID;
		d.selectEffectID = gameManager.selectEffectID;
		d.playGameCount = gameManager.playGameCount;
		d.unLockCount = gameManager.unLockCount;
		d.evaluationCount = UIManager.evaluationCount;
		d.rewardAdCount = ADManager.rewardAdCount;
		d.evaluationChecker = evaluationController.evaluationChecker;
		d.effectSize = gameManager.selectEffectSize;
		d.effectDistance = gameManager.selectEffectDistance;
		d.characterOwn = gameManager.characterOwn;
		d.characterNewValue = gameManager.characterNewValue;
		d.effectOwn = gameManager.effectOwn;
		d.effectNewValue = gameManager.effectNewValue;
		d.portalLockState = portalManager.portalLockState;
		d.portalScore = portalManager.portalScore;
		d.bestScore = bestScores();
		// Effect colours are flattened four floats per effect in r, g, b, a order, so effect 1
		// fills effectColor[4] to [7].
		d.effectColor = new float[gameManager.saveEffectColor.Length * 4];
		for(int i = 0; i < gameManager.saveEffectColor.Length; i++){
			Color c = gameManager.saveEffectColor[i];
			d.effectColor[i * 4] = c.r;
			d.effectColor[i * 4 + 1] = c.g;
			d.effectColor[i * 4 + 2] = c.b;
			d.effectColor[i * 4 + 3] = c.a;
		}
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("StarSpace_SaveData", JsonUtility.ToJson(d));
		if(showMessage){
			AndroidMessage.Create("Google Play", "Game saved.");
		}
	}

	static void copy<T>(T[] from, T[] to){
		// Copies exactly to.Length items, so the live arrays keep their size. from must hold at
		// least that many or Array.Copy throws, and extra items in from are dropped.
		System.Array.Copy(from, to, to.Length);
	}

	/// <summary>
	/// Replaces the live statics with the values in the cloud JSON, then writes every group back to
	/// disk so the next start loads the cloud state. The saves read the statics, so they must come
	/// after the values are applied.
	/// </summary>
	public static void jsonDataLoad(string json){
		saveData d = JsonUtility.FromJson<saveData>(json);
		gameManager.starValue = d.starValue;
		gameManager.collectedStarValue = d.earnStar;
		gameManager.selectCharacterID = d.selectCharacterID;
		gameManager.selectEffectID = d.selectEffectID;
		gameManager.playGameCount = d.playGameCount;
		gameManager.unLockCount = d.unLockCount;
		UIManager.evaluationCount = d.evaluationCount;
		ADManager.rewardAdCount = d.rewardAdCount;
		evaluationController.evaluationChecker = d.evaluationChecker;
		gameManager.selectEffectSize = d.effectSize;
		gameManager.selectEffectDistance = d.effectDistance;
		copy(d.characterOwn, gameManager.characterOwn);
		copy(d.characterNewValue, gameManager.characterNewValue);
		copy(d.effectOwn, gameManager.effectOwn);
		copy(d.effectNewValue, gameManager.effectNewValue);
		copy(d.portalLockState, portalManager.portalLockState);
		copy(d.portalScore, portalManager.portalScore);
		for(int i = 0; i < gameManager.saveEffectColor.Length; i++){
			// Reverses the flattening in googleGameSave: effect i takes effectColor[i*4] to
			// [i*4+3].
			gameManager.saveEffectColor[i] = new Color(d.effectColor[i * 4], d.effectColor[i * 4 + 1], d.effectColor[i * 4 + 2], d.effectColor[i * 4 + 3]);
		}
		// A best score never goes down: the cloud's counts only where it is higher.
		long[] b = bestScores();
		for(int i = 0; i < 5; i++){
			// For example, a local 800 and a cloud 500 keep 800, while a local 0 and a cloud 500
			// become 500.
			b[i] = System.Math.Max(b[i], d.bestScore[i]);
		}
		bestScoresSet(b);

		starValueSave();
		earnStarSave();
		characterDataSave();
		// The effect saves take one id each, so every effect slot is written here one by one.
		for(int i = 0; i < gameManager.effectOwn.Length; i++){
			effectBuyDataSave(i);
			effectNewDataSave(i);
			effectColorDataSave(i);
		}
		effectSelectDataSave(gameManager.selectEffectID);
		effectOptionDataSave();
		playCountSave();
		googleAdCountSave();
		portalStateSave();
		evalationSave();
		// Writes the merged best scores, not the cloud's, so disk matches the statics set above.
		for(int i = 0; i < 5; i++){
			bestScoreDiskSave(b[i], i);
		}
	}
}
