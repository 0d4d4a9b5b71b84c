/*
 * The host's commands (see README): each applies a person's input, runs frames, and tells what
 * changed: the loaded scene, what OnGUI drew, the active plane buttons and Debug lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Session
{
	/// <summary>
	/// These fields hold the last reported scene, GUI text and button list, and output shows only
	/// what differs from them. scene starts null, so the first frame reports the loaded scene.
	/// </summary>
	string scene;
	string gui = "";
	string buttons = "";
	readonly StringBuilder output = new StringBuilder();

	/// <summary>Clears the engine and loads the first scene, as starting the game does.</summary>
	public static Session Start()
	{
		Engine.Reset();
		// Paused is cleared before the first scene loads, so a new session does not start paused.
		Game.Inst.Paused = false;
		Scenes.Register();
		Engine.LoadScene("MenuScreen");
		return new Session();
	}

	public string Run(string line)
	{
		output.Clear();
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # print nothing and run no frame.
		if (w.Length == 0 || w[0].StartsWith("#"))
			return "";
		// Everything after the command word is the argument, so "click PauseMenu/btn_play" looks
		// up PauseMenu/btn_play.
		string arg = w.Length > 1 ? string.Join(" ", w.Skip(1)) : "";
		GameObject target = null;
		if (w[0] == "click" || w[0] == "over" || w[0] == "out" || w[0] == "aim" || w[0] == "show") {
			target = GameObject.Find(arg);
			// These commands stop here, with no frame and no report, when no active object
			// matches.
			if (target == null)
				return "no active object " + arg + "\n";
		}
		switch (w[0]) {
		case "frames":
			// frames 0 runs no frame but still reports.
			for (int i = int.Parse(arg); i > 0; i--)
				Frame();
			break;
		case "click":
			// These are the four messages of a full click, in order, followed by a single frame.
			foreach (string message in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUpAsButton", "OnMouseExit" })
				target.SendMessage(message, null);
			Frame();
			break;
		case "over":
		case "out":
			target.SendMessage(w[0] == "over" ? "OnMouseEnter" : "OnMouseExit", null);
			Frame();
			break;
		case "tap":
			Input.Tap(Number(w[1]), Number(w[2]));
			Frame();
			break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			Frame();
			break;
		case "aim":
			// The object's world position is projected through the main camera and set as the
			// mouse position.
			Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
			Input.mousePosition = new Vector3(p.x, p.y, 0);
			Frame();
			break;
		case "hold":
			Input.PressButton(arg);
			Frame();
			break;
		case "release":
			Input.ReleaseButton(arg);
			Frame();
			break;
		case "axis":
			Input.SetAxis(w[1], Number(w[2]));
			Frame();
			break;
		case "key":
			Input.PressAnyKey();
			Frame();
			break;
		case "platform":
			// platform and show run no frame. An unknown platform name makes Enum.Parse throw.
			Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg);
			break;
		case "show":
			Show(target);
			break;
		default:
			return "unknown command: " + w[0] + "\n";
		}
		// Every command that ran reports, show and platform included.
		Report();
		return output.ToString();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Frame()
	{
		Engine.Frame();
		// Debug lines are printed and cleared after each frame, so with frames 5 each line appears
		// under the frame that wrote it.
		foreach (string log in Engine.Log)
			output.AppendLine("debug: " + log);
		Engine.Log.Clear();
		if (Engine.LoadedScene != scene)
			output.AppendLine("scene: " + (scene = Engine.LoadedScene));
	}

	void Report()
	{
		// Outlined text is the same draw repeated a pixel or so apart: the last of such a run stands.
		var drawn = GUI.Drawn;
		// Draw i is kept only if it is the last draw or the next draw is not its outline. For
		// example, draws of the same text at x 100, 101 and 102 leave only the one at 102.
		string now = string.Concat(drawn.Where((d, i) => i + 1 == drawn.Count || !Outline(d, drawn[i + 1])).Select(d => "  " + d + "\n"));
		if (AudioSource.Heard.Count > 0)
			output.AppendLine("heard: " + string.Join(", ", AudioSource.Heard));
		AudioSource.Heard.Clear();
		if (now != gui)
			output.Append("gui:\n" + (gui = now));
		// These are the names of each GUIPlaneButton on an active object, in the order found.
		string active = string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(GUIPlaneButton)).Select(b => b.name));
		if (active != buttons)
			output.AppendLine("buttons: " + (buttons = active));
	}

	static bool Outline(GUIItem a, GUIItem b)
	{
		// Two draws count as an outline pair when kind, text, style and texture match and they lie
		// within 3 pixels in both x and y.
		return a.kind + a.text + a.style == b.kind + b.text + b.style && a.texture == b.texture && Math.Abs(a.rect.x - b.rect.x) <= 3 && Math.Abs(a.rect.y - b.rect.y) <= 3;
	}

	static string Describe(Texture t) { return t.name + " " + t.width + "x" + t.height; }

	void Show(GameObject go)
	{
		Transform t = go.transform;
		output.AppendLine(go.name + (go.activeSelf ? " active" : " inactive") + " at " + t.position + " scale " + t.localScale);
		if (go.renderer != null)
			output.AppendLine("  renderer " + (go.renderer.enabled ? "on" : "off") + ", alpha " + go.renderer.material.color.a.ToString("0.##", CultureInfo.InvariantCulture) + ", texture " + (go.renderer.material.mainTexture == null ? "none" : Describe(go.renderer.material.mainTexture)));
		foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
			output.AppendLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
	}
}
