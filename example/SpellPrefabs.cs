/*
 * Builds every spell object and everything the spells spawn in a static constructor, then exposes
 * them through read-only fields that the spell lists, casters and bots read. Spell wraps each
 * spell script in the same networked setup (kinematic Rigidbody, NetworkView, NetworkProjectile,
 * _SpellManager), while Shot builds the unnetworked shots of the practice enemies. An object a
 * spell spawns is built before the spell that points at it. The per-element groups are then copied
 * by fixed offsets into botSpells, autoAttacks and spellLists, so their order carries meaning.
 * Textures and the audio clip get only a name.
 */
using UnityEngine;

/// <summary>
/// The spell prefabs, built in code in place of Unity's prefab assets: every spell of SpellLibrary,
/// SpellGenerator and BotSpellGenerator, what the spells spawn (shells, thorns, flame patches, the
/// tree, explosions) and the practice enemies' shots. Built once on first use, kept out of scenes.
/// </summary>
public static class SpellPrefabs
{
	// SpellLibrary.spellLists, as LobbyScript lays it out: element * 6 + slot * 2 + choice, the
	// slots being power attack, defensive, utility (SpellGenerator's spells 0-2).
	public static readonly GameObject[] spellLists;
	// SpellLibrary.iconLists: the icons of spellLists, then the auto attacks' (SpellIcon.autoAttacks = autoAttackIcons).
	public static readonly Texture[] iconLists;
	/// <summary>
	/// Indices into iconLists: entries 18, 19 and 20 are the Flamethrower, Hydrobeam and Poison
	/// Beam icons, which follow the 18 lobby icons.
	/// </summary>
	public static readonly int[] autoAttackIcons = { 18, 19, 20 };
	// SpellGenerator.autoAttacks (Fire, Water, Nature), its spell 3.
	public static readonly GameObject[] autoAttacks;
	// BotSpellGenerator.potentialSpells: per class its six lobby spells, then its auto attack.
	public static readonly GameObject[] botSpells;
	// Thorn Gun: a spell script that no list offers.
	public static readonly GameObject thorn;
	// The practice enemies' shots: EnemyAIScript.aiAttack, TurretBots.botAttack, their probe
	// (enemyFinder), and the player's old Projectile.
	public static readonly GameObject fireball, botAttack, enemyFinder, projectile;

	/// <summary>
	/// Runs once, on the first use of any static member, so every field is filled before any reader
	/// sees it. The three blasts come first because most spells point at them.
	/// </summary>
	static SpellPrefabs ()
	{
		GameObject fireBlast = Explosion("FireExplosion"), waterBlast = Explosion("WaterSplash"), natureBlast = Explosion("NatureBurst");

		// The numbers after the tag are trigger radius, cooldown and mana cost, so the meteor gets
		// a 0.7 sphere, a cooldown of 4 and a mana cost of 25.
		MeteorGeneric meteor = Spell<MeteorGeneric>("Projectile", 0.7f, 4f, 25f, "Meteor: a meteor that explodes on terrain or an enemy, hurting every enemy near the blast.");
		meteor.damage = 2.5f; meteor.range = 40f; meteor.speed = 20f; meteor.lifetime = 3f; meteor.aoeRange = 6f;
		meteor.explosionEffect = fireBlast.transform;

		MysticShurikenGeneric boomerang = Spell<MysticShurikenGeneric>("Projectile", 0.6f, 4f, 25f, "Scorching Boomerang: a flaming boomerang that flies back to the player, hurting enemies on the way.");
		boomerang.damage = 1f; boomerang.range = 18f; boomerang.speed = 30f; boomerang.lifetime = 4f;
		boomerang.explosionEffect = fireBlast.transform;

		FlameShieldDefense shield = Spell<FlameShieldDefense>("Untagged", 1.5f, 12f, 5f, "Flame Shield: no damage taken and mana gained, but no moving.");
		shield.duration = 2f;

		FlameCloakDefense cloak = Spell<FlameCloakDefense>("Untagged", 0f, 10f, 15f, "Flame Cloak: much less damage taken, a little burning.");
		cloak.duration = 4f; cloak.damageTakenModifier = 0.34f; cloak.damageTakenPerSecond = 0.1f;

		// The flame patch is spawned, not cast: it has zero cooldown and mana and no sphere, so
		// its trigger box is its only collider. It is built before the sprint because
		// sprint.spawnedComponent points at it.
		FlameSprintEffect patch = Spell<FlameSprintEffect>("Untagged", 0f, 0f, 0f, "Flame patch: burns enemies standing in it.");
		Box(patch.gameObject, new Vector3(1.5f, 0.5f, 2f), Vector3.zero, true);
		patch.tickDuration = 0.5f; patch.damage = 0.1f; patch.duration = 2f;
		Host.Asset(patch.gameObject);
		FlameSprintUtility sprint = Spell<FlameSprintUtility>("Untagged", 0f, 8f, 15f, "Flame Sprint: run much faster at the cost of health, dropping flame patches.");
		sprint.duration = 3f; sprint.tickDuration = 0.3f; sprint.movementModifier = 1.3f; sprint.damageTakenPerSecond = 0.2f;
		sprint.spawnedComponent = patch.gameObject;

		FlameTrapUtility flameTrap = Spell<FlameTrapUtility>("Untagged", 0f, 10f, 20f, "Seismic Trap: a hidden trap that burns an enemy and makes them take more damage.");
		flameTrap.initialDamage = 1f; flameTrap.damagePerSecond = 0.3f; flameTrap.dotDuration = 3f;
		flameTrap.damageModifierDuration = 4f; flameTrap.damageTakenModifier = 1.25f; flameTrap.lifetime = 20f;
		flameTrap.explosionEffect = fireBlast.transform;
		flameTrap.particleEffect = Trap(flameTrap.gameObject, out flameTrap.outline, out flameTrap.indicatorPlane);
		flameTrap.indicators = Textures("FlameTrapTeam1", "FlameTrapTeam2");
		flameTrap.outlineColors = new Color[] { Color.red, Color.blue };

		FlamethrowerAttack flamethrower = Spell<FlamethrowerAttack>("Projectile", 0.5f, 0.1f, 1f, "Flamethrower: a stream of flames.");
		flamethrower.damage = 0.12f; flamethrower.range = 8f; flamethrower.speed = 25f; flamethrower.lifetime = 0.35f;
		flamethrower.explosionEffect = fireBlast.transform;

		SnowballGeneric snowball = Spell<SnowballGeneric>("Projectile", 0f, 3f, 20f, "Snowball: a rolling snowball that hurts more the faster it goes.");
		snowball.damagePerSpeed = 0.1f; snowball.gravity = -30f; snowball.startupPush = 25f; snowball.lifetime = 3f;
		snowball.explosionEffect = waterBlast;
		// The snowball moves as a one-unit-tall CharacterController, which is also its
		// objCollider. Spell got radius 0, so its trigger spheres go on the child objects below
		// instead.
		CharacterController body = snowball.gameObject.AddComponent<CharacterController>();
		body.height = 1f;
		snowball.objCollider = body;
		// A child trigger sphere of radius 0.7, whose SnowballTriggerer refers back to the whole
		// snowball.
		GameObject hitbox = Scenes.Make("Hitbox", "Untagged", snowball.gameObject);
		Sphere(hitbox, 0.7f);
		hitbox.AddComponent<SnowballTriggerer>().snowballObject = snowball.gameObject;
		GameObject top = Scenes.Make("WallStop", "Untagged", snowball.gameObject);
		// A smaller sphere raised 0.4 above the centre for SnowballWallStop. Sphere returns the
		// collider so that its centre can be moved here.
		Sphere(top, 0.3f).center = new Vector3(0f, 0.4f, 0f);
		top.AddComponent<SnowballWallStop>().fullObject = snowball.gameObject;

		// One shell of the shotgun, reached only through shotgun.shell. It has zero cooldown and
		// mana because it is spawned, not cast.
		WaterShotgunSpell shell = Spell<WaterShotgunSpell>("Projectile", 0.4f, 0f, 0f, "Water shell.");
		shell.explosionEffect = waterBlast.transform;
		Host.Asset(shell.gameObject);
		WaterShotgunGeneric shotgun = Spell<WaterShotgunGeneric>("Untagged", 0f, 3f, 20f, "Water Shotgun: a spread of water shells.");
		shotgun.numberOfShells = 6; shotgun.totalAngleDifference = 0.6f; shotgun.shell = shell.gameObject;
		shotgun.damage = 0.5f; shotgun.range = 12f; shotgun.speed = 30f; shotgun.lifetime = 0.5f;

		EtherealStateDefense pulse = Spell<EtherealStateDefense>("Untagged", 1f, 8f, 15f, "Aquatic Pulse: a growing wave that hurts and knocks back the first enemy it meets.");
		pulse.expandRate = 20f; pulse.minSize = 1f; pulse.maxSize = 8f; pulse.damage = 0.8f; pulse.damageReduction = 0.5f; pulse.knockbackVector = 20f;

		RehydrationDefense cloud = Spell<RehydrationDefense>("Untagged", 0f, 12f, 20f, "Water Cloud: a cloud over the player that heals allies beneath it.");
		// A box 7 high, centred 3 below the cloud, spans from 6.5 below it to 0.5 above it, so the
		// trigger covers the ground under the cloud.
		Box(cloud.gameObject, new Vector3(4f, 7f, 2f), new Vector3(0f, -3f, 0f), true);
		cloud.duration = 5f; cloud.healingPerSecond = 0.4f; cloud.tickLength = 0.5f;

		WaterJetpackUtility jetpack = Spell<WaterJetpackUtility>("Projectile", 0.6f, 6f, 15f, "Tidal Boost: a burst of water that throws the player the other way.");
		jetpack.damage = 0.5f; jetpack.range = 10f; jetpack.speed = 30f; jetpack.lifetime = 0.3f; jetpack.pushbackSpeed = 20f;
		jetpack.explosionEffect = waterBlast.transform;

		WaterTrapUtility waterTrap = Spell<WaterTrapUtility>("Untagged", 0f, 10f, 20f, "Geyser Trap: a hidden geyser that hurts and slows an enemy.");
		waterTrap.damage = 1f; waterTrap.lifetime = 20f; waterTrap.slowDuration = 3f; waterTrap.movementModifier = 0.5f;
		waterTrap.explosionEffect = waterBlast.transform;
		waterTrap.particleEffect = Trap(waterTrap.gameObject, out waterTrap.outline, out waterTrap.indicatorPlane);
		waterTrap.indicators = Textures("WaterTrapTeam1", "WaterTrapTeam2");
		waterTrap.outlineColors = new Color[] { Color.red, Color.blue };

		HydrobeamAttack hydrobeam = Spell<HydrobeamAttack>("Projectile", 0.5f, 0.1f, 1f, "Hydrobeam: a beam of frost that slows.");
		hydrobeam.damage = 0.1f; hydrobeam.range = 8f; hydrobeam.speed = 25f; hydrobeam.lifetime = 0.35f;
		hydrobeam.slowModifier = 0.9f; hydrobeam.slowDuration = 1.5f; hydrobeam.maxStacks = 5;
		hydrobeam.explosionEffect = waterBlast.transform;

		SpikeLance lance = Spell<SpikeLance>("Projectile", 0.5f, 4f, 25f, "Spike Lance: a spear that hurts more the farther it flies.");
		lance.damage = 1.5f; lance.range = 40f; lance.speed = 35f; lance.lifetime = 1.5f; lance.percentIncreasePer100 = 2f;
		lance.explosionEffect = natureBlast.transform;

		// The thorn the bomb spawns, reached only through bomb.thornObject. It is built first so
		// that the bomb can point at it.
		SpawnedThorn spawnedThorn = Spell<SpawnedThorn>("Projectile", 0.3f, 0f, 0f, "Thorn.");
		spawnedThorn.explosionEffect = natureBlast.transform;
		Host.Asset(spawnedThorn.gameObject);
		ThornBombGeneric bomb = Spell<ThornBombGeneric>("Projectile", 0.6f, 4f, 25f, "Thorn Bomb: a bomb that bursts into thorns.");
		bomb.bombRange = 20f; bomb.bombSpeed = 20f; bomb.bombLifetime = 2f; bomb.thornsToSpawn = 8;
		bomb.thornDamage = 0.4f; bomb.thornRange = 10f; bomb.thornSpeed = 25f; bomb.thornLifetime = 0.5f;
		bomb.thornObject = spawnedThorn.gameObject;

		// The tree does not go through Spell, so it has no Rigidbody or _SpellManager, only a
		// NetworkView, and it is tagged Terrain.
		GameObject tree = Scenes.Make("Tree", "Terrain");
		tree.AddComponent<NetworkView>();
		TreeEffect growth = tree.AddComponent<TreeEffect>();
		growth.spawnTime = 0.5f; growth.lifetime = 5f;
		// A solid, non-trigger box 6 high and centred at 3. It spans from the tree's origin up to
		// 6, so it blocks movement like a wall.
		Box(tree, new Vector3(1.5f, 6f, 2f), new Vector3(0f, 3f, 0f), false);
		Host.Asset(tree);
		TreeWallDefense seed = Spell<TreeWallDefense>("Untagged", 0.4f, 10f, 15f, "Tree Wall: a seed that grows into a tree on terrain.");
		seed.range = 15f; seed.speed = 25f; seed.lifetime = 1f; seed.treeObject = tree;

		WoodenFormDefense woodenForm = Spell<WoodenFormDefense>("Untagged", 0f, 12f, 20f, "Wooden Form: a shield of wood that absorbs damage.");
		woodenForm.duration = 5f; woodenForm.damageTakenModifier = 2f;

		GrapplingVineUtility vine = Spell<GrapplingVineUtility>("Untagged", 0f, 6f, 15f, "Grappling Vine: a vine that pulls the player to terrain, then a burst of speed.");
		Box(vine.gameObject, new Vector3(0.3f, 0.3f, 1f), Vector3.zero, true);
		vine.gameObject.AddComponent<AudioSource>();
		vine.grappleSpeed = 20f; vine.grappleHit = new AudioClip { name = "grappleHit" };

		NatureTrapUtility natureTrap = Spell<NatureTrapUtility>("Untagged", 0f, 10f, 20f, "Nature Trap: a hidden trap that roots and burns an enemy.");
		natureTrap.initialDamage = 0.8f; natureTrap.damagePerSecond = 0.3f; natureTrap.dotDuration = 3f;
		natureTrap.lifetime = 20f; natureTrap.holdDuration = 1.5f; natureTrap.explosionEffect = natureBlast;
		natureTrap.particleEffect = Trap(natureTrap.gameObject, out natureTrap.outline, out natureTrap.indicatorPlane);
		natureTrap.indicators = Textures("NatureTrapTeam1", "NatureTrapTeam2");
		natureTrap.outlineColors = new Color[] { Color.red, Color.blue };

		PoisonBeamAttack poison = Spell<PoisonBeamAttack>("Projectile", 0.5f, 0.15f, 1.5f, "Poison Beam: a beam of poison that stacks.");
		poison.range = 8f; poison.speed = 25f; poison.lifetime = 0.35f;
		poison.initialDamage = 0.05f; poison.dotDamagePerSecond = 0.1f; poison.dotDuration = 3f; poison.maxStacks = 5;
		poison.explosionEffect = natureBlast.transform;

		// Thorn Gun gets the full spell setup but goes into none of the arrays below; only the
		// thorn field holds it.
		ThornAttack thornGun = Spell<ThornAttack>("Projectile", 0.3f, 0.1f, 1f, "Thorn Gun: a barrage of thorns.");
		thornGun.damage = 0.12f; thornGun.range = 10f; thornGun.speed = 30f; thornGun.lifetime = 0.4f;
		thornGun.explosionEffect = natureBlast.transform;
		thorn = Host.Asset(thornGun.gameObject);

		// Each element's seven spells in slot order: the power attack pair, the defensive pair,
		// the utility pair, then the auto attack at index 6. The arrays below depend on this
		// order.
		GameObject[] fire = Assets(meteor, boomerang, shield, cloak, sprint, flameTrap, flamethrower);
		GameObject[] water = Assets(snowball, shotgun, pulse, cloud, jetpack, waterTrap, hydrobeam);
		GameObject[] nature = Assets(lance, bomb, seed, woodenForm, vine, natureTrap, poison);
		// 21 entries in one block of seven per class: fire at 0, water at 7 and nature at 14.
		botSpells = new GameObject[21];
		fire.CopyTo(botSpells, 0);
		water.CopyTo(botSpells, 7);
		nature.CopyTo(botSpells, 14);
		// Index 6 of each block is the auto attack, so these are the same objects botSpells holds
		// at 6, 13 and 20.
		autoAttacks = new GameObject[] { fire[6], water[6], nature[6] };
		spellLists = new GameObject[18];
		// Skips each block's auto attack: i / 6 picks the element and i % 6 the spell within it.
		// For i = 7, 1 * 7 + 1 = 8 gives the water shotgun. For i = 12, 2 * 7 + 0 = 14 gives the
		// spike lance.
		for (int i = 0; i < 18; i++)
			spellLists[i] = botSpells[i / 6 * 7 + i % 6];
		// The first 18 names match spellLists entry for entry. The last three are the auto attack
		// icons at 18-20 that autoAttackIcons points to.
		iconLists = Textures("MeteorIcon", "ScorchingBoomerangIcon", "FlameShieldIcon", "FlameCloakIcon", "FlameSprintIcon", "SeismicTrapIcon",
			"SnowballIcon", "WaterShotgunIcon", "AquaticPulseIcon", "WaterCloudIcon", "TidalBoostIcon", "GeyserTrapIcon",
			"SpikeLanceIcon", "ThornBombIcon", "TreeWallIcon", "WoodenFormIcon", "GrapplingVineIcon", "NatureTrapIcon",
			"FlamethrowerIcon", "HydrobeamIcon", "PoisonBeamIcon");

		// These shots come from Shot, so each has only its script and a trigger sphere, with no
		// network or _SpellManager.
		FireballScript ball = Shot<FireballScript>("Fireball", 0.5f);
		ball.speed = 15f; ball.lifetime = 3f; ball.explosionEffect = fireBlast.transform;
		fireball = Host.Asset(ball.gameObject);
		Projectile bolt = Shot<Projectile>("Projectile", 0.5f);
		bolt.explosionEffect = fireBlast.transform;
		projectile = Host.Asset(bolt.gameObject);
		// The bots' slowing shot is built through Spell, so, unlike the other shots, it is
		// networked and carries a _SpellManager with zero cooldown and mana.
		BotAttack slowShot = Spell<BotAttack>("Projectile", 0.5f, 0f, 0f, "Slowing shot.");
		slowShot.speed = 15f; slowShot.range = 20f; slowShot.lifetime = 2f;
		slowShot.slowModifier = 0.8f; slowShot.slowDuration = 2f; slowShot.maxStacks = 3; slowShot.explosionEffect = waterBlast.transform;
		botAttack = Host.Asset(slowShot.gameObject);
		enemyFinder = Host.Asset(Shot<AIFireColliderScript>("EnemyFinder", 0.3f).gameObject);
	}

	// A networked spell: NetworkView watching NetworkProjectile (remote copies follow the owner's state),
	// a still Rigidbody for it, the _SpellManager (rank 1, named after the script as BotSpellGenerator
	// compares) and the script, plus a trigger sphere when radius > 0.
	static T Spell<T> (string tag, float radius, float cooldown, float manaCost, string description) where T : Component
	{
		GameObject go = Scenes.Make(typeof(T).Name, tag);
		// Unity reports trigger contacts only when one side has a Rigidbody. Being kinematic and
		// gravity-free, this one is not moved by physics.
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		// The NetworkView observes the NetworkProjectile added in the same statement.
		go.AddComponent<NetworkView>().observed = go.AddComponent<NetworkProjectile>();
		go.AddComponent<NetworkProjectileAssign>();
		_SpellManager manager = go.AddComponent<_SpellManager>();
		manager.spellName = typeof(T).Name;
		manager.spellDescription = description;
		manager.cooldown = cooldown;
		manager.manaCost = manaCost;
		manager.spellRank = 1;
		// A radius of 0 skips the sphere, for spells that add their own colliders or none.
		if (radius > 0f)
			Sphere(go, radius);
		// The script is added last, so its Awake already finds the other components on the object.
		return go.AddComponent<T>();
	}

	// A local shot of the practice enemies: its script and a trigger sphere.
	static T Shot<T> (string name, float radius) where T : Component
	{
		GameObject go = Scenes.Make(name);
		Sphere(go, radius);
		return go.AddComponent<T>();
	}

	// A spell effect that removes itself (ExplosionController), networked as the spells spawn it.
	static GameObject Explosion (string name)
	{
		// A NetworkView and a ParticleEmitter driven by an ExplosionController; what Host.Asset
		// returns is what the spells store.
		GameObject go = Scenes.Make(name);
		go.AddComponent<NetworkView>();
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<ExplosionController>();
		return Host.Asset(go);
	}

	// A ground trap's trigger and children: outline and indicator plane (renderers) and its particles.
	static GameObject Trap (GameObject trap, out GameObject outline, out GameObject indicatorPlane)
	{
		// A flat 2 by 2 trigger box, half a unit high, on the trap object itself.
		Box(trap, new Vector3(2f, 0.5f, 2f), Vector3.zero, true);
		// The outline and indicator children each get only a MeshRenderer and are handed back
		// through the out parameters into the trap's fields.
		outline = Scenes.Make("Outline", "Untagged", trap);
		outline.AddComponent<MeshRenderer>();
		indicatorPlane = Scenes.Make("Indicator", "Untagged", trap);
		indicatorPlane.AddComponent<MeshRenderer>();
		GameObject particles = Scenes.Make("Particles", "Untagged", trap);
		particles.AddComponent<ParticleEmitter>();
		particles.AddComponent<ParticleAnimator>();
		// Callers store this particle child as particleEffect.
		return particles;
	}

	/// <summary>
	/// Always a trigger. The collider is returned so that callers can move its centre.
	/// </summary>
	static SphereCollider Sphere (GameObject go, float radius)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = true;
		return sphere;
	}

	/// <summary>
	/// Passing false gives a solid box; only the tree does so.
	/// </summary>
	static void Box (GameObject go, Vector3 size, Vector3 center, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
	}

	/// <summary>
	/// Keeps the argument order, which the constructor's fixed offsets rely on.
	/// </summary>
	static GameObject[] Assets (params Component[] spells)
	{
		GameObject[] list = new GameObject[spells.Length];
		for (int i = 0; i < spells.Length; i++)
			list[i] = Host.Asset(spells[i].gameObject);
		return list;
	}

	static Texture[] Textures (params string[] names)
	{
		Texture[] list = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++)
			list[i] = new Texture { name = names[i] };
		return list;
	}
}
