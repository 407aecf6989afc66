// Stand-in for the Android Native Audio plug-in: a sound pool that hands out file and stream ids, no sound.
using System.Collections.Generic;

public static class AndroidNativeAudio
{
	static readonly List<string> files = new List<string>();
	static int streams;
	public static int poolSize, lastPlayed = -1;

	public static void makePool(int maxStreams) { poolSize = maxStreams; }

	public static int load(string audioFile, bool usePersistentDataPath = false)
	{
		int i = files.IndexOf(audioFile);
		if (i < 0) { files.Add(audioFile); i = files.Count - 1; }
		return i;
	}

	public static int play(int fileID, float leftVolume = 1f, float rightVolume = -1f, int priority = 1, int loop = 0, float rate = 1f)
	{
		lastPlayed = fileID;
		return ++streams;
	}
}
