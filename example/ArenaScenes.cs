/*
 * Builds the arena and Tutorial scenes in code: RegisterArena maps every name in Levels to
 * ArenaScene and "Tutorial" to TutorialScene, and each callback creates objects with Make and Add
 * and then fills their fields. ArenaScene sets up GLOBALS, the spawner and the spell library, then
 * lays out the map, the practice ledge, the tagged singletons and the HUD, in that order. Block,
 * HudText, HudTexture and Art give objects their box collider, viewport position or named texture.
 * The prefabs that scripts instantiate later (post-game lobby, arena master, target pulse,
 * indicator) are built on first use and kept in static fields, so later loads reuse them.
 */
using UnityEngine;

/// <summary>
/// The arena level(s) and the Tutorial: the spawner, the tagged singletons the level's scripts look
/// up, the map (terrain, crystals, mushrooms, water, bounds, spawn blockers, the lift, the practice
/// ledge) and the level's HUD, with plain values where the inspector held them.
/// </summary>
public static partial class Scenes
{
	// LevelSelect's drop-down; its default is the first.
	public static readonly string[] Levels = { "Level1.2Import" };

	/// <summary>
	/// Prefab caches, null until their builder first runs. Being static, they outlive a scene load,
	/// so a replayed arena hands its scripts the same prefab instead of building a second one.
	/// </summary>
	static GameObject arenaMaster, postGameLobby, indicator, pulse;

	/// <summary>
	/// Every entry in Levels gets the same ArenaScene builder, so adding a name to Levels adds a
	/// LevelSelect choice with this one layout. A name repeated in Levels is passed to
	/// RegisterScene twice.
	/// </summary>
	static void RegisterArena ()
	{
		foreach (string level in Levels)
			Host.RegisterScene(level, ArenaScene);
		Host.RegisterScene("Tutorial", TutorialScene);
	}

	static void ArenaScene ()
	{
		// Art only makes a Texture carrying a name, so each GLOBALS field here is a distinct
		// Texture identified by that name.
		GLOBALS globals = Add<GLOBALS>(Make("GLOBALS"));
		globals.fireDebuff1Assign = Art("fireDebuff1");
		globals.movementCrystalBuffAssign = Art("movementCrystalBuff");
		globals.movementCrystalBuffFullAssign = Art("movementCrystalBuffFull");
		globals.cooldownBuffAssign = Art("cooldownBuff");
		globals.cooldownBuffFullAssign = Art("cooldownBuffFull");
		globals.damageReductBuffAssign = Art("damageReductBuff");
		globals.damageReductBuffFullAssign = Art("damageReductBuffFull");
		// Arts numbers the names from zero, so this gives gameTexture0 through gameTexture17.
		globals.gameTexturesAssign = Arts("gameTexture", 18);	// the buffs' icons, by index

		GameObject spawner = Make("Spawner");
		// The spawner sits at x -210, midway between the respawn points at -275 and -145. Its y of
		// -105 is five above the floor's top at -110.
		spawner.transform.position = new Vector3(-210, -105, 0);
		// Instantiate gets the player avatar's transform and the bot template from Avatars, whose
		// getters build each prefab on the first access.
		Instantiate spawn = Add<Instantiate>(spawner);
		spawn.SpaceCraft = Avatars.SpaceCraft.transform;
		spawn.botTemplate = Avatars.Bot;
		// Make's second argument is the tag, as in Block and HudText, so this object carries the
		// tag SpellLibrary.
		SpellLibrary library = Add<SpellLibrary>(Make("SpellLibrary", "SpellLibrary"));
		library.spellLists = SpellPrefabs.spellLists;
		library.iconLists = SpellPrefabs.iconLists;

		ArenaMap();
		PracticeLedge();
		ArenaSingletons();
		ArenaHud();
	}

	// The floor and walls, spawns, the arena master's teleports, the bots' triggers, crystals, mushrooms, water, bounds and the lift.
	static void ArenaMap ()
	{
		// The floor, centred at -210 and 160 wide, spans x -290 to -130, with its top at y -110.
		// The 2-wide walls at -291 and -129 have inner faces at -290 and -130, closing its ends,
		// and at 44 high around -90 they rise from -112 to -68.
		Block("Floor", "Terrain", new Vector3(-210, -111, 0), new Vector3(160, 2, 20), false);
		Block("WallLeft", "Terrain", new Vector3(-291, -90, 0), new Vector3(2, 44, 20), false);
		Block("WallRight", "Terrain", new Vector3(-129, -90, 0), new Vector3(2, 44, 20), false);
		// The lift is 8 wide at x -232, so it spans -236 to -228, which is exactly where the
		// practice ledge's left end lies (-212 - 16 = -228).
		MovingPlatformsUD lift = Add<MovingPlatformsUD>(Block("Lift", "Terrain", new Vector3(-232, -103, 0), new Vector3(8, 1, 20), false));
		lift.platformSpeed = 2;	// from just below the floor's top to just above the practice ledge's, beside it
		lift.maxUp = 8;
		lift.maxDown = 8;

		// Both respawn points sit at y -108, 2 above the floor's top, and are tagged with their
		// own names.
		Make("RespawnTeam1", "RespawnTeam1").transform.position = new Vector3(-275, -108, 0);
		Make("RespawnTeam2", "RespawnTeam2").transform.position = new Vector3(-145, -108, 0);
		Add<SpawnBlocker>(Block("SpawnBlocker1", "Untagged", new Vector3(-275, -96, 0), new Vector3(12, 10, 20), true));
		Add<SpawnBlocker>(Block("SpawnBlocker2", "Untagged", new Vector3(-145, -96, 0), new Vector3(12, 10, 20), true));
		// MapBounds is a trigger far below the floor: 400 wide and 10 high at y -140, it covers x
		// -410 to -10 and y -145 to -135.
		Add<MapBounds>(Block("MapBounds", "Untagged", new Vector3(-210, -140, 0), new Vector3(400, 10, 60), true));
		// The water, 6 wide and 1 high at (-160, -109.5), lies from x -163 to -157 and from the
		// floor's top at -110 up to -109. HurtfulWater gets 1 damage per second.
		Add<HurtfulWater>(Block("HurtfulWater", "Untagged", new Vector3(-160, -109.5f, 0), new Vector3(6, 1, 20), true)).damagePerSecond = 1;

		// The arena master walks until a teleport location's trigger sends him to one of them.
		Add<ArenaMasterCollider>(Block("TeleportLeft", "TeleportLocation", new Vector3(-284, -107, 0), new Vector3(4, 6, 20), true)).val = 1;
		// The two teleport triggers sit just inside the walls, at -284 and -136, with opposite val
		// signs: 1 on the left, -1 on the right.
		Add<ArenaMasterCollider>(Block("TeleportRight", "TeleportLocation", new Vector3(-136, -107, 0), new Vector3(4, 6, 20), true)).val = -1;

		// The bots' triggers: turn back at the walls, jump before the water, pick a way in the middle.
		Add<TerrainCollider>(Block("BotTurnRight", "Untagged", new Vector3(-287, -107, 0), new Vector3(4, 6, 20), true)).val = 1;
		// Each turn trigger is 4 wide and just inside a wall; -287 covers -289 to -285, beside the
		// left wall's face at -290. They carry val 1 at the left and -1 at the right.
		Add<TerrainCollider>(Block("BotTurnLeft", "Untagged", new Vector3(-133, -107, 0), new Vector3(4, 6, 20), true)).val = -1;
		// The jump triggers stand 3 outside the water's edges: -166 is left of -163, and -154 is
		// right of -157. A bot walking along the floor from either side therefore meets one before
		// the water.
		Add<TerrainCollider>(Block("BotJumpLeftOfWater", "Untagged", new Vector3(-166, -107, 0), new Vector3(2, 6, 20), true)).jumpID = 1;
		Add<TerrainCollider>(Block("BotJumpRightOfWater", "Untagged", new Vector3(-154, -107, 0), new Vector3(2, 6, 20), true)).jumpID = 1;
		// The middle trigger at x -210 uses val 2 and an even chanceForRight of 50. It is the only
		// TerrainCollider here given a chance.
		TerrainCollider middle = Add<TerrainCollider>(Block("BotPickWay", "Untagged", new Vector3(-210, -107, 0), new Vector3(2, 6, 20), true));
		middle.val = 2;
		middle.chanceForRight = 50;

		// The crystals sit 30 apart at x -240, -210 and -180, and the two mushrooms lie between
		// them at -225 and -195.
		PlaceCrystal<MovementCrystal>("MovementCrystal", -240, Color.yellow);
		PlaceCrystal<DamageReductionCrystal>("DamageReductionCrystal", -210, Color.green);
		PlaceCrystal<CooldownCrystal>("CooldownCrystal", -180, Color.cyan);
		Mushroom("Mushroom1", -225);
		Mushroom("Mushroom2", -195);
	}

	// A crystal's trigger with its model (renderer) and light, which GameManager.ToggleCrystals recolours.
	static void PlaceCrystal<T> (string name, float x, Color color) where T : Crystal
	{
		// A 3-high box centred at y -108.5 has its bottom at -110, the floor's top, so each
		// crystal rests on the floor. Every crystal shares the tag Crystal.
		GameObject crystal = Block(name, "Crystal", new Vector3(x, -108.5f, 0), new Vector3(3, 3, 20), true);
		// The model and the light are made under the crystal object, and the crystal script gets a
		// reference to both.
		GameObject model = Make("Model", "Untagged", crystal);
		// Each crystal gets a new Material of its own, so setting its colour changes only this
		// crystal's model.
		Add<MeshRenderer>(model).material = new Material();
		model.renderer.material.color = color;
		GameObject lighting = Make("Light", "Untagged", crystal);
		Light light = Add<Light>(lighting);
		light.color = color;
		light.intensity = 4;
		// The script is added last, once the model and light exist. T is bound to Crystal, which
		// is what lets cryModel and lighting be set for every crystal kind.
		T script = Add<T>(crystal);
		script.cryModel = model;
		script.lighting = lighting;
	}

	static void Mushroom (string name, float x)
	{
		// A 2-high box at y -109 also has its bottom at the floor's top, -110.
		GameObject mushroom = Block(name, "Untagged", new Vector3(x, -109, 0), new Vector3(2, 2, 20), true);
		// Unlike the crystals, each mushroom gets a NetworkView, and its spores emitter is a child
		// object.
		Add<NetworkView>(mushroom);
		Add<ParticleEmitter>(Make("Spores", "Untagged", mushroom));
		MushroomLogic logic = Add<MushroomLogic>(mushroom);
		logic.crystalRespawnTime = 20;
		logic.percentHealthReturn = 0.3f;
		logic.percentManaReturn = 0.3f;
	}

	// The practice enemies, on a ledge reached from the lift: a turret, a fireball caster
	// guarding a training monster, and a fire trap.
	static void PracticeLedge ()
	{
		// The ledge, 32 wide and 1 high at (-212, -95.5), spans x -228 to -196 with its top at
		// -95. Every practice object below stands within that x range.
		Block("PracticeLedge", "Terrain", new Vector3(-212, -95.5f, 0), new Vector3(32, 1, 20), false);
		// The monster's 2-high box centred at -94 rests on the ledge top at -95. It is a trigger
		// tagged Monster.
		GameObject monster = Block("PracticeMonster", "Monster", new Vector3(-210, -94, 0), new Vector3(1, 2, 2), true);
		GameAIScript dummy = Add<GameAIScript>(monster);
		dummy.enabled = false;	// only its health, team and experience are used
		// Assignment runs right to left: maxHealth is set to 5 and currentHealth takes the same
		// value, so the monster starts at full health.
		dummy.currentHealth = dummy.maxHealth = 5;
		dummy.completeModel = Make("Model", "Untagged", monster);

		GameObject turret = Make("Turret");
		turret.transform.position = new Vector3(-200, -93.5f, 0);
		Add<SphereCollider>(turret).radius = 4;
		// The trigger flag is set through the object's collider property. The sphere is the only
		// collider this code adds to the turret.
		turret.collider.isTrigger = true;
		TurretBots bots = Add<TurretBots>(turret);
		// The turret object is its own BotModel, and its enemyFinder is the shared TargetPulse
		// prefab returned by Pulse.
		bots.BotModel = turret;
		bots.enemyFinder = Pulse();
		bots.botAttack = SpellPrefabs.botAttack;

		GameObject caster = Make("FireCaster");
		caster.transform.position = new Vector3(-222, -93.5f, 0);
		Add<SphereCollider>(caster).radius = 6;
		caster.collider.isTrigger = true;
		EnemyAIScript ai = Add<EnemyAIScript>(caster);
		ai.enemyFinder = SpellPrefabs.enemyFinder;
		ai.aiAttack = SpellPrefabs.fireball;
		// enemyModel is the practice monster built above, which ties the caster to that object.
		ai.enemyModel = monster;

		// The trap is 2 wide and 0.5 high at y -94.75, so it lies flat on the ledge top from -95
		// to -94.5. At x -216 it sits between the caster at -222 and the monster at -210.
		FireTrapScript trap = Add<FireTrapScript>(Block("FireTrap", "Untagged", new Vector3(-216, -94.75f, 0), new Vector3(2, 0.5f, 2), true));
		trap.teamOwner = 1;
		trap.timeToArm = 2;
		trap.lifetime = 100000;
	}

	// The objects the scripts find by tag, the score, the camera and the match's prefabs.
	static void ArenaSingletons ()
	{
		GameObject manager = Make("GameManager", "GameManager");
		Add<AudioSource>(manager);
		GUITexture fade = Add<GUITexture>(manager);
		fade.texture = Art("black");
		// The fade starts as fully transparent black. Its 1280 by 720 inset matches the screen
		// size Program sets.
		fade.color = new Color(0, 0, 0, 0);
		fade.pixelInset = new Rect(0, 0, 1280, 720);
		GameManager game = Add<GameManager>(manager);
		// A team needs a score of 5. The two counters sit at viewport x 0.45 and 0.55, either side
		// of the centre, near the top.
		game.scoreRequirement = 5;
		game.scoreCounterOne = Score("ScoreTeam1", 1, 0.45f);
		game.scoreCounterTwo = Score("ScoreTeam2", 2, 0.55f);
		game.endGameMessager = HudText("EndGameMessager", 0.5f, 0.5f);
		Add<EndGameMessager>(game.endGameMessager);
		// After the first arena load, PostGameLobbyPrefab returns the cached prefab, so on later
		// loads the manager gets the same object.
		game.endGameInstantiator = PostGameLobbyPrefab();
		game.gameMasterLaugh = new AudioClip{name = "gameMasterLaugh"};
		Add<ScoreRequirement>(HudText("ScoreRequirement", 0.5f, 0.98f));

		StatAllocator stats = Add<StatAllocator>(Make("StatAllocator", "StatAllocator"));
		stats.backgroundTexture = Art("statBackground");
		stats.statDescriptionTex = Art("statDescription");
		stats.borderPadding = 30;
		stats.itemPadding = 40;
		stats.headerSpace = 40;
		stats.tutorialMessage = "You have fallen. Spend your stat points with + and - before you respawn.";
		// Both stat arrays hold nine ones, matching the nine entries of each description array.
		// Only indices 4 to 8 have names and texts; the first four are left empty.
		stats.skillStats = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		stats.properStats = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		stats.skillDescriptions = new string[] { "", "", "", "", "Health", "Mana", "Mana Regeneration", "Movement", "Lifesteal" };
		stats.skillMainDescriptions = new string[] { "", "", "", "", "Raises maximum health.", "Raises maximum mana.",
			"Raises mana regeneration.", "Raises movement speed and jump height.", "Heals you for part of the damage you deal." };
		stats.HEALTH_INCREASE = 1;
		stats.MANA_INCREASE = 10;
		stats.MANA_REGENERATION_INCREASE = 1;
		stats.MOVEMENT_SPEED_INCREASE = 5;
		stats.JUMP_HEIGHT_INCREASE = 1;
		stats.LIFESTEAL_INCREASE = 0.05f;

		GameObject charger = Make("SpellCharger", "SpellCharger");
		Add<AudioSource>(charger).clip = new AudioClip{name = "charging"};
		PowerSpellCharge charge = Add<PowerSpellCharge>(charger);
		charge.enabled = false;	// GameStartCountdown turns it on when the match begins
		charge.unchargedTexture = Art("unchargedBar");
		charge.chargedTexture = Art("chargedBar");
		charge.completelyChargedTexture = Art("completelyChargedBar");
		charge.maxChargeTime = 2;
		// autoReleaseTime is one second past maxChargeTime: 3 against 2.
		charge.autoReleaseTime = 3;

		// HudText's optional tag is used here, giving these three messagers their own tags. The
		// tutorial's fade in, display and fade out times add up to 8.
		Typewriter tutorial = Add<Typewriter>(HudText("TutorialMessager", 0.5f, 0.8f, "TutorialMessager"));
		tutorial.fadeInTime = 1;
		tutorial.displayTime = 5;
		tutorial.fadeOutTime = 2;
		Add<UIMessager>(HudText("GameMessager", 0.5f, 0.7f, "GameMessager"));
		ExperienceViewer xp = Add<ExperienceViewer>(HudText("ExperienceViewer", 0.5f, 0.55f, "ExperienceViewer"));
		xp.textColor = Color.yellow;
		// initialPosition repeats the viewport position that HudText gave this object, (0.5,
		// 0.55).
		xp.initialPosition = new Vector3(0.5f, 0.55f, 0);
		xp.speed = 0.05f;
		xp.decayTime = 1;
		Add<BloodyBorderController>(HudTexture("BloodyBorder", 0, 0, new Rect(0, 0, 1280, 720), "BloodyBorder"));

		GameObject chat = Make("InGameChat", "InGameChat");
		Add<NetworkView>(chat);
		InGameChat chatScript = Add<InGameChat>(chat);
		chatScript.textStyle = new GUIStyle();
		chatScript.chatBackground = Art("chatBackground");

		GameObject countdown = Make("GameStartCountdown");
		Add<NetworkView>(countdown);
		GameStartCountdown start = Add<GameStartCountdown>(countdown);
		start.countdownTime = 5;
		start.countdownStyle = new GUIStyle();
		start.backgroundTexture = Art("countdownBackground");
		// The countdown gets the arena master prefab, which ArenaMasterPrefab builds only once.
		start.arenaMaster = ArenaMasterPrefab();

		GameObject menu = Make("MenuScreen");
		Add<NetworkView>(menu);
		MenuScreen menuScreen = Add<MenuScreen>(menu);
		menuScreen.backgroundTexture = Art("menuBackground");
		menuScreen.menuStyle = new GUIStyle();
		menuScreen.textStyle = new GUIStyle();

		GameObject camera = Make("MainCamera", "MainCamera");
		// The camera starts at the spawner plus the follow offset: (-210, -105, 0) + (0, 3, -30) =
		// (-210, -102, -30).
		camera.transform.position = new Vector3(-210, -102, -30);
		Add<Camera>(camera);
		Add<SmoothPlatformerCamera>(camera).offsetVector = new Vector3(0, 3, -30);
		GameObject minimap = Make("MinimapCamera");
		minimap.transform.position = new Vector3(-210, -100, -120);
		MinimapNormalise normalise = Add<MinimapNormalise>(minimap);
		// MinimapNormalise gets the Camera added to its own object, placed over the same x as the
		// main camera but at z -120, and a 256 by 128 rect.
		normalise.minimap = Add<Camera>(minimap);
		normalise.pos = new Rect(10, 10, 256, 128);
	}

	/// <summary>
	/// Places a GUIText at viewport (x, 0.95) whose ScoreCounter reads the given team number.
	/// </summary>
	static GameObject Score (string name, int team, float x)
	{
		GameObject score = HudText(name, x, 0.95f);
		Add<ScoreCounter>(score).teamID = team;
		return score;
	}

	// GameManager's endGameInstantiator: carries the result and scores into the PostGameLobby scene.
	static GameObject PostGameLobbyPrefab ()
	{
		// When the cache is filled it is returned. The first call builds the lobby object, passes
		// it to Host.Asset and stores the result.
		if (postGameLobby != null)
			return postGameLobby;
		GameObject go = Make("PostGameLobby", "PostGameLobby");
		Add<NetworkView>(go);
		PostGameLobby lobby = Add<PostGameLobby>(go);
		// 1440 by 900 is the same reference size that LobbyScript and NetworkLevelLoad get.
		lobby.originalWidth = 1440;
		lobby.originalHeight = 900;
		// The class textures are ordered Fire, Water, Nature, the same order as LobbyScript's
		// classNames and the scoreboard's classTextures.
		lobby.classTextures = new Texture[] { Art("FireClass"), Art("WaterClass"), Art("NatureClass") };
		lobby.teamBackground = Art("teamBackground");
		lobby.textStyle = new GUIStyle();
		lobby.textStyleCentered = new GUIStyle();
		lobby.titleStyle = new GUIStyle();
		lobby.buttonStyle = new GUIStyle();
		lobby.textboxStyle = new GUIStyle();
		return postGameLobby = Host.Asset(go);
	}

	// GameStartCountdown's arenaMaster: walks, teleports, and ticks his aura on the avatars in it.
	static GameObject ArenaMasterPrefab ()
	{
		// Cached the same way as the lobby, so every arena load shares one arena master prefab.
		if (arenaMaster != null)
			return arenaMaster;
		GameObject go = Make("ArenaMaster", "ArenaMaster");
		Add<NetworkView>(go);
		CharacterController controller = Add<CharacterController>(go);
		controller.radius = 1;
		controller.height = 3;
		BoxCollider reach = Add<BoxCollider>(go);	// the aura, deep enough to reach the avatars' plane from his
		reach.size = new Vector3(8, 6, 12);		// walk at z 4.6
		reach.isTrigger = true;
		GameObject model = Make("Model", "Untagged", go);
		Add<Animation>(model);
		GameObject aura = Make("Aura", "Untagged", go);
		Add<MeshRenderer>(aura).material = new Material();

		// Movement drives the model and its Animation. Its teleport effect is a separate asset
		// with a NetworkView, particles and TeleportScript.
		GameMasterMovement movement = Add<GameMasterMovement>(go);
		movement.movementSpeed = 3;
		movement.model = model;
		movement.animationModel = model;
		GameObject teleport = Make("TeleportEffect");
		Add<NetworkView>(teleport);
		Add<ParticleEmitter>(teleport);
		Add<TeleportScript>(teleport);
		movement.teleportEffect = Host.Asset(teleport);

		GameMasterAura auraScript = Add<GameMasterAura>(go);
		auraScript.tickDuration = 1;
		auraScript.basePercent = 0.05f;
		auraScript.baseDamageModifier = 1.05f;
		auraScript.maximumDamageModifier = 1.3f;
		auraScript.aura = aura;
		auraScript.goodColor = Color.yellow;
		auraScript.badColor = Color.red;
		auraScript.helpful = true;
		auraScript.changeTime = 60;
		return arenaMaster = Host.Asset(go);
	}

	// The level's HUD: bars, texts, gauges, spell slots, buffs, scoreboard, allies, cursor and overlays.
	static void ArenaHud ()
	{
		// The health bar (y 60) and mana bar (y 35) are both 200 wide from x 20, so they end at
		// 220. The 48-pixel gauges at 230 and 280 sit just to their right, each with ten frames.
		Add<GUIHealthBar>(HudTexture("HealthBar", 0, 0, new Rect(20, 60, 200, 20))).barWidth = 200;
		Add<GUIManaBar>(HudTexture("ManaBar", 0, 0, new Rect(20, 35, 200, 20))).barWidth = 200;
		Add<HealthBarText>(HudText("HealthText", 0.09f, 0.1f)).textColor = Color.white;
		Add<ManaBarText>(HudText("ManaText", 0.09f, 0.065f)).textColor = Color.white;
		Add<HealthGauge>(HudTexture("HealthGauge", 0, 0, new Rect(230, 40, 48, 48))).progressLevels = Arts("healthGauge", 10);
		Add<ManaGauge>(HudTexture("ManaGauge", 0, 0, new Rect(280, 40, 48, 48))).progressLevels = Arts("manaGauge", 10);
		Add<GUILevel>(HudText("Level", 0.02f, 0.2f)).textColor = Color.white;
		Add<ExperienceBar>(HudTexture("ExperienceBar", 0, 0, new Rect(5, 90, 10, 113)));
		ExperienceBarMask mask = Add<ExperienceBarMask>(HudTexture("ExperienceBarMask", 0, 0, new Rect(5, 90, 10, 113)));
		// startingPosition 203 is the bar's top edge, inset y 90 plus height 113. The mask and the
		// bar share that same rect.
		mask.startingPosition = 203;
		mask.maxHeight = 113;
		Add<ArmorScript>(HudText("Armor", 0.3f, 0.05f));
		Add<AttackScript>(HudText("Attack", 0.3f, 0.08f));
		Add<MovementScript>(HudText("Movement", 0.3f, 0.11f));

		// Four spell slots are spaced 0.05 apart in viewport x: i from 0 to 3 gives 0.42, 0.47,
		// 0.52 and 0.57. Each slot stacks an icon and a sweep at y 0.05, whose 50-pixel insets are
		// centred by the -25 offset, and a cooldown text above them at y 0.09.
		for (int i = 0; i < 4; i++) {
			float x = 0.42f + 0.05f * i;
			SpellIcon icon = Add<SpellIcon>(HudTexture("SpellIcon" + i, x, 0.05f, new Rect(-25, 0, 50, 50)));
			icon.iconToSearch = i;
			icon.autoAttacks = SpellPrefabs.autoAttackIcons;
			CircularProgressBar sweep = Add<CircularProgressBar>(HudTexture("SpellSweep" + i, x, 0.05f, new Rect(-25, 0, 50, 50)));
			sweep.spellIndex = i;
			// Each sweep gets its own array of eight frames, cooldownSweep0 to cooldownSweep7,
			// because Arts builds a new array on every call.
			sweep.progressLevels = Arts("cooldownSweep", 8);
			SpellCooldownMonitor monitor = Add<SpellCooldownMonitor>(HudText("SpellCooldown" + i, x, 0.09f));
			monitor.spellIndex = i;
			monitor.col = Color.white;
		}
		// Five HUD scripts share this one untagged object.
		GameObject hud = Make("HUD");
		Add<SpellDisplay>(hud);
		BuffDisplay buffs = Add<BuffDisplay>(hud);
		buffs.offset = new Vector3(20, 260, 0);
		// Buffs start at x 20 and debuffs at x 1260, 20 in from each side of the 1280-wide screen,
		// both at y 260.
		buffs.debuffOffset = new Vector3(1260, 260, 0);
		buffs.padding = 45;
		buffs.iconSize = 40;
		buffs.buffDescStyle = new GUIStyle();
		buffs.stackStyle = new GUIStyle();
		buffs.tooltipBackground = Art("tooltipBackground");
		buffs.progressLevels = Arts("buffTimer", 10);
		IngameScoreboard board = Add<IngameScoreboard>(hud);
		board.backgroundTexture = Art("scoreboardBackground");
		board.classTextures = new Texture[] { Art("FireClass"), Art("WaterClass"), Art("NatureClass") };
		board.deadTexture = Art("dead");
		board.offset = new Vector3(20, 10, 0);
		board.style = new GUIStyle();
		AllyGUI allies = Add<AllyGUI>(hud);
		allies.fireText = Art("FireClass");
		allies.waterText = Art("WaterClass");
		allies.natureText = Art("NatureClass");
		allies.healthBarTexture = Art("allyHealth");
		allies.manaBarTexture = Art("allyMana");
		allies.textStyle = new GUIStyle();
		MouseTexturer cursor = Add<MouseTexturer>(hud);
		cursor.cursorImage = Art("cursor");
		cursor.deadImage = Art("deadCursor");

		GameObject tooltip = HudText("Tooltip", 0.02f, 0.35f);
		Add<GUITexture>(tooltip).texture = Art("tooltipBox");
		Add<InGameTooltipDisplay>(tooltip);
		// HudTexture returns the object, so its GUITexture is fetched here to tint it. Red at
		// alpha 0 starts the flash invisible.
		GUITexture flash = HudTexture("LowHealthFlash", 0, 0, new Rect(0, 0, 1280, 720)).guiTexture;
		flash.color = new Color(1, 0, 0, 0);
		Add<LowHealthFlasher>(flash.gameObject);

		// Off-screen arrows: the line from the camera to an avatar meets this frame (layer 8) at
		// the screen's edge, where the arrow goes; ScaleToScreen stretches it to the screen.
		GameObject arrows = Make("OffscreenIndicator");
		offscreenIndicator offscreen = Add<offscreenIndicator>(arrows);
		offscreen.indGUI = IndicatorPrefab();
		// Each direction gets two textures, blue first and red second.
		offscreen.upArrow = new Texture[] { Art("upArrowBlue"), Art("upArrowRed") };
		offscreen.downArrow = new Texture[] { Art("downArrowBlue"), Art("downArrowRed") };
		offscreen.leftArrow = new Texture[] { Art("leftArrowBlue"), Art("leftArrowRed") };
		offscreen.rightArrow = new Texture[] { Art("rightArrowBlue"), Art("rightArrowRed") };
		// One thin box is made per side. For up and down, side.x is 0, so the box lies flat (31 by
		// 0.2); for left and right it stands upright (0.2 by 31).
		foreach (Vector3 side in new Vector3[] { Vector3.up, Vector3.down, Vector3.left, Vector3.right }) {
			Vector3 size = side.x == 0 ? new Vector3(31, 0.2f, 2) : new Vector3(0.2f, 31, 2);
			// Block places the box at the origin first; the local position set after parenting is
			// the one that counts.
			GameObject edge = Block("ScreenEdge", "Untagged", Vector3.zero, size, true);
			edge.layer = 8;
			edge.transform.parent = arrows.transform;
			// Moving by 15.5, half of 31, puts up at local (0, 15.5, 0), and the four edges meet
			// at the corners of a 31 by 31 frame.
			edge.transform.localPosition = side * 15.5f;
		}
	}

	// TurretBots' enemyFinder: a short flash at the turret for each target it tracks.
	static GameObject Pulse ()
	{
		// The pulse is built only on the first call, and its ExplosionController gets a lifespan
		// of 0.1.
		if (pulse == null) {
			GameObject go = Make("TargetPulse");
			Add<ParticleEmitter>(go);
			Add<ExplosionController>(go).lifespan = 0.1f;
			pulse = Host.Asset(go);
		}
		return pulse;
	}

	static GameObject IndicatorPrefab ()
	{
		if (indicator == null)
			indicator = Host.Asset(HudTexture("Indicator", 0, 0, new Rect(0, 0, 32, 32)));
		return indicator;
	}

	// The main menu's Tutorial: the tutorial page over a camera following the guide, and the way back.
	static void TutorialScene ()
	{
		// The guide is an empty object that the camera follows. The full-screen tutorial page
		// carries the back button.
		GameObject guide = Make("Guide");
		GameObject camera = Make("MainCamera", "MainCamera");
		Add<Camera>(camera);
		Add<PlatformerCameraScript>(camera).transformToFollow = guide.transform;
		GameObject page = HudTexture("Tutorial", 0, 0, new Rect(0, 0, 1280, 720));
		Add<BackButton>(page).style = new GUIStyle();
	}

	static Texture Art (string name)
	{
		// Only the name is set. Calling Art("FireClass") twice gives two separate Texture objects
		// with the same name.
		return new Texture{name = name};
	}

	static Texture[] Arts (string name, int count)
	{
		// A count of 0 gives an empty array. Names are the base plus the index, so
		// Arts("healthGauge", 10) gives healthGauge0 to healthGauge9.
		Texture[] list = new Texture[count];
		for (int i = 0; i < count; i++)
			list[i] = Art(name + i);
		return list;
	}

	// A GUIText at a viewport position.
	static GameObject HudText (string name, float x, float y, string tag = "Untagged")
	{
		GameObject go = Make(name, tag);
		// For a GUIText, the transform's x and y are viewport coordinates from 0 to 1, so (0.5,
		// 0.5) is the screen centre.
		go.transform.position = new Vector3(x, y, 0);
		Add<GUIText>(go);
		return go;
	}

	// A GUITexture at a viewport position, its art named after it.
	static GameObject HudTexture (string name, float x, float y, Rect inset, string tag = "Untagged")
	{
		GameObject go = Make(name, tag);
		go.transform.position = new Vector3(x, y, 0);
		GUITexture texture = Add<GUITexture>(go);
		// The texture takes the object's name, so HudTexture("HealthBar", ...) carries art named
		// HealthBar. The inset sets its pixel size and its offset from the viewport point.
		texture.texture = Art(name);
		texture.pixelInset = inset;
		return go;
	}

	// An object with a box collider (a solid one or a trigger).
	static GameObject Block (string name, string tag, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = Make(name, tag);
		go.transform.position = position;
		// The box is centred on the object's position, so a block spans position ± size/2 on each
		// axis. false gives a solid collider, true a trigger.
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}
}
