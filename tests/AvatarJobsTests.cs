/*
 * Plays hosted matches as a player would, stepping the host one frame at a time, and checks what
 * follows: the switch from lobby to level with the lobby's choices, the start countdown, walking
 * and jumping, bot combat, death and respawn, the HUD, and a remote copy trailing its owner. Each
 * test starts with Play.HostLobby or Play.Match. It then drives input and time through Host and
 * Play and reads component fields, Host.drawn and Host.log. StartGame refreshes the static
 * lobbyChat while it waits for GLOBALS.player to be set, and Job07 reads it only after StartGame
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 7, 8, 9, 14, 15, 17, 19 and 24 of JOBS.md: the match from Start Game on, played as a player does.
public class AvatarJobsTests
{
	static GameObject Tagged (string tag) { return GameObject.FindWithTag(tag); }

	/// <summary>
	/// Takes the first object FindObjectsOfType gives, so at least one must exist, since an empty
	/// array throws IndexOutOfRangeException; with several, which one comes back depends on that
	/// order.
	/// </summary>
	static T One<T> () where T : Object { return (T)Object.FindObjectsOfType(typeof(T))[0]; }

	static string Text<T> () where T : Component { return One<T>().guiText.text; }

	/// <summary>
	/// StartGame overwrites this whenever a chat field containing "Game starting" is drawn and
	/// never clears it, so it holds the latest such text seen.
	/// </summary>
	static string lobbyChat;

	// from the lobby: Start Game, then frames until the own avatar exists; returns the scenes seen on the way
	static List<string> StartGame (System.Action loading = null)
	{
		Play.Run(0.5f);
		Play.Click("Start Game");
		// The list starts with the scene current right after the click and gains a name only when
		// the scene changes, so a lobby, loader, level sequence gives three entries in that order.
		List<string> levels = new List<string> { Host.loadedLevel };
		// The loop gives up after 1200 steps without failing; a test whose avatar never spawns
		// fails later on its own checks.
		for (int i = 0; i < 60 * 20 && GLOBALS.player == null; i++) {
			Host.Step();
			// The callback runs once, on the first step that finds the loader scene, and is
			// cleared so later loader frames skip it.
			if (loading != null && Host.loadedLevel == "LevelLoader") { loading(); loading = null; }
			Host.Drawn chat = Host.drawn.Find(d => d.kind == "field" && d.text.Contains("Game starting"));
			if (chat != null)
				lobbyChat = chat.text;
			if (levels[levels.Count - 1] != Host.loadedLevel)
				levels.Add(Host.loadedLevel);
		}
		return levels;
	}

	static void Hit (GameAIScript who, float damage, int byID)
	{
		// Uses the same HitPlayer RPC the tests send elsewhere, with 0 as the second argument and
		// byID last, which the tests treat as the hitter's player ID.
		who.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, byID);
	}

	[Fact]
	public void Job07StartGameLoadsTheLevelWithTheLobbysChoicesAndBots ()
	{
		Play.HostLobby();
		Play.Click("Water mage");
		Play.Click("Team 2");
		Play.Click(SpellPrefabs.spellLists[7].GetComponent<_SpellManager>().spellDescription);	// Water Shotgun
		Play.AddBot(1);
		Play.AddBot(2);
		LobbyScript lobby = Tagged("Server").GetComponent<LobbyScript>();
		StartGameData data = Tagged("Server").GetComponent<StartGameData>();
		// another player's avatar is here before mine spawns: it keeps its own team
		GameAIScript other = null;
		// The callback runs while the loader is showing, so this copy exists before the own avatar
		// spawns. DontDestroyOnLoad carries it into the level. Its team 1 differs from the chosen
		// Team 2, so the check below shows that spawning left it alone.
		List<string> levels = StartGame(delegate {
			other = Play.RemoteCopy(Avatars.SpaceCraft, new Vector3(0, 0, 100)).GetComponent<GameAIScript>();
			Object.DontDestroyOnLoad(other);
			other.teamID = 1;
		});
		Assert.Equal(1, other.teamID);
		// lobbyChat holds a single field text, so both countdown lines must be present in it
		// together.
		Assert.Contains("Server: Game starting in 5 seconds.", lobbyChat);
		Assert.Contains("Server: Game starting in 1 second.", lobbyChat);
		Assert.Equal(new[] { "LevelLoader", Scenes.Levels[0] }, levels.GetRange(levels.Count - 2, 2));

		GameAIScript me = Play.AI();
		Assert.True(me.networkView.isMine);
		// Team 2 comes from the Team 2 click, class 1 is the one expected for the water mage, and
		// the player ID must match StartGameData.
		Assert.Equal(new[] { 2, 1, data.playerID }, new[] { me.teamID, me.classID, me.playerID });
		Assert.Equal(1.2f * Avatars.SpaceCraft.GetComponent<GameAIScript>().BASE_HEALTH, me.maxHealth, 3);	// water's health bonus
		Assert.Equal(Tagged("RespawnTeam2").transform.position.x, me.transform.position.x, 3);
		GameObject[] library = Tagged("SpellLibrary").GetComponent<SpellLibrary>().spellLists;
		GameObject[] spells = me.GetComponent<SpellGenerator>().spells;
		Assert.Same(library[7], spells[0]);
		Assert.Same(library[8], spells[1]);
		Assert.Same(library[10], spells[2]);

		List<GameAIScript> bots = Play.All(true);
		Assert.Equal(2, bots.Count);
		foreach (GameAIScript bot in bots) {
			// Bots are matched to the lobby through its parallel lists: the bot's index in
			// playerIDs selects its team and name. An ID missing from the list gives -1, and the
			// indexing then throws.
			int i = lobby.playerIDs.IndexOf(bot.playerID);
			Assert.Equal(lobby.teamIDs[i], bot.teamID);
			Assert.Equal(lobby.playerNames[i], bot.playerName);
			Assert.Equal(Tagged("RespawnTeam" + bot.teamID).transform.position.x, bot.transform.position.x, 3);
		}

		// the camera and the stat screen follow my avatar, not the other player's
		Play.Run(0.1f);
		Assert.Same(me.transform, Camera.main.GetComponent<SmoothPlatformerCamera>().target);
		Assert.Same(me.gameObject, Tagged("StatAllocator").GetComponent<StatAllocator>().player);
	}

	[Fact]
	public void Job08CountdownHoldsEveryoneThenTheMasterAndControl ()
	{
		Play.HostLobby();
		Play.AddBot(2);
		StartGame();
		GameStartCountdown countdown = One<GameStartCountdown>();
		GameAIScript me = Play.AI(), bot = Play.All(true)[0];
		float x = me.transform.position.x;
		Host.SetAxis("Movement", 1);
		List<string> shown = new List<string>();
		for (Host.Step(); !countdown.gameBegun; Host.Step()) {
			// The countdown label is recognised as the label exactly as wide as the screen, and
			// each text is recorded once, in the order it first appears.
			Host.Drawn label = Host.drawn.Find(d => d.kind == "label" && d.rect.width == UnityEngine.Screen.width);
			if (label != null && !shown.Contains(label.text)) {
				shown.Add(label.text);
				// This is checked only when a new number first shows: the arena master must be
				// absent during 5 to 2 and present once 1 appears.
				Assert.Equal(label.text == "1", Tagged("ArenaMaster") != null);
			}
			// The movement axis stays held at 1 throughout, so a frozen x shows that input is
			// ignored until gameBegun.
			Assert.False(me.GetComponent<MovementController>().canControl);
			Assert.False(bot.GetComponent<MovementController>().canControl);
			Assert.Equal(x, me.transform.position.x, 3);
			Assert.False(Tagged("SpellCharger").GetComponent<PowerSpellCharge>().enabled);
		}
		Assert.Equal(new[] { "5", "4", "3", "2", "1" }, shown);
		Assert.True(me.GetComponent<MovementController>().canControl);
		Assert.True(bot.GetComponent<MovementController>().canControl);
		Assert.True(Tagged("SpellCharger").GetComponent<PowerSpellCharge>().enabled);
		Play.Run(0.5f);
		Assert.True(me.transform.position.x > x + 2);
	}

	[Fact]
	public void Job09WalkJumpDoubleJumpFaceTheMouseAndTheCameraFollows ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		MovementController mc = me.GetComponent<MovementController>();
		Vector3 start = me.transform.position;
		Host.MoveMouse(1100, 360);
		Host.SetAxis("Movement", 1);
		Play.Run(1);
		Host.SetAxis("Movement", 0);
		Assert.True(me.transform.position.x > start.x + 5);
		Assert.Equal(start.y, me.transform.position.y, 2);
		Assert.Equal(90f, me.transform.eulerAngles.y, 1);
		// Vector3 equality goes through the stub's ==, so the camera must sit within about 0.00001
		// of the avatar plus (0, 3, -30).
		Assert.Equal(me.transform.position + new Vector3(0, 3, -30), Camera.main.transform.position);
		Host.MoveMouse(100, 360);
		Play.Run(0.1f);
		// The stub's eulerAngles wraps negative angles into 0 to 360, so facing left reads 270 and
		// not -90: -90 % 360 is -90, and adding 360 gives 270.
		Assert.Equal(270f, me.transform.eulerAngles.y, 1);

		// one jump peaks about v^2 / 2g up; a second in the air goes on rising from there
		Play.Run(1);
		// jumpHeight is used as a launch speed here: with, say, 12 and a gravity of 24, the peak
		// is 144 / 48 = 3 units. ground is read after a second of settling.
		float ground = me.transform.position.y, peak = mc.jumpHeight * mc.jumpHeight / (2 * mc.gravity);
		Play.Tap("Jump");
		Play.Run(0.3f);
		Assert.True(me.transform.position.y > ground + 3);
		Play.Tap("Jump");
		Play.Run(0.3f);
		// ground + peak + 2 is above what one jump reaches, so passing it shows that the second
		// jump added height.
		Assert.True(me.transform.position.y > ground + peak + 2);
		Assert.True(mc.hasDoubleJumped);
	}

	[Fact]
	public void Job14ABotsSpellsHurtAndKillMeForItsCreditMessageAndLevel ()
	{
		Play.Match(0, 1);
		GameAIScript me = Play.AI(), foe = Play.All(true)[0];
		foe.transform.position = me.transform.position + new Vector3(6, 0, 0);
		float hp = me.currentHealth;
		for (int i = 0; i < 180 && me.killerID != foe.playerID; i++)
			Host.Step();
		Assert.True(me.currentHealth < hp - 0.04f);	// its spell's HitPlayer: an auto attack deals 0.05 or more
		for (int i = 0; i < 180 && me.damageText.Count == 0; i++)
			Host.Step();
		Assert.NotEmpty(me.damageText);
		// The first damage text's label must be drawn within 100 px of x 640, where the followed
		// avatar is expected on screen.
		Assert.Contains(Host.drawn, d => d.kind == "label" && d.text == me.damageText[0].text && Mathf.Abs(d.rect.x - 640) < 100);

		// wounded, I fall to it: its kill, the message, and its kill experience (17.5) takes it to level 2
		me.currentHealth = 0.3f;
		foe.playerExperience = foe.playerRequiredExperience - 10;
		for (int i = 0; i < 60 * 4 && !me.isDead; i++)
			Host.Step();
		Assert.Equal(new[] { 1, 0 }, new[] { me.deaths, me.assists });	// no assist for my own death
		Assert.Equal(1, foe.kills);
		Host.Step();
		Assert.Contains(foe.playerName + " has slain Alice!", Tagged("GameMessager").guiText.text);
		Assert.Equal(2, foe.playerLevel);
		Assert.Equal(3, foe.statPoints);
	}

	[Fact]
	public void Job15AfterDeathTheStatScreenThenRespawnAtTheSpawnWithThePoints ()
	{
		Play.Match(0, 1);
		GameAIScript me = Play.AI(), foe = Play.All(true)[0];
		MovementController mc = me.GetComponent<MovementController>();
		// Filling experience to the requirement levels the avatar over the next frames, giving the
		// 3 points the stat screen later shows.
		me.playerExperience = me.playerRequiredExperience;
		Play.Run(0.1f);
		Hit(me, 1000, foe.playerID);
		// The stat screen must be absent 1.9 s after the lethal hit and present by 2.1 s, so it
		// opens about 2 s after death.
		Play.Run(1.9f);
		Assert.DoesNotContain("Points Available", Play.Screen());
		Play.Run(0.2f);
		Assert.Contains("Points Available: 3", Play.Screen());

		// movement is row 7: + twice, - once
		float speed = mc.initialMoveSpeed;
		Play.Click("Raises movement speed and jump height.");
		Play.Click("Raises movement speed and jump height.");
		// Two plus clicks and one minus on row 7 spend a net one point: 3 - 2 + 1 leaves 2
		// available.
		Play.Click("-", 7);
		Assert.Contains("Points Available: 2", Play.Screen());
		// A Respawn click this early must leave the avatar dead; after 10 more seconds the same
		// click revives it.
		Play.Click("Respawn");
		Assert.True(me.isDead);
		Play.Run(10);
		Play.Click("Respawn");
		Assert.False(me.isDead);
		Assert.True(mc.isAlive);
		Assert.Equal(Tagged("RespawnTeam1").transform.position.x, me.transform.position.x, 3);
		Assert.Equal(0f, me.transform.position.z);
		Assert.Equal(speed + 5, mc.initialMoveSpeed, 3);
		Assert.DoesNotContain("Points Available", Play.Screen());
	}

	[Fact]
	public void Job17BotsPickTheirClassSpellsWalkCastInRangeAndComeBackStronger ()
	{
		Play.Match(0, 1);
		GameAIScript me = Play.AI(), bot = Play.All(true)[0];
		BotSpellGenerator gen = bot.GetComponent<BotSpellGenerator>();
		// Each class owns seven consecutive entries of potentialSpells: slot s draws from c + 2s
		// or c + 2s + 1, and slot 3 is c + 6. Class 1 therefore picks from {7, 8}, {9, 10} and
		// {11, 12}, with 13 as its auto attack. A spell not in the list gives -1 and fails the
		// check.
		int c = bot.classID * 7;
		for (int slot = 0; slot < 3; slot++)
			Assert.Contains(System.Array.IndexOf(gen.potentialSpells, gen.spells[slot]), new[] { c + 2 * slot, c + 2 * slot + 1 });
		Assert.Same(gen.potentialSpells[c + 6], gen.spells[3]);

		// it walks; with me out of range it does not fire its auto attack, in range it fires at me
		float x = bot.transform.position.x;
		string auto = gen.spells[3].GetComponent<_SpellManager>().spellName;
		// Finds the bot's live auto-attack spell by owner and name; Array.Find gives null when
		// none matches.
		System.Func<_SpellManager> shot = () => System.Array.Find(Object.FindObjectsOfType(typeof(_SpellManager)),
			s => ((_SpellManager)s).owner == bot.gameObject && ((_SpellManager)s).spellName == auto) as _SpellManager;
		Play.Run(6);	// the spawn's 10 s stop (Instantiate) is over
		Assert.NotEqual(x, bot.transform.position.x);
		Assert.Null(shot());
		// Forcing slot 1 to entry 10 and health to 40% should make the bot cast within one step,
		// seen as a RehydrationDefense whose spell owner is the bot.
		gen.spells[1] = gen.potentialSpells[10];	// a water bot's Water Cloud: cast when hurt and out of combat
		bot.currentHealth = 0.4f * bot.maxHealth;
		Host.Step();
		Assert.True(System.Array.Exists(Object.FindObjectsOfType(typeof(RehydrationDefense)), r => ((Component)r).GetComponent<_SpellManager>().owner == bot.gameObject));
		// With the avatar 20 units to the bot's left, two steps must produce an auto attack
		// heading left, with x below -0.9.
		me.transform.position = bot.transform.position + new Vector3(-20, 0, 0);
		Host.Step();
		Host.Step();
		Assert.NotNull(shot());
		Assert.True(shot().movementVector.x < -0.9f);

		// the arena's triggers turn it back at the wall and make it jump before the water
		MovementController mc = bot.GetComponent<MovementController>();
		// At x -280 the wall's trigger must turn dist from -1 to 1 within 0.5 s. At x -148, moving
		// left at 15, the bot must be lifted more than 2 units above the -109 start within 0.4 s.
		bot.transform.position = new Vector3(-280, -109, 0);
		mc.dist = -1;
		Play.Run(0.5f);
		Assert.Equal(1f, mc.dist);
		bot.transform.position = new Vector3(-148, -109, 0);
		mc.dist = -1;
		mc.velocity = new Vector3(-15, 0, 0);
		Play.Run(0.4f);
		Assert.True(bot.transform.position.y > -107);

		// slain, it comes back at its spawn after 10 s, tougher and stronger
		float max = bot.maxHealth;
		Hit(bot, 1000, me.playerID);
		Play.Run(9.5f);
		Assert.True(bot.isDead);
		Play.Run(0.6f);
		Assert.False(bot.isDead);
		Assert.Equal(Tagged("RespawnTeam2").transform.position.x, bot.transform.position.x, 0);
		Assert.Equal(max + 3.5f, bot.maxHealth, 3);
		Assert.Equal(1.1f, bot.damageModifier, 3);
	}

	[Fact]
	public void Job19TheHudFollowsHealthManaLevelStatsAlliesAndFlashesWhenLow ()
	{
		Play.Match(1, 1);
		GameAIScript me = Play.AI(), ally = Play.All(true).Find(b => b.teamID == 1), foe = Play.All(true).Find(b => b.teamID == 2);
		Hit(me, me.maxHealth / 2, foe.playerID);
		Host.Press("Power Attack");
		Play.Run(0.2f);
		Host.Release("Power Attack");
		Play.Run(0.1f);
		// The health text is both values times 10, truncated: 7.5 of 15 reads "75/150".
		Assert.Equal((int)(me.currentHealth * 10) + "/" + (int)(me.maxHealth * 10), Text<HealthBarText>());
		Assert.Equal(100f, One<GUIHealthBar>().guiTexture.pixelInset.width, 1);
		// The mana text may read one below the truncated current mana. The bar may be up to 1 px
		// short of 200 px times the mana fraction, for example just under 100 px at half mana.
		Assert.InRange(int.Parse(Text<ManaBarText>().Split('/')[0]), (int)me.currentMana - 1, (int)me.currentMana);
		Assert.InRange(One<GUIManaBar>().guiTexture.pixelInset.width, 200 * me.currentMana / me.maxMana - 1, 200 * me.currentMana / me.maxMana);
		Assert.True(me.currentMana < 90);
		Assert.Equal(0f, One<LowHealthFlasher>().guiTexture.color.a);

		me.playerExperience = me.playerRequiredExperience;
		// Both modifiers are expected to read as 125 below: 100 / 0.8 for armor and 100 × 1.25 for
		// attack.
		me.networkView.RPC("AddDamageMod", RPCMode.All, "Tough", "", 5f, 0.8f, true, 0, 0);
		me.networkView.RPC("ActiveDamageIncMod", RPCMode.All, "Strong", "", 5f, 1.25f, true, 0, 0);
		me.networkView.RPC("AddMoveBuff", RPCMode.All, "Slow", "", 5f, 0.5f, 0, 0, 0);
		// If the 0.8 armor scales this hit, it removes 0.6 of current health. From half health
		// that leaves 0.2 of max, low enough to start the flash.
		Hit(me, me.currentHealth * 0.6f / 0.8f, foe.playerID);
		Play.Run(0.1f);
		Assert.Equal("2", Text<GUILevel>());
		Assert.Equal("ARMOR 125", Text<ArmorScript>());
		Assert.Equal("ATTACK 125", Text<AttackScript>());
		Assert.Equal("MOVEMENT " + Mathf.RoundToInt(me.GetComponent<MovementController>().initialMoveSpeed * 5), Text<MovementScript>());
		Assert.True(One<LowHealthFlasher>().guiTexture.color.a > 0.02f);
		List<string> labels = Host.drawn.FindAll(d => d.kind == "label").ConvertAll(d => d.text);
		Assert.Contains(ally.playerName, labels);
		Assert.Contains("Alice", labels);
		Assert.DoesNotContain(foe.playerName, labels);
		foreach (string name in new[] { "Alice", ally.playerName }) {	// each ally's health bar is on its name's row
			Host.Drawn label = Host.drawn.Find(d => d.kind == "label" && d.text == name);
			Assert.Contains(Host.drawn, d => d.text == "allyHealth" && d.rect.y == label.rect.y - 5);
		}

		// the ally off screen to the right gets an arrow at the edge; when it leaves, its arrow goes
		offscreenIndicator arrows = One<offscreenIndicator>();
		Play.Run(7f);
		// avatarArr and indArr are read as parallel lists: the ally's index in one picks its arrow
		// in the other.
		int n = arrows.avatarArr.IndexOf(ally.gameObject);
		ally.transform.position = me.transform.position + new Vector3(40, 0, 0);
		Play.Run(0.1f);
		Assert.True(arrows.indArr[n].guiTexture.enabled);
		Assert.Equal("rightArrowBlue", arrows.indArr[n].guiTexture.texture.name);
		Network.Destroy(ally.gameObject);
		Play.Run(0.1f);
		Assert.False(arrows.indArr[n].guiTexture.enabled);
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception in offscreenIndicator"));
	}

	[Fact]
	public void Job24ARemoteCopyTakesTheOwnersLevelAndBuffsAndGlidesToItsPlace ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		me.playerExperience = me.playerRequiredExperience;
		me.networkView.RPC("AddMoveBuff", RPCMode.All, "Resonating Swiftness", "", 5f, 1.1f, 1, 5, 0);
		GameObject copy = Play.RemoteCopy(Avatars.SpaceCraft, Vector3.zero);
		Play.Run(0.1f);
		Vector3 a = me.transform.position;
		// Host.Serialize passes the owner's state to the copy; one step later the copy must stand
		// where the owner was, within the stub's Vector3 tolerance.
		Host.Serialize(me.networkView, copy.networkView);
		Host.Step();
		Assert.Equal(a, copy.transform.position);

		// 0.2 s later the owner is 4 to the right; the copy, 0.1 s behind, glides there
		me.transform.position = a + new Vector3(4, 0, 0);
		Play.Run(0.2f);
		Vector3 b = me.transform.position;
		Host.Serialize(me.networkView, copy.networkView);
		Host.Step();
		// Mid-glide the copy must be at least 1 unit past the old spot and 1 unit short of the new
		// one, and 0.2 s later within 0.01 of it.
		Assert.InRange(copy.transform.position.x, a.x + 1, b.x - 1);
		Play.Run(0.2f);
		Assert.Equal(b.x, copy.transform.position.x, 2);

		GameAIScript remote = copy.GetComponent<GameAIScript>();
		// The level-up and swiftness buff set on the owner are expected on the copy as level 2, 3
		// points and an emitting movement effect, with the cooldown effect off.
		Assert.Equal(2, remote.playerLevel);
		Assert.Equal(3, remote.statPoints);
		Assert.True(remote.MovementBuffEffect.particleEmitter.emit);
		Assert.False(remote.cooldownBuffEffect.particleEmitter.emit);
	}
}
