/*
 * Holds global game state in a singleton created on first use: pause, time scale, and the window,
 * full-screen and GUI resolutions read from the XML resource GameData/resolutions. Paused drives
 * Time.timeScale, which BehaviourBase checks every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

[Serializable]
public class ResolutionDesc
{
	public string name;
	public int width;
	public int height;
	
	/// <summary>
	/// Squared distance between two resolutions; squaring in long keeps large differences from
	/// overflowing. For 1366x768 against 1280x720 it gives 86*86 + 48*48 = 9700.
	/// </summary>
	public long GetDifference(int w, int h) {
		long dx = w - width;
		long dy = h - height;
		return dx*dx + dy*dy;
	}
}

public class Game
{
	private static Game mInst = new Game ();

	private float mTimeScale;
	private bool mRun;
	
	private Dictionary<string, ResolutionDesc> mGUIResolutions;
	private ResolutionDesc mWindowResolution;
	private ResolutionDesc mFullscreenResolution;
	
	private Game ()
	{
		mRun = true;
		mTimeScale = 1.0f;
		
		XmlDocument doc = new XmlDocument ();
		
		TextAsset textAsset = (TextAsset)Resources.Load ("GameData/resolutions");
		doc.LoadXml (textAsset.text);
		
		// Entries named window and fullscreen must both exist; otherwise the indexer throws and
		// Game cannot be created.
		var main = ParseResolutions(doc, "/resolutions/resolution");
		
		mWindowResolution = main["window"];
		mFullscreenResolution = main["fullscreen"];
		
		mGUIResolutions = ParseResolutions (doc , "resolutions/gui/resolution");
		
		doc = null;
	}
	
	Dictionary<string, ResolutionDesc> ParseResolutions (XmlDocument doc, string xpath)
	{
		var ret = new Dictionary<string, ResolutionDesc>();
		XmlNodeList nodes = doc.SelectNodes (xpath);
		for (int i = 0; i < nodes.Count; i++) {
			XmlNode node = nodes [i];
			// Each node needs name, w and h attributes with integer sizes, and a repeated name
			// makes Add throw.
			string name = node.Attributes ["name"].Value;
			int width = int.Parse (node.Attributes ["w"].Value);
			int height = int.Parse (node.Attributes ["h"].Value);
			var res = new ResolutionDesc();
			res.name = name;
			res.width = width;
			res.height = height;
			
			ret.Add(res.name, res);
		}
		
		return ret;
	}

	public static Game Inst {
		get {
			return mInst;
		}
	}

	public bool Paused {
		get {
			return !mRun;
		}
		set {
			mRun = !value;
			Time.timeScale = mRun ? mTimeScale : 0;
		}
	}

	public float TimeScale {
		get {
			return mTimeScale;
		}
		set {
			// The value is only stored: the new scale reaches Time.timeScale the next time Paused
			// is set.
			mTimeScale = value;
		}
	}

	public bool TogglePause ()
	{
		Paused = !Paused;
		return Paused;
	}
	
	public void ToggleFullscreen ()
	{
		bool full = !Screen.fullScreen;
		int w = full ? mFullscreenResolution.width : mWindowResolution.width;
		int h = full ? mFullscreenResolution.height : mWindowResolution.height;
		
		Screen.SetResolution (w, h, full);
	}
	
	public ResolutionDesc[] GetGUIResolutions() {
		ResolutionDesc[] ret = new ResolutionDesc[mGUIResolutions.Count];
		mGUIResolutions.Values.CopyTo(ret, 0);
		return ret;
	}
}
