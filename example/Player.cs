using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The frames and a person's input: one typed line is a tap, a click, a flick or a wait.</summary>
public static class Player
{
	public const float Frame = 1f / 30;
	// A tap, click or flick is followed by this much time, so that a panel it opens has slid in.
	const float Settle = 0.3f;

	public static void Start(string scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Frames(Settle);
	}

	/// <summary>Runs the frames of the given game time, one frame at the least.</summary>
	public static void Frames(float seconds)
	{
		float t = 0;
		do
		{
			Host.Step(Frame);
			t += Frame;
		} while (t < seconds - 1e-4f);
	}

	/// <summary>
	/// "wait SECONDS"; "flick DX DY"; "click NAME" (a Button's onClick); "[OBJECT.]METHOD [INT]" (sent
	/// to the object, the scene root when none is named, as the scene's buttons are wired).
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait")
		{
			Frames(float.Parse(words[1]));
			return;
		}
		if (words[0] == "flick")
		{
			Host.mousePosition = new Vector3(360, 640, 0);
			Host.mouseButton = true;
			Host.Step(Frame);
			Host.mousePosition = Host.mousePosition + new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
			Host.mouseButton = false;
		}
		else if (words[0] == "click")
		{
			Find(words[1]).GetComponent<Button>().onClick.Invoke();
		}
		else
		{
			int dot = words[0].LastIndexOf('.');
			GameObject target = Find(dot < 0 ? TallenorLibCore.SceneRootObjectName : words[0].Substring(0, dot));
			string method = words[0].Substring(dot + 1);
			if (words.Length > 1) target.SendMessage(method, int.Parse(words[1]));
			else target.SendMessage(method);
		}
		Frames(Settle);
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go) throw new ArgumentException("No active object named " + name);
		return go;
	}

	/// <summary>The loaded scene and what is on screen: each active Text, number display and beast (its direction, distance and frame's cell).</summary>
	public static string Screen()
	{
		List<string> shown = new List<string>();
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			Vector3 p = c.transform.position;
			if (Math.Abs(p.x) > 400 || Math.Abs(p.y) > 700) continue;
			if (c is Text text) shown.Add(c.name + "=" + text.text.Replace("\n", " "));
			if (c is Character beast) shown.Add(c.name + "=" + beast.direction + " " + (int)((RectTransform)c.transform).anchoredPosition3D.magnitude
				+ " uv " + c.GetComponent<RawImage>().uvRect.x + "," + c.GetComponent<RawImage>().uvRect.y);
			if (c is NumberDisplay number) shown.Add(c.name + "=" + string.Concat(number.Number.Where(i => i.color.a > 0).Select(i => i.overrideSprite ? i.overrideSprite.name : "")));
		}
		return "[" + Application.loadedLevelName + "] " + string.Join(" | ", shown);
	}
}
