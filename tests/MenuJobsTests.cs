/*
 * Drives the menus, lobby and post-match screens through a simulated host, the way a player would.
 * The helpers read the controls recorded in the last GUI pass, so every check runs after a Step or
 * Run has drawn a frame. Each test begins with Play.Menu, Play.HostLobby or Play.Match, loads
 * scenes, clicks, types and taps keys. It then checks the loaded level, the drawn controls, the
 * log and network state.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 1-6, 22 and 23 of JOBS.md: the menus, the lobby and the way out of a match, played as a player does.
public class MenuJobsTests
{
	// the control the last GUI pass drew with that text or tooltip
	static Host.Drawn Shown (string textOrTip)
	{
		// Returns the first match, or null when nothing drawn has that text or tooltip. Job23
		// relies on that null to see that the pause menu has closed.
		return Host.drawn.Find(d => d.text == textOrTip || d.tooltip == textOrTip);
	}

	// puts the mouse on that control (screen pixels from the bottom left)
	static void Hover (string textOrTip)
	{
		Vector3 c = Shown(textOrTip).rect.center;
		// GUI rects count y down from the top, while the mouse counts up from the bottom. On a
		// 720-pixel-high screen, a centre at y 100 puts the mouse at y 620.
		Host.MoveMouse(c.x, UnityEngine.Screen.height - c.y);
		// Lets a frame pass with the mouse over the control, so rollover sounds and tooltips can
		// react.
		Play.Run(0.1f);
	}

	// clicks the chat's input field (the second field drawn, below the chat area), types the line, presses return
	static void Say (string line)
	{
		// The list must hold at least two fields, or indexing throws.
		Host.Drawn input = Host.drawn.FindAll(d => d.kind == "field")[1];
		Host.ClickAt(input.rect.center.x, input.rect.center.y);
		// Gives the field a frame to take focus before the keystrokes arrive.
		Host.Step();
		Host.Type(line);
		Host.Step();
		Play.Tap("return");
	}

	static float LogoAlpha ()
	{
		// Reads the number after "logo, alpha " in the screen dump. The invariant culture makes
		// "0.5" parse the same on any locale, and the parse fails if the screen has no such text.
		return float.Parse(Regex.Match(Play.Screen(), @"logo, alpha ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void Job01SplashFadesTheLogoInAndOutThenTheMenuAndAKeySkips ()
	{
		Play.Menu();
		Host.Reset();
		Host.LoadScene(Scenes.First);
		Play.Run(1.25f);	// 0.5 s delay, then half the 1.5 s fade-in
		Assert.InRange(LogoAlpha(), 0.4f, 0.6f);
		// At 3.25 s the fade-in has ended (at 2.0 s), and the 2 s hold lasts until 4.0 s, so the
		// alpha is exactly 1.
		Play.Run(2);
		Assert.Equal(1f, LogoAlpha());
		Play.Run(1.5f);	// 2 s hold, then half the 1.5 s fade-out
		Assert.InRange(LogoAlpha(), 0.4f, 0.6f);
		Assert.Equal("Splash", Host.loadedLevel);
		// At 5.75 s the fade-out has finished (at 5.5 s), so the main menu has loaded.
		Play.Run(1);
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.NotNull(Shown("Host Game"));

		Host.LoadScene(Scenes.First);
		Play.Run(1);
		// A key pressed during the splash skips the rest of the sequence.
		Play.Tap("space");
		Host.Step();
		Assert.Equal("MainMenu", Host.loadedLevel);
	}

	[Fact]
	public void Job02MainMenuKeepsTheNameOpensScenesHostsAndQuits ()
	{
		Play.Menu();
		Hover("Host Game");
		Assert.Contains(GameObject.FindWithTag("MainMenu").audio.played, c => c.name == "buttonRollover");
		Play.Click("Quit");
		// The host only records the quit, so the same test can go on clicking.
		Assert.True(Host.quit);
		Play.Click("Tutorial");
		Host.Step();
		Assert.Equal("Tutorial", Host.loadedLevel);

		Play.Menu();
		// The name typed here must reach PlayerPrefs "Name" when the menu is left. It must then
		// come back into the field when the menu is drawn again.
		Host.Type("Alice");
		Host.Step();
		Play.Click("Options");
		Assert.Equal("Alice", PlayerPrefs.GetString("Name"));
		Play.Click("Main Menu");
		Host.Step();
		Assert.Equal("Alice", Host.drawn.Find(d => d.kind == "field").text);
		Play.Click("Host Game");
		Play.Run(0.1f);
		// Host Game sets isHost before the lobby offers Start Server.
		Assert.True(GameObject.FindWithTag("Server").GetComponent<StartGameData>().isHost);
		Assert.NotNull(Shown("Start Server"));
	}

	[Fact]
	public void Job03InfoScreensReturnToTheMenuAndTheDemoSpriteWalksLeft ()
	{
		foreach (string page in new string[] { "Options", "Credits", "Instructions" }) {
			Play.Menu();
			Play.Click(page);
			Host.Step();
			Assert.Equal(page, Host.loadedLevel);
			if (page == "Instructions") {
				Transform sprite = GameObject.Find("DemoSprite").transform;
				float x = sprite.position.x;
				Host.Press("a");
				Play.Run(1);
				Host.Release("a");
				Play.Run(1);
				// The key is held for 1 s and then released for 1 s. A drift of about one unit
				// means the sprite moves only while the key is down.
				Assert.InRange(sprite.position.x, x - 1.05f, x - 0.95f);
			}
			Play.Click(page == "Instructions" ? "" : "Main Menu", 0);	// Instructions' back button is a picture
			Host.Step();
			Assert.Equal("MainMenu", Host.loadedLevel);
			Assert.NotNull(Shown("Host Game"));
		}
	}

	[Fact]
	public void Job04HostAndJoinGetTheLobbyAndASilentHostDropsTheJoiner ()
	{
		Play.HostLobby();
		Assert.True(Network.isServer);
		Assert.NotNull(Shown("Alice"));
		Assert.NotNull(Shown("Add Bot"));
		Play.Click("Main Menu");
		Host.Step();
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.False(Network.isServer);

		Play.Menu();
		Play.Click("Join Game");
		Play.Run(0.1f);
		Host.Type("elsewhere");	// the first field: the host's address
		Play.Click("Connect");
		Play.Run(0.1f);
		Assert.Contains("Could not connect", Play.Screen());
		Host.Type("127.0.0.1");
		Play.Click("Connect");
		Play.Run(1);
		Assert.True(Network.isClient);
		Play.Click("Ready");
		Assert.NotNull(Shown("Change"));
		Assert.True(Play.Logged("RPC InformHost"));
		// Six seconds exceeds the lobby's wait for a host reply, so the joiner is dropped and
		// disconnected.
		Play.Run(6);	// no host answers: the lobby's timer runs out
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.False(Network.isClient);
	}

	[Fact]
	public void Job05LobbyTeamsBotsSpellsChatRemovalAndDescriptions ()
	{
		Play.Menu();
		Host.Type("Alice");
		Host.Step();
		Play.Click("Host Game");
		Play.Click("Start Server");
		Play.Run(0.2f);
		Host.Seed(2);	// draws in which the bots' names would repeat
		for (int i = 0; i < 5; i++)
			Play.AddBot(2);
		for (int i = 0; i < 3; i++)
			Play.AddBot(1);
		Play.Run(4);	// the host's own row joins after the bots
		LobbyScript lobby = GameObject.FindWithTag("Server").GetComponent<LobbyScript>();
		// Eight rows are added, five of them to team 2. With four per team, one of those is
		// refused, and the host's row fills team 1 to four.
		Assert.Equal(8, Host.drawn.FindAll(d => d.text == "X").Count);	// four a team at most
		// All eight names must stay distinct, even though seed 2 would draw repeats.
		Assert.Equal(8, new System.Collections.Generic.HashSet<string>(lobby.playerNames).Count);
		Assert.NotNull(Shown("127.0.0.1"));

		Play.Click("X", 0);	// the first row, a bot
		Host.Step();
		Assert.Equal(7, Host.drawn.FindAll(d => d.text == "X").Count);
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
		// Team 1's column sits left of x 640 and team 2's to the right of it.
		Assert.True(Shown("Alice").rect.x < 640);
		Play.Click("Team 2");
		Host.Step();
		Assert.True(Shown("Alice").rect.x > 640);

		StartGameData data = lobby.GetComponent<StartGameData>();
		string second = SpellPrefabs.spellLists[7].GetComponent<_SpellManager>().spellDescription;	// water, offensive, the other choice
		Play.Click("Water mage");
		Play.Click(second);
		Assert.Equal("Water", data.element);
		Assert.Equal(new int[] { 7, 8, 10 }, data.chosenSpells);
		Hover(second);
		Assert.Contains(Host.drawn, d => d.kind == "label" && d.text == second);

		Say("hello");
		Host.Step();
		Assert.Contains("Alice: hello", Play.Screen());
	}

	[Fact]
	public void Job06TheLevelPickedInTheDropDownIsTheOneStartGameLoads ()
	{
		Play.Menu();
		// The extra scene is registered and appended to the drop-down, so choosing it must change
		// which level Start Game loads.
		Host.RegisterScene("Arena2", delegate {});
		Play.Click("Host Game");
		Play.Run(0.1f);
		LevelSelect levels = GameObject.FindWithTag("Server").GetComponent<LevelSelect>();
		levels.comboBoxList = new GUIContent[] { levels.comboBoxList[0], new GUIContent("Arena2") };
		Play.Click("Start Server");
		Play.Run(4);
		Play.Click(Scenes.Levels[0]);	// opens the drop-down
		Play.Click("Arena2");
		Assert.Equal("button", Shown("Arena2").kind);
		Play.Click("Start Game");
		// Steps at most 600 times while waiting for the load.
		for (int i = 0; i < 60 * 10 && Host.loadedLevel != "Arena2"; i++)
			Host.Step();
		Assert.Equal("Arena2", Host.loadedLevel);
	}

	[Fact]
	public void Job22PostGameLobbyShowsTheResultBothTeamsAndLeaves ()
	{
		Play.Match(0, 1);
		GameAIScript me = Play.AI(), bot = Play.All(true)[0];
		bot.networkView.RPC("HitPlayer", RPCMode.All, 100000f, 0, me.playerID);
		Play.Run(0.5f);
		Assert.Equal(1, me.kills);
		me.kills = 10;	// the goal: 5 an avatar
		Play.Run(4);
		Assert.Equal("PostGameLobby", Host.loadedLevel);
		string screen = Play.Screen();
		// The results read kills / deaths / assists: ten kills for Alice, one death for the bot.
		foreach (string shown in new string[] { "VICTORY", "Team 1", "Team 2", "Alice", bot.playerName, "10 / 0 / 0", "0 / 1 / 0" })
			Assert.Contains(shown, screen);
		Assert.True(Shown(bot.playerName).rect.x > Shown("Alice").rect.x);	// the other team's column
		Say("gg all");
		// A second return with an empty input must not add a blank line to the chat log, as the
		// exact text below shows.
		Play.Tap("return");
		Host.Step();
		Assert.Equal("Alice: gg all\n", Host.drawn.FindAll(d => d.kind == "field")[0].text);
		Play.Click("Main Menu");
		Host.Step();
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.NotNull(Shown("Host Game"));
	}

	[Fact]
	public void Job23EscapeTogglesThePauseMenuAndLeaveMatchGoesToTheMenu ()
	{
		Play.Match();
		Play.Tap("escape");
		Assert.NotNull(Shown("Leave Match"));
		Play.Tap("escape");
		Assert.Null(Shown("Leave Match"));
		// Escape toggles the menu, so a third press opens it again.
		Play.Tap("escape");
		Play.Click("Leave Match");
		Host.Step();
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		// Leaving must tell the other peers before dropping the connection.
		Assert.True(Play.Logged("RPC DisconnectPlayer to Others"));
		Assert.NotNull(Shown("Host Game"));
	}
}
