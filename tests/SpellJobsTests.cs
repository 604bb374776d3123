using UnityEngine;
using Xunit;

// Jobs 10-13 of JOBS.md: casting through the spell buttons, and the fire, water and nature spells
// chosen in the lobby and cast at an enemy bot.
public class SpellJobsTests
{
	static T[] Live<T> () where T : Object
	{
		return System.Array.ConvertAll(Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	// puts the cursor on a point of the world
	static void Aim (Vector3 at)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(at);
		Host.MoveMouse(p.x, p.y);
	}

	static void Until (System.Func<bool> done)
	{
		for (int i = 0; i < 180 && !done(); i++)
			Host.Step();
	}

	// the enemy bot, standing dx to my right and held there: no walking, no casting of its own
	static GameAIScript Foe (float dx)
	{
		GameAIScript foe = Play.All(true)[0];
		MovementController mc = foe.GetComponent<MovementController>();
		mc.canControl = false;
		mc.velocity = Vector3.zero;
		foe.transform.position = Play.Avatar().transform.position + new Vector3(dx, 0, 0);
		Play.Run(0.1f);
		return foe;
	}

	// a point inside the arena's floor (Terrain)
	static readonly Vector3 floor = new Vector3(-200, -111, 0);

	static void Hit (GameAIScript who, float damage, int byID)
	{
		who.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, byID);
	}

	// the tooltip panel's text while the cursor is over a spell slot of the HUD (BuffDisplay: 0 at
	// +100 px from the centre, 1 at -140), with the spell prefab at rank 3 for that frame
	static string Tooltip (int slot, float x)
	{
		_SpellManager spell = Play.Avatar().GetComponent<SpellGenerator>().spells[slot].GetComponent<_SpellManager>();
		int rank = spell.spellRank;
		spell.spellRank = 3;
		Host.MoveMouse(UnityEngine.Screen.width / 2 + x + 30, 150);
		Host.Step();
		spell.spellRank = rank;
		return Play.Screen();
	}

	static float ChargeBar ()
	{
		Host.Drawn bar = Host.drawn.Find(d => d.kind == "texture" && d.text == "chargedBar");
		return bar == null ? 0 : bar.rect.width;
	}

	static string Sweep (int slot)
	{
		Texture t = System.Array.Find(Live<CircularProgressBar>(), b => b.spellIndex == slot).guiTexture.texture;
		return t == null ? "" : t.name;
	}

	static string Countdown (int slot)
	{
		return System.Array.Find(Live<SpellCooldownMonitor>(), m => m.spellIndex == slot).guiText.text;
	}

	// the bot (team 2) sets a ground trap of spellLists: a mesh of the trap's own, beside its
	// outline, shows me the fade of its distance, (1 - d / 25) * 0.75, frame after frame; so does
	// the trap's copy from another peer, whose state comes after the copy's Start
	static void EnemyTrapFades (GameAIScript foe, int spell)
	{
		BotSpellGenerator bot = foe.GetComponent<BotSpellGenerator>();
		bot.spells[2] = SpellPrefabs.spellLists[spell];
		GameObject trap = bot.CastSpell(2);
		Renderer body = Scenes.Make("Body", "Untagged", trap).AddComponent<MeshRenderer>();
		Play.Run(0.5f);
		Assert.Equal(Fade(trap), body.material.color.a, 2);

		GameObject copy = Play.RemoteCopy(SpellPrefabs.spellLists[spell], trap.transform.position);
		body = Scenes.Make("Body", "Untagged", copy).AddComponent<MeshRenderer>();
		Host.Step();
		Host.Serialize(trap.networkView, copy.networkView);
		Play.Run(0.2f);
		Assert.Equal(Fade(copy), body.material.color.a, 2);
	}

	static float Fade (GameObject trap)
	{
		float d = Vector3.Distance(Play.Avatar().transform.position, trap.transform.position);
		return (1 - Mathf.Min(d, 25) / 25) * 0.75f;
	}

	[Fact]
	public void Job10EachButtonCastsItsSlotAndTheHudShowsIconsCooldownsAndTheCharge ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		SpellIcon[] icons = Live<SpellIcon>();
		System.Array.Sort(icons, (a, b) => a.iconToSearch - b.iconToSearch);
		Assert.Equal(new[] { "MeteorIcon", "FlameShieldIcon", "FlameSprintIcon", "FlamethrowerIcon" }, System.Array.ConvertAll(icons, i => i.guiTexture.texture.name));

		// the bar fills while the button is held (500 px at 2 s); the meteor flies on release
		Aim(me.transform.position + new Vector3(20, 2, 0));
		Host.Press("Power Attack");
		Play.Run(0.5f);
		Assert.InRange(ChargeBar(), 110, 130);
		Play.Run(0.5f);
		Assert.InRange(ChargeBar(), 235, 255);
		Assert.Empty(Live<MeteorGeneric>());
		float mana = me.currentMana;
		Host.Release("Power Attack");
		Play.Run(0.1f);
		Assert.Single(Live<MeteorGeneric>());
		Assert.InRange(mana - me.currentMana, 24, 25);
		Assert.Equal(0, ChargeBar());
		Assert.Equal("4", Countdown(0));
		Assert.Equal("cooldownSweep0", Sweep(0));
		Assert.Equal("cooldownSweep1", Sweep(2));	// the global cooldown, 0.1 s of 0.5 s

		// within its 4 s cooldown the power attack does not even charge
		Play.Run(0.5f);
		Host.Press("Power Attack");
		Play.Run(0.3f);
		Host.Release("Power Attack");
		Host.Step();
		Assert.Equal(0, ChargeBar());
		Assert.Equal(1, MetricsData.meteorCasts);

		// the utility spell on its button, the auto attack while its button is held
		Play.Tap("Utility Spell");
		Assert.Single(Live<FlameSprintUtility>());
		Play.Run(0.6f);
		Host.Press("Auto Attack");
		Play.Run(0.5f);
		Host.Release("Auto Attack");
		Assert.InRange(MetricsData.flamethrowerCasts, 4, 6);
		Assert.Equal("", Countdown(3));	// under a second: no number

		// the defensive spell on its button; its 12 s show on the HUD
		Play.Run(0.5f);
		Play.Tap("Defensive Spell");
		Host.Step();
		Assert.Single(Live<FlameShieldDefense>());
		Assert.Equal("12", Countdown(1));
		Assert.Equal("cooldownSweep0", Sweep(1));
	}

	[Fact]
	public void Job11MeteorSplashCloakAndSprintPatchesBurn ()
	{
		Play.HostLobby();
		Play.Choose("Fire mage", 3);	// Flame Cloak
		Play.StartMatch(0, 1);
		GameAIScript me = Play.AI(), foe = Foe(10);

		// the meteor bursts on the bot: damage falls off from the blast's centre, and the caster gets
		// 2.5 experience a point dealt (besides the 1/75 of a level a second everyone gets)
		Aim(foe.transform.position);
		Host.Press("Power Attack");
		Play.Run(0.5f);
		Host.Release("Power Attack");
		Until(() => Live<MeteorGeneric>().Length > 0);
		Host.Step();
		float full = Live<MeteorGeneric>()[0].damage, hp = foe.currentHealth, xp = me.playerExperience, t = Time.time;
		Until(() => foe.currentHealth < hp);
		float dealt = hp - foe.currentHealth;
		Assert.InRange(dealt, 0.1f, 0.8f * full);
		Assert.Equal(me.playerID, foe.killerID);
		Assert.InRange(me.playerExperience - xp - me.playerRequiredExperience / 75 * (Time.time - t), 2.5f * dealt - 0.02f, 2.5f * dealt + 0.02f);
		Assert.DoesNotContain(Host.log, l => l.Contains("RPC HitPlayer buffered"));	// a late joiner is not hit again

		// another peer's flame and boomerang touching the floor here are left to their owner: no burst, no removal
		GameObject flame = Play.RemoteCopy(SpellPrefabs.autoAttacks[0], floor);
		GameObject boomerang = Play.RemoteCopy(SpellPrefabs.spellLists[1], floor);
		Play.Run(0.2f);
		boomerang.transform.position = floor + new Vector3(0, 5, 0);
		Play.Run(0.1f);
		boomerang.transform.position = floor;
		Play.Run(0.1f);
		Assert.True(flame != null && boomerang != null);
		Assert.DoesNotContain(Live<ExplosionController>(), e => Vector3.Distance(e.transform.position, floor) < 2);

		// Flame Cloak: much less damage taken, and a little burning, on the caster
		Play.Run(0.5f);
		Play.Tap("Defensive Spell");
		Host.Step();
		Assert.Contains(me.activeDots, d => d.buffName == "Flame Shield");
		hp = me.currentHealth;
		Hit(me, 1, foe.playerID);
		Assert.InRange(hp - me.currentHealth, 0.2f, 0.5f);

		// Flame Sprint: the caster runs faster and leaves flame patches that burn the bot standing in them
		Play.Run(0.5f);
		Play.Tap("Utility Spell");
		Host.Step();
		Assert.Contains(me.activeMovementBuffs, b => b.buffName == "Flame Sprint" && b.movementModifier > 1);
		foe.transform.position = me.transform.position;
		hp = foe.currentHealth;
		Play.Run(1.5f);
		Assert.InRange(hp - foe.currentHealth, 0.2f, 0.6f);

		// the meteor's tooltip at rank 3: (damage + 1.3 a rank) x 1.03^rank, times ten
		float damage = SpellPrefabs.spellLists[0].GetComponent<MeteorGeneric>().damage;
		Assert.Contains("Damage: " + (int)((damage + 1.3f * 2) * Mathf.Pow(1.03f, 3) * me.damageModifier * 10), Tooltip(0, 100));

		// the bot's Seismic Trap fades with its distance from me
		EnemyTrapFades(Foe(10), 5);
	}

	[Fact]
	public void Job12SnowballsHitTheOtherTeamCloudHealsTidalBoostKnocksBack ()
	{
		Play.HostLobby();
		Play.Choose("Water mage", 9);	// Water Cloud
		Play.StartMatch(0, 1);
		GameAIScript me = Play.AI(), foe = Foe(10);
		PowerSpellCharge charge = GameObject.FindWithTag("SpellCharger").GetComponent<PowerSpellCharge>();

		// while I charge, the bot's snowball rolls at me: it hurts me for the bot, spares the bot and
		// leaves my charge alone (the cursor is on me too: SnowballGeneric aims by the host's cursor,
		// never reading the heading BotSpellGenerator gives it)
		Aim(me.transform.position);
		Host.Press("Power Attack");
		Play.Run(0.2f);
		BotSpellGenerator bot = foe.GetComponent<BotSpellGenerator>();
		bot.spells[0] = SpellPrefabs.spellLists[6];
		bot.CastSpell(0);
		float hp = me.currentHealth, foeHp = foe.currentHealth;
		Until(() => me.currentHealth < hp);
		Assert.Equal(foe.playerID, me.killerID);
		Assert.Equal(foeHp, foe.currentHealth);
		Assert.True(charge.isCharging);

		// mine, released at the bot, hits it
		Aim(foe.transform.position);
		Host.Release("Power Attack");
		Until(() => foe.currentHealth < foeHp);
		Assert.Equal(me.playerID, foe.killerID);

		// the Water Cloud above me heals me its 0.4 a second (rank 1), once
		Play.Run(0.5f);
		hp = me.currentHealth;
		Play.Tap("Defensive Spell");
		Play.Run(1);
		Assert.InRange(me.currentHealth - hp, 0.3f, 0.45f);

		// a teammate's cloud from another peer heals me as well, once its state has come
		GameObject mine = Live<RehydrationDefense>()[0].gameObject;
		GameObject theirs = Play.RemoteCopy(SpellPrefabs.spellLists[9], mine.transform.position);
		Host.Step();
		Host.Serialize(mine.networkView, theirs.networkView);
		Network.Destroy(mine);
		Host.Step();
		hp = me.currentHealth;
		Play.Run(1);
		Assert.InRange(me.currentHealth - hp, 0.3f, 0.45f);

		// Tidal Boost hurts the bot and knocks it away, and throws me back
		foeHp = foe.currentHealth;
		float x = me.transform.position.x, foeX = foe.transform.position.x;
		Play.Tap("Utility Spell");
		Until(() => foe.currentHealth < foeHp);
		Play.Run(0.2f);
		Assert.True(foe.currentHealth < foeHp);
		Assert.True(foe.transform.position.x > foeX + 0.5f);
		Assert.True(me.transform.position.x < x - 1);

		// the cloud's tooltip at rank 3: healing a second + 0.35 a rank, times ten
		float healing = SpellPrefabs.spellLists[9].GetComponent<RehydrationDefense>().healingPerSecond;
		Assert.Contains("Healing Per Second: " + (int)((healing + .35f * 2) * 10) + ".", Tooltip(1, -140));

		// the bot's Geyser trap fades with its distance from me
		EnemyTrapFades(Foe(10), 11);

		// the bot's Aquatic Pulse, cast where I stand, hurts me from its first physics step and ends
		foe = Foe(0);
		bot.spells[1] = SpellPrefabs.spellLists[8];
		hp = me.currentHealth;
		GameObject pulse = bot.CastSpell(1);
		Host.Step();
		Assert.True(me.currentHealth < hp);
		Assert.Equal(foe.playerID, me.killerID);
		Assert.True(pulse == null);
	}

	[Fact]
	public void Job13ThornBombWoodenFormAndNatureTrap ()
	{
		Play.HostLobby();
		Play.Choose("Nature mage", 13, 15, 17);	// Thorn Bomb, Wooden Form, Nature Trap
		Play.StartMatch(0, 1);
		GameAIScript me = Play.AI(), foe = Foe(10);

		// the bomb bursts on the bot into thorns, which hurt it
		float hp = foe.currentHealth;
		Aim(foe.transform.position);
		Host.Press("Power Attack");
		Play.Run(0.5f);
		Host.Release("Power Attack");
		Play.Run(1);
		Assert.True(MetricsData.thornBombHits >= 1);
		Assert.Equal(hp - MetricsData.thornBombDamage, foe.currentHealth, 3);

		// Wooden Form: a shield of wood takes the next hits
		Play.Tap("Defensive Spell");
		Host.Step();
		hp = me.currentHealth;
		Hit(me, 1, foe.playerID);
		Assert.Equal(hp, me.currentHealth);
		Assert.Contains(me.activeShieldBuffs, b => b.buffName == "Wooden Form");

		// Nature Trap falls at my feet; the bot stepping on it is hurt, rooted and burning
		Play.Run(0.5f);
		Play.Tap("Utility Spell");
		Play.Run(0.5f);
		hp = foe.currentHealth;
		foe.transform.position = me.transform.position;
		Play.Run(0.1f);
		Assert.True(foe.currentHealth < hp);
		Assert.Contains(foe.activeMovementBuffs, b => b.buffName == "Rooted" && b.movementModifier == 0);
		Assert.Contains(foe.activeDots, d => d.buffName == "Burning");

		// another peer's bomb touching the floor here bursts only on its owner's side; its poison beam starts cleanly
		GameObject copy = Play.RemoteCopy(SpellPrefabs.spellLists[13], floor);
		Play.RemoteCopy(SpellPrefabs.autoAttacks[2], floor + new Vector3(0, 5, 0));
		Play.Run(0.1f);
		Assert.True(copy != null);
		Assert.Empty(Live<SpawnedThorn>());
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception in PoisonBeamAttack"));

		// the bot's lance, bomb, poison beam, flame and shotgun shells (rank 1, half charge) carry its
		// damage modifier (and the bomb its level), not mine
		me.networkView.RPC("ActiveDamageIncMod", RPCMode.All, "Strong", "", 5f, 2f, true, 0, 0);
		me.playerExperience = me.playerRequiredExperience;
		foe.transform.position = me.transform.position + new Vector3(10, 0, 0);
		Host.Step();
		BotSpellGenerator bot = foe.GetComponent<BotSpellGenerator>();
		bot.spells[0] = SpellPrefabs.spellLists[12];
		bot.spells[1] = SpellPrefabs.spellLists[13];
		bot.spells[2] = SpellPrefabs.autoAttacks[2];
		bot.spells[3] = SpellPrefabs.autoAttacks[0];
		Aim(foe.transform.position + new Vector3(0, 20, 0));	// up, clear of terrain
		SpikeLance lance = bot.CastSpell(0).GetComponent<SpikeLance>();
		ThornBombGeneric bomb = bot.CastSpell(1).GetComponent<ThornBombGeneric>();
		PoisonBeamAttack poison = bot.CastSpell(2).GetComponent<PoisonBeamAttack>();
		FlamethrowerAttack flame = bot.CastSpell(3).GetComponent<FlamethrowerAttack>();
		bot.spells[0] = SpellPrefabs.spellLists[7];
		bot.CastSpell(0);
		Host.Step();
		Assert.Equal(2, me.damageModifier);
		Assert.True(me.playerLevel > foe.playerLevel);
		Assert.Equal(SpellPrefabs.spellLists[12].GetComponent<SpikeLance>().damage * 1.03f * 0.625f * foe.damageModifier, lance.damage, 4);
		Assert.Equal(SpellPrefabs.spellLists[13].GetComponent<ThornBombGeneric>().thornDamage * Mathf.Pow(1.08f, foe.playerLevel) * 0.875f * foe.damageModifier, bomb.thornDamage, 4);
		Assert.Equal(SpellPrefabs.autoAttacks[2].GetComponent<PoisonBeamAttack>().initialDamage * 1.03f * foe.damageModifier, poison.initialDamage, 4);
		Assert.Equal(SpellPrefabs.autoAttacks[0].GetComponent<FlamethrowerAttack>().damage * 1.025f * foe.damageModifier, flame.damage, 4);
		Assert.All(Live<WaterShotgunSpell>(), s => Assert.Equal((SpellPrefabs.spellLists[7].GetComponent<WaterShotgunGeneric>().damage + 0.16f) * foe.damageModifier, s.damage, 4));
		Assert.NotEmpty(Live<WaterShotgunSpell>());

		// the thorn gun's thorn (an auto attack that no class has) faces the way it flies
		Play.Avatar().GetComponent<SpellGenerator>().spells[3] = SpellPrefabs.thorn;
		Aim(me.transform.position + new Vector3(6, 6, 0));
		Host.Press("Auto Attack");
		Until(() => Live<ThornAttack>().Length > 0);
		Host.Release("Auto Attack");
		Host.Step();
		ThornAttack thorn = Live<ThornAttack>()[0];
		Assert.InRange(Vector3.Distance(thorn.transform.rotation * Vector3.right, thorn.movementVector), 0f, 0.01f);

		// the bot's Nature Trap fades with its distance from me
		EnemyTrapFades(Foe(10), 17);

		// another peer's Tree Wall: its seed here waits for its owner to remove it, and its tree here
		// grows where it came, with no terrain of its own to follow
		GameObject seed = Play.RemoteCopy(SpellPrefabs.spellLists[14], me.transform.position + new Vector3(0, 30, 0));
		GameObject tree = Play.RemoteCopy(SpellPrefabs.spellLists[14].GetComponent<TreeWallDefense>().treeObject, me.transform.position + new Vector3(0, 20, 0));
		Play.Run(1.2f);
		Assert.True(seed != null);
		Assert.InRange(tree.transform.localScale.x, 0.95f, 1f);
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception in TreeEffect"));
	}
}
