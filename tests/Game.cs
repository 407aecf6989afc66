// Drives the example's scenes as a person would: each test launches the game anew (statics as in a new
// process, prefs and Parse rows in a temporary folder), then types the example's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	static readonly string dir = Path.Combine(Path.GetTempPath(), "game_tests_" + Environment.ProcessId);
	public static string prefsFile { get { return Path.Combine(dir, "prefs.json"); } }
	public static string rowsFile { get { return Path.Combine(dir, "rows.json"); } }
	static string accountFile { get { return Path.Combine(dir, "play.json"); } }
	static StringWriter output;
	static Dictionary<FieldInfo, object> initial;

	static object copy(object value){
		Array array = value as Array;
		return array == null ? value : array.Clone();
	}

	// freshSave false keeps the prefs file, as a second launch on the same phone; keepAccount, a new phone.
	public static void Launch(bool freshSave = true, string network = "on", string language = "English", bool company = false, string rows = "{}", bool toMenu = true, bool keepAccount = false){
		Directory.CreateDirectory(dir);
		if(freshSave)	File.Delete(prefsFile);
		if(freshSave && !keepAccount)	File.Delete(accountFile);
		File.WriteAllText(rowsFile, rows);
		Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
		Environment.SetEnvironmentVariable("GAME_PARSE_ROWS", rowsFile);
		Environment.SetEnvironmentVariable("GAME_PLAY", accountFile);
		Environment.SetEnvironmentVariable("GAME_NETWORK", network);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Host.Reset();
		GooglePlayConnection.Reset();
		// The game's statics go back to the values they had when the test process began.
		if(initial == null){
			initial = new Dictionary<FieldInfo, object>();
			foreach(Type type in typeof(gameManager).Assembly.GetTypes()){
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)){
					if(!type.ContainsGenericParameters && !field.IsLiteral && !field.IsInitOnly)	initial[field] = copy(field.GetValue(null));
				}
			}
		}
		foreach(KeyValuePair<FieldInfo, object> field in initial){
			field.Key.SetValue(null, copy(field.Value));
		}
		output = new StringWriter();
		Console.SetOut(output);
		UnityEngine.Random.InitState(7);
		Program.Setup(company);
		Host.LoadScene(0);
		for(int i = 0; toMenu && i < 60 * 12 && Host.loadedScene != 1; i++){
			Host.Step();
		}
		if(toMenu){
			Assert.Equal(1, Host.loadedScene);
			Host.Run(0.1f);
		}
	}

	public static void Do(params string[] commands){
		foreach(string command in commands){
			Program.Command(command);
		}
	}

	// Everything printed since the last call.
	public static string Printed(){
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	public static string Shown(){
		Printed();
		Do("show");
		return Printed();
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Text(string name){
		return Find<UILabel>(name).text;
	}

	public static fuelRocket rocket { get { return gameManager.currentCharacter.GetComponent<fuelRocket>(); } }

	public static bool headingRight { get { return gameManager.currentCharacter.transform.rotation.eulerAngles.z > 180; } }

	// Plays like a person: taps to turn back before the rocket leaves the band around centre.
	public static void Fly(float seconds, float centre = 0, float band = 12){
		for(float t = 0; t < seconds && gameManager.currentCharacter != null; t += 1 / 60f){
			float x = gameManager.currentCharacter.transform.position.x;
			if(gameManager.gamePlaying && ((headingRight && x > centre + band) || (!headingRight && x < centre - band))){
				Do("tap");
				t += 1 / 60f;
			}
			else{
				Host.Step();
			}
		}
	}

	// Runs frames until the condition holds (at most the given seconds); false if it never did.
	public static bool Until(Func<bool> condition, float seconds){
		for(int i = 0; i < seconds * 60; i++){
			if(condition())	return true;
			Host.Step();
		}
		return condition();
	}

	public static void Place(float x, float y){
		gameManager.currentCharacter.transform.position = new Vector3(x, y, 0);
	}
}
