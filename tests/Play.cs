using System.Collections.Generic;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the start's scenes as a player does: clicks, typed text, keys and frames.
public static class Play
{
	static bool registered;

	// a fresh game at the main menu, as after the splash
	public static void Menu ()
	{
		Host.Reset();
		Host.Seed(1);
		UnityEngine.Screen.width = 1280;
		UnityEngine.Screen.height = 720;
		if (!registered) { Scenes.Register(); registered = true; }
		// a fresh start of the game: GLOBALS' statics as the process begins
		foreach (System.Reflection.FieldInfo f in typeof(GLOBALS).GetFields())
			if (f.IsStatic && f.FieldType == typeof(bool)) f.SetValue(null, false);
		GLOBALS.player = null;
		Host.LoadScene("MainMenu");
		Host.Step();
	}

	// types the name, Host Game, Start Server: the lobby, with the host's own row in it
	public static void HostLobby (string name = "Alice")
	{
		Menu();
		Host.Type(name);
		Host.Step();
		Click("Host Game");
		Click("Start Server");
		Run(4);
	}

	// clicks the n-th (from 0) button of that text the last GUI pass drew
	public static void Click (string text, int n)
	{
		Rect r = Host.drawn.FindAll(d => d.kind == "button" && d.text == text)[n].rect;
		Host.ClickAt(r.x + r.width / 2, r.y + r.height / 2);
		Host.Run(2 * Host.frameTime);
	}

	// the host's Add Bot of a team (two buttons of one text: team 1 left, team 2 right)
	public static void AddBot (int team) { Click("Add Bot", team - 1); }

	// in the lobby: the element's button ("Water mage"...), then each spell's button (spellLists index)
	public static void Choose (string mage, params int[] spells)
	{
		Click(mage);
		foreach (int i in spells) Click(SpellPrefabs.spellLists[i].GetComponent<_SpellManager>().spellDescription);
	}

	// a key or named button down for one frame
	public static void Tap (string key) { Host.Tap(key); Host.Step(); }

	// from the lobby: bots per team, Start Game, run until the countdown is over
	public static void StartMatch (int team1Bots = 0, int team2Bots = 1)
	{
		for (int i = 0; i < team1Bots; i++) AddBot(1);
		for (int i = 0; i < team2Bots; i++) AddBot(2);
		Run(0.5f);
		Click("Start Game");
		for (int i = 0; i < 60 * 30 && !Begun(); i++) Host.Step();
		Run(0.2f);
	}

	static bool Begun ()
	{
		Object[] g = Object.FindObjectsOfType(typeof(GameStartCountdown));
		return g.Length > 0 && ((GameStartCountdown)g[0]).gameBegun;
	}

	public static void Match (int team1Bots = 0, int team2Bots = 1)
	{
		HostLobby();
		StartMatch(team1Bots, team2Bots);
	}

	public static GameObject Avatar () { return GLOBALS.player; }
	public static GameAIScript AI () { return GLOBALS.player.GetComponent<GameAIScript>(); }

	public static List<GameAIScript> All (bool bots)
	{
		List<GameAIScript> all = new List<GameAIScript>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("NetworkAvatar"))
			if (go.GetComponent<GameAIScript>().isBot == bots) all.Add(go.GetComponent<GameAIScript>());
		return all;
	}

	// a copy of a networked prefab as another peer's object arrives here: owned by that peer
	public static GameObject RemoteCopy (GameObject prefab, Vector3 at)
	{
		GameObject copy = (GameObject)Network.Instantiate(prefab, at, Quaternion.identity, 0);
		Host.MakeRemote(copy);
		copy.SendMessage("OnNetworkInstantiate", new NetworkMessageInfo());
		return copy;
	}

	// a click, and two frames: a refused click (disabled button) is dropped by then
	public static void Click (string text) { Host.Click(text); Host.Run(2 * Host.frameTime); }
	public static void Run (float seconds) { Host.Run(seconds); }
	public static string Screen () { return Host.ScreenText(); }
	public static bool Logged (string part) { return Host.log.Exists(l => l.Contains(part)); }
}
