/*
 * Builds the two avatar prefabs, the player's SpaceCraft and the bot, each on its property's first
 * read; the result is kept in a static field. Build assembles one avatar: physics and networking
 * components, the mage model with hand, arm and staff, GameAIScript, MovementController, the
 * overhead bars and texts, and a spell generator chosen by isBot. Helpers make the materials,
 * particle effects, bars and followers. Each helper except Effect and Materials passes its object
 * to Host.Asset; Effect builds its emitter under the given parent.
 */
using UnityEngine;

/// <summary>
/// The avatar prefabs, built in code in place of Unity's prefab assets: the player's SpaceCraft and
/// the bot template, each with the children, effects and HUD prefabs its scripts use. Built once,
/// as assets; Instantiate / Network.Instantiate clones them.
/// </summary>
public static class Avatars
{
	static GameObject spaceCraft, bot;

	/// <summary>
	/// The first read calls Build and stores the result; every later read returns the stored
	/// prefab. Bot below works the same way.
	/// </summary>
	public static GameObject SpaceCraft {
		get {
			if (spaceCraft == null)
				spaceCraft = Build("SpaceCraft", false);
			return spaceCraft;
		}
	}

	public static GameObject Bot {
		get {
			if (bot == null)
				bot = Build("Bot", true);
			return bot;
		}
	}

	static GameObject Build (string name, bool isBot)
	{
		GameObject go = Scenes.Make(name, "NetworkAvatar");
		CharacterController controller = Scenes.Add<CharacterController>(go);
		controller.radius = 0.5f;
		controller.height = 2;
		// A kinematic body without gravity is not moved by physics forces.
		Rigidbody body = Scenes.Add<Rigidbody>(go);
		body.isKinematic = true;
		body.useGravity = false;
		Scenes.Add<AudioSource>(go);
		NetworkView view = Scenes.Add<NetworkView>(go);
		PlayerNetworkingData netData = Scenes.Add<PlayerNetworkingData>(go);
		netData.enabled = false;	// NetworkDataSetup turns it on when the avatar is network-instantiated
		// The NetworkView observes PlayerNetworkingData, so that component is what the view
		// synchronises.
		view.observed = netData;
		Scenes.Add<NetworkDataSetup>(go);

		// The model: Animation with "walk" and "doublejump", a body the team colour and Wooden Form
		// paint, and a hand bone the arm keeps to, holding the staff whose eighth material shows the class.
		GameObject model = Scenes.Make("Mage", "Untagged", go);
		Scenes.Add<Animation>(model);
		GameObject mesh = Scenes.Make("Body", "Untagged", model);
		Scenes.Add<SkinnedMeshRenderer>(mesh).materials = Materials(1);
		GameObject hand = Scenes.Make("Hand", "Untagged", model);
		hand.transform.localPosition = new Vector3(0, 0.5f, 0);
		GameObject arm = Scenes.Make("Arm", "Untagged", go);
		Scenes.Add<AttachmentScript>(arm).target = hand.transform;
		Scenes.Add<ArmFollower>(arm);
		GameObject staff = Scenes.Make("Staff", "Untagged", arm);
		Scenes.Add<MeshRenderer>(staff).materials = Materials(8);
		// spellSpawn, like the hand, sits 0.5 above its parent's origin.
		GameObject spellSpawn = Scenes.Make("spellSpawn", "Untagged", go);
		spellSpawn.transform.localPosition = new Vector3(0, 0.5f, 0);
		GameObject marker = Scenes.Make("MinimapMarker", "Untagged", go);
		Scenes.Add<MeshRenderer>(marker).material = new Material();
		Scenes.Add<MinimapCharacterMarker>(marker).characterToFollow = go;

		GameAIScript ai = Scenes.Add<GameAIScript>(go);
		ai.isBot = isBot;
		ai.respawnTime = 10;
		ai.animatedCharacter = model;
		ai.graphic = mesh;
		ai.bodyToChange = mesh;
		ai.gunObject = staff;
		ai.spellSpawn = spellSpawn;
		// chargeEffect is a child emitter of this avatar rather than a separate asset, and it
		// starts with emit off.
		ai.chargeEffect = Effect("ChargeEffect", go);
		ai.effects = BuffEffects();
		ai.levelUpEffect = LevelUpEffect();
		ai.deathEffect = DeathEffect();
		ai.regularBody = new Texture{name = "mageBody"};
		ai.woodenForm = new Texture{name = "woodenFormBody"};
		ai.levelUp = new AudioClip{name = "levelUp"};
		ai.teamDeath = new AudioClip{name = "teamDeath"};
		// CheckCreatureLiving gets the same death effect prefab as GameAIScript.
		Scenes.Add<CheckCreatureLiving>(go).deathEffect = ai.deathEffect;

		MovementController mc = Scenes.Add<MovementController>(go);
		mc.isAlive = isBot;	// Instantiate's Respawn brings the own avatar alive; remote copies only follow the network
		mc.initialMoveSpeed = 80;
		mc.currentWalkSpeed = 80;
		mc.gravity = 60;
		mc.initialMaxVelocity = new Vector3(15, 40, 0);
		// Vector3 is a struct, so currentMaxVelocity receives a copy, and changing it leaves
		// initialMaxVelocity as it was.
		mc.currentMaxVelocity = mc.initialMaxVelocity;
		mc.decayFactor = 0.5f;
		mc.frictionDecay = 0.8f;
		mc.jumpHeight = 25;
		mc.turnFactor = 2;
		// There are five grounded flags, all false at the start.
		mc.groundedPast = new bool[5];
		mc.amt = 1;
		mc.blarg = 2;	// a blocked bot jumps; it turns on its random timer or a TerrainCollider trigger

		HealthBarInstantiator bars = Scenes.Add<HealthBarInstantiator>(go);
		bars.healthBar = Bar("HealthBar", HealthBarPos.BAR_TYPE.Health, 2.2f);
		bars.manaBar = Bar("ManaBar", HealthBarPos.BAR_TYPE.Mana, 1.9f);
		// The level texture and the level text share one offset, so the text sits on its texture.
		// The name (2.8) and the team icon (3.4) go above the bars at 2.2 and 1.9.
		bars.levelTexture = Follower("LevelTexture", false, new Vector3(-1.6f, 2.1f, 0));
		bars.levelText = Follower("LevelText", true, new Vector3(-1.6f, 2.1f, 0));
		bars.nameText = Follower("NameText", true, new Vector3(0, 2.8f, 0));
		bars.teamIcon = Follower("TeamIcon", false, new Vector3(0, 3.4f, 0));
		TeamIconTextureAssign icon = Scenes.Add<TeamIconTextureAssign>(bars.teamIcon);
		icon.teamOneTexture = new Texture{name = "teamOneIcon"};
		icon.teamTwoTexture = new Texture{name = "teamTwoIcon"};

		Scenes.Add<DamageTextController>(go).textStyle = new GUIStyle();
		Scenes.Add<BuffTextController>(go);
		// Bots draw from SpellPrefabs.botSpells through BotSpellGenerator, while the player avatar
		// gets SpellGenerator with the auto attacks. Both use a 0.5 global cooldown.
		if (isBot) {
			BotSpellGenerator spells = Scenes.Add<BotSpellGenerator>(go);
			spells.GLOBAL_COOLDOWN = 0.5f;
			spells.potentialSpells = SpellPrefabs.botSpells;
		} else {
			SpellGenerator spells = Scenes.Add<SpellGenerator>(go);
			spells.GLOBAL_COOLDOWN = 0.5f;
			spells.autoAttacks = SpellPrefabs.autoAttacks;
		}
		return Host.Asset(go);
	}

	static Material[] Materials (int count)
	{
		Material[] materials = new Material[count];
		// Every slot gets its own new Material, so the materials can be changed one at a time.
		for (int i = 0; i < count; i++)
			materials[i] = new Material();
		return materials;
	}

	static GameObject Effect (string name, GameObject parent)
	{
		GameObject go = Scenes.Make(name, "Untagged", parent);
		Scenes.Add<ParticleEmitter>(go).emit = false;
		return go;
	}

	// GameAIScript reads effects[0] cooldown, [1] damage reduction, [3] movement, [2] arena master.
	static GameObject BuffEffects ()
	{
		GameObject go = Scenes.Make("BuffEffects");
		// The four emitters are children of the BuffEffects object, and the array order matches
		// the indices that GameAIScript reads.
		Scenes.Add<EffectManager>(go).effects = new GameObject[] {
			Effect("CooldownBuffEffect", go), Effect("DamageReductionBuffEffect", go),
			Effect("GameMasterEffect", go), Effect("MovementBuffEffect", go) };
		return Host.Asset(go);
	}

	static GameObject LevelUpEffect ()
	{
		GameObject go = Scenes.Make("LevelUpEffect");
		// The level-up and death effects both emit from the start, with lifespans of 1.5 and 1.
		// Only the death effect has a NetworkView.
		Scenes.Add<ParticleEmitter>(go).emit = true;
		Scenes.Add<LevelUpAnimation>(go);
		Scenes.Add<ExplosionController>(go).lifespan = 1.5f;
		return Host.Asset(go);
	}

	static GameObject DeathEffect ()
	{
		GameObject go = Scenes.Make("DeathEffect");
		Scenes.Add<NetworkView>(go);
		Scenes.Add<ParticleEmitter>(go).emit = true;
		Scenes.Add<ExplosionController>(go).lifespan = 1;
		return Host.Asset(go);
	}

	static GameObject Bar (string name, HealthBarPos.BAR_TYPE type, float height)
	{
		GameObject go = Scenes.Make(name);
		GUITexture texture = Scenes.Add<GUITexture>(go);
		texture.texture = new Texture{name = name};
		// The inset is 100 wide starting at -50, so it is centred on the bar's point, and 6 high.
		// baseWidth 100 equals that width.
		texture.pixelInset = new Rect(-50, 0, 100, 6);
		HealthBarPos pos = Scenes.Add<HealthBarPos>(go);
		pos.barType = type;
		pos.offset = new Vector3(0, height, 0);
		pos.baseWidth = 100;
		return Host.Asset(go);
	}

	static GameObject Follower (string name, bool text, Vector3 offset)
	{
		GameObject go = Scenes.Make(name);
		// text picks a GUIText; otherwise the object gets a GUITexture named after it. Either way,
		// CharacterUiFollow takes the offset.
		if (text)
			Scenes.Add<GUIText>(go);
		else
			Scenes.Add<GUITexture>(go).texture = new Texture{name = name};
		Scenes.Add<CharacterUiFollow>(go).offset = offset;
		return Host.Asset(go);
	}
}
