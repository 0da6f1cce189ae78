/*
 * Shared helpers that reset the game and read its state for every test; tests run one at a time
 * because they share the scene, PlayerPrefs, the console and these static fields.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as a new player would, through the example's scene building and frames.</summary>
static class Play
{
	/// <summary>
	/// Holds the console output since the last Fresh call; Count and the tests search it.
	/// </summary>
	public static StringWriter Log;

	public static void Fresh(string scene = "home")
	{
		// Destroys every root object, including those kept across scenes, so the next start has no
		// leftovers from the last test.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t && t.parent == null) UnityEngine.Object.Destroy(t.gameObject);
		PlayerPrefs.DeleteAll();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Log = new StringWriter();
		// Each Fresh gives the console a new writer, so log checks see only this test's lines.
		Console.SetOut(Log);
		Player.Start(scene);
	}

	public static T Root<T>() where T : SceneRootBase { return GameObject.Find("SceneRoot").GetComponent<T>(); }
	public static StorageColor Storage { get { return (StorageColor)Immortal<MasterChildBase>.GetInstance(); } }
	public static MasterManager Master { get { return Immortal<MasterManager>.GetInstance(); } }
	public static string Scene { get { return Application.loadedLevelName; } }
	/// <summary>
	/// Hidden panels are moved far up, so a local y under 1000 counts as shown.
	/// </summary>
	public static bool Shown(Component panel) { return panel.transform.localPosition.y < 1000; }
	public static bool Shown(GameObject panel) { return Shown(panel.transform); }
	public static string Messages { get { return string.Join("|", UnityEngine.Object.FindObjectsOfType<TopMessage>().Select(m => m.text.text)); } }
	/// <summary>
	/// Counts lines starting with the text, so longer lines with that prefix count as well.
	/// </summary>
	public static int Count(string logLine) { return Log.ToString().Split('\n').Count(l => l.StartsWith(logLine)); }
	/// <summary>
	/// A sound counts as played if its clone object exists in the scene.
	/// </summary>
	public static bool Sounded(string sound) { return GameObject.Find(sound + "(Clone)"); }
}
