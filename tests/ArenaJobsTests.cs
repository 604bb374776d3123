using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 16, 18, 20, 21 and 25 of JOBS.md: the arena level of a hosted match, played as a player does.
public class ArenaJobsTests
{
	static Host.Drawn Drawn (string kind, string text)
	{
		return Host.drawn.Find(d => d.kind == kind && d.text.Contains(text));
	}

	// puts the cursor on a point of the world
	static void Aim (Vector3 at)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(at);
		Host.MoveMouse(p.x, p.y);
	}

	static T One<T> () where T : Object { return (T)Object.FindObjectsOfType(typeof(T))[0]; }

	[Fact]
	public void Job16BuffIconsShowTimersStacksAndTooltipsAndPickupsFloatTheirText ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		me.transform.position = new Vector3(GameObject.FindWithTag("ArenaMaster").transform.position.x, -109, 0);	// into his aura
		Play.Run(2.2f);
		me.networkView.RPC("AddMoveBuff", RPCMode.All, "Waterlogged", "Moving slower.", 2f, 0.8f, 0, 3, 12);	// the turret's slow
		Host.Step();
		DamageBuff boost = me.activeDamageBuffs.Find(b => b.buffName == "Arena Master Supremacy");
		Host.Drawn icon = Drawn("texture", GLOBALS.gameTextures[6].name), debuff = Drawn("texture", GLOBALS.gameTextures[12].name);
		Assert.Equal("Increased damage from the arena master.", icon.tooltip);
		Assert.True(boost.numCharges >= 2);
		Assert.Contains(Host.drawn, d => d.kind == "label" && d.text == boost.numCharges.ToString() && d.rect.x == icon.rect.x);
		Assert.Contains(Host.drawn, d => d.text.StartsWith("buffTimer") && d.rect.x == icon.rect.x);
		Assert.True(debuff.rect.x > 640 && icon.rect.x < 640);	// debuffs on the right, buffs on the left

		// hovering the icon opens the tooltip panel; the pickup's text floats above the avatar
		Host.MoveMouse(icon.rect.center.x, 720 - icon.rect.center.y);
		Host.Step();
		Assert.NotNull(Drawn("texture", "tooltipBackground"));
		Assert.Contains(Host.drawn, d => d.kind == "label" && d.text == boost.buffDescription);
		DamageText text = me.buffText[me.buffText.Count - 1];
		Vector3 at = Camera.main.WorldToScreenPoint(me.transform.position + text.position);
		Assert.Equal("+Arena Master Damage Boost", text.text);
		Assert.True(text.position.y > 0);
		Assert.Contains(Host.drawn, d => d.text == text.text && Mathf.Abs(d.rect.x - at.x) + Mathf.Abs(d.rect.y - (720 - at.y)) < 0.1f);

		// the frame the slow's timer reaches its duration, its icon shows the last timer frame
		MovementBuff slow = me.activeMovementBuffs.Find(b => b.buffName == "Waterlogged");
		slow.currentTimer = slow.buffDuration - Time.deltaTime;
		Host.Step();
		Assert.Equal(slow.buffDuration, slow.currentTimer);
		Assert.Contains(Host.drawn, d => d.text == "buffTimer9");
	}

	[Fact]
	public void Job18CrystalsTheMapToggleMushroomsWaterBoundsSpawnBlockerAndTheLift ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		Transform lift = GameObject.Find("Lift").transform;
		float fastest = 0;
		for (int i = 0; i < 30; i++) {
			float y = lift.position.y;
			Host.Step();
			fastest = Mathf.Max(fastest, Mathf.Abs(lift.position.y - y) / Host.frameTime);
		}
		Assert.InRange(fastest, 1.9f, 2.1f);	// its own speed, long after its first turn

		Host.SetAxis("Movement", 1);	// from the spawn to the movement crystal
		while (me.transform.position.x < -241) Host.Step();
		Host.SetAxis("Movement", 0);
		Play.Run(2.5f);
		Assert.Contains(me.activeMovementBuffs, b => b.buffName == "Resonating Swiftness" && b.numCharges >= 2);
		Assert.Equal(GLOBALS.crystalDescription, GameObject.FindWithTag("TutorialMessager").guiText.text);
		Play.Run(3);
		Assert.Contains(me.activeMovementBuffs, b => b.buffName == "Resonating Swiftness!");
		float hp = me.currentHealth;
		me.networkView.RPC("ToggleMap", RPCMode.All);	// the arena master's map toggle
		Play.Run(1.2f);
		Assert.True(me.currentHealth < hp - 0.04f * me.maxHealth);	// a tick takes 5% of it

		me.transform.position = GameObject.Find("HurtfulWater").transform.position + new Vector3(0, 0.5f, 0);
		hp = me.currentHealth;
		Play.Run(1);
		Assert.InRange(hp - me.currentHealth, 0.9f, 1.1f);

		// a meteor shot into the other team's spawn is taken away where it enters the blocker
		me.transform.position = new Vector3(-165, -109, 0);
		Aim(GameObject.Find("SpawnBlocker2").transform.position);
		Host.Press("Power Attack");
		Play.Run(0.3f);
		Host.Release("Power Attack");
		Vector3 last = Vector3.zero;
		for (int i = 0; i < 90; i++, Host.Step())
			foreach (MeteorGeneric m in Object.FindObjectsOfType(typeof(MeteorGeneric))) last = m.transform.position;
		Assert.Empty(Object.FindObjectsOfType(typeof(MeteorGeneric)));
		Assert.InRange(last.x, -153f, -150f);

		MushroomLogic mushroom = GameObject.Find("Mushroom1").GetComponent<MushroomLogic>();
		while (mushroom.transform.localScale.x < 1) Host.Step();	// grown since the level began
		hp = me.currentHealth;
		me.transform.position = mushroom.transform.position;
		Play.Run(0.1f);
		Assert.Equal(Mathf.Min(hp + 0.3f * me.maxHealth, me.maxHealth), me.currentHealth, 3);
		Assert.Contains(me.buffText, t => t.text.StartsWith("+Mushroom"));
		float size = mushroom.transform.localScale.x;
		Play.Run(1);
		Assert.InRange(mushroom.transform.localScale.x, size + 0.04f, 0.1f);	// eaten, it regrows

		// on the lift's spot while it is low, I ride it up and walk off onto the practice ledge
		while (lift.position.y > -110.9f) Host.Step();
		me.transform.position = new Vector3(lift.position.x, -109, 0);
		while (lift.position.y < -97) Host.Step();
		Assert.Equal(lift.position.y + 1.5f, me.transform.position.y, 1);
		Host.SetAxis("Movement", 1);	// against the ledge's side until the lift is above it
		Play.Run(1.5f);
		Host.SetAxis("Movement", 0);
		Assert.True(me.transform.position.x > -226 && me.transform.position.y > -94.1f);

		// the map toggled back, in the arena master's helpful aura each tick's stack raises my damage by
		// his base, the fifth is his supremacy, and none goes past his maximum
		me.networkView.RPC("ToggleMap", RPCMode.All);
		GameMasterAura master = One<GameMasterAura>();
		for (int i = 0; i < 60 * 6 && !me.activeDamageBuffs.Exists(b => b.buffName == "Arena Master Supremacy!"); i++) {
			me.transform.position = new Vector3(master.transform.position.x, -109, 0);
			Host.Step();
			DamageBuff stack = me.activeDamageBuffs.Find(b => b.buffName == "Arena Master Supremacy");
			if (stack != null)
				Assert.Equal(Mathf.Pow(master.baseDamageModifier, stack.numCharges), stack.damageModifier, 3);
		}
		DamageBuff supremacy = me.activeDamageBuffs.Find(b => b.buffName == "Arena Master Supremacy!");
		Assert.Equal(Mathf.Min(Mathf.Pow(master.baseDamageModifier, 5), master.maximumDamageModifier), supremacy.damageModifier, 3);

		me.transform.position = GameObject.Find("MapBounds").transform.position;
		Play.Run(0.1f);
		Assert.True(me.isDead);
	}

	[Fact]
	public void Job20ReturnOpensTheChatSendsToAllOldLinesHideAndMetricsPrint ()
	{
		Play.Match(0, 0);
		Play.Tap("Utility Spell");	// Flame Sprint: counted in the match's metrics
		Play.Tap("return");
		Assert.NotNull(Drawn("field", ""));
		Host.Type("good luck");
		Host.Step();
		Play.Tap("return");
		Assert.Null(Drawn("field", ""));
		Assert.NotNull(Drawn("label", "Alice: good luck"));
		Play.Run(5.5f);
		Assert.Null(Drawn("label", "Alice: good luck"));

		Play.Tap("return");
		Host.Type("/metrics");
		Host.Step();
		int n = Host.log.Count;
		Play.Tap("return");
		List<string> printed = Host.log.GetRange(n, Host.log.Count - n);
		Assert.Contains("flameSprint: 1", printed);
		Assert.Contains("meteorCasts: 0", printed);
		Assert.Null(Drawn("label", "/metrics"));
	}

	[Fact]
	public void Job21KillsScoreChaosModeVictoryFadeThenThePostGameLobby ()
	{
		Play.Match(1, 1);	// the goal is 5 a player: 15
		GameAIScript me = Play.AI(), ally = Play.All(true).Find(b => b.teamID == 1), foe = Play.All(true).Find(b => b.teamID == 2);
		GameManager game = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
		Assert.Contains("Score Requirement - 15", Play.Screen());
		me.classID = -1;	// as for a player who chose no element: Tab still lists everyone
		Host.Press("tab");
		Host.Step();
		Assert.Equal(3, Host.drawn.FindAll(d => d.kind == "label" && d.text == "0 / 0 / 0").Count);
		Host.Release("tab");
		me.classID = 0;
		foe.networkView.RPC("HitPlayer", RPCMode.All, 1000f, 0, me.playerID);
		Play.Run(0.1f);
		Assert.Equal(new[] { "1", "0" }, new[] { game.scoreCounterOne.guiText.text, game.scoreCounterTwo.guiText.text });
		ally.kills = 9;	// within five of the goal
		Play.Run(0.1f);
		Assert.Equal("10", game.scoreCounterOne.guiText.text);
		Assert.Contains("CHAOS MODE HAS BEGUN!", GameObject.FindWithTag("GameMessager").guiText.text);

		// the ally leaves: the goal drops to 10 and the team keeps his 9 points, enough to win
		Network.Destroy(ally.gameObject);
		Play.Run(0.1f);
		Assert.Equal("VICTORY", game.endGameMessager.guiText.text);
		Play.Run(1.4f);
		Assert.InRange(game.guiTexture.color.a, 0.4f, 0.6f);
		float alpha = 0;
		for (int i = 0; i < 600 && Host.loadedLevel != "PostGameLobby"; i++, Host.Step())
			alpha = game.guiTexture.color.a;
		Assert.Equal("PostGameLobby", Host.loadedLevel);
		Assert.True(alpha > 0.9f);	// still dark as the post-game lobby comes
		Host.Step();
		Assert.NotNull(Drawn("label", "VICTORY"));
	}

	[Fact]
	public void Job25TheTrapTheFireCasterAndProjectilesAndTheTurretOnTheLedge ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI(), monster = GameObject.FindWithTag("Monster").GetComponent<GameAIScript>();
		FireTrapScript trap = One<FireTrapScript>();
		Assert.True(trap.isArmed);
		me.transform.position = trap.transform.position;	// an avatar does not set it off
		Play.Run(0.1f);
		Assert.True(trap != null);

		// by the fire caster: its fireballs take 1 health each; my shots kill its training monster
		me.transform.position = new Vector3(-219, -94, 0);
		float hp = me.currentHealth;
		Play.Run(2);
		Assert.Equal(hp - 1, me.currentHealth, 3);
		Aim(monster.transform.position);
		float xp = me.playerExperience, t = Time.time;
		for (int i = 0; i < 5; i++) {
			Object.Instantiate(SpellPrefabs.projectile, me.transform.position, Quaternion.identity);
			One<Projectile>().owner = me.gameObject;
			Play.Run(0.3f);
		}
		Assert.True(monster.completeModel == null);
		Assert.Equal(xp + monster.BASE_EXPERIENCE + me.playerRequiredExperience / 75 * (Time.time - t), me.playerExperience, 2);	// and the time's share
		monster.transform.position = trap.transform.position;	// a monster of another team sets it off
		Play.Run(0.1f);
		Assert.True(trap == null);

		me.transform.position = new Vector3(-203, -94, 0);	// in the turret's range: it shoots its slowing shots
		Play.Run(0.3f);
		Assert.Same(me.gameObject, One<TurretBots>().currentTarget);
		Assert.Contains(me.activeMovementBuffs, b => b.buffName == "Waterlogged" && !b.isBuff);

		// another player steps into its range after me, then leaves the match: it fires on at me
		GameObject bob = Play.RemoteCopy(Avatars.SpaceCraft, new Vector3(-199, -94, 0));
		Play.Run(0.1f);
		Object.Destroy(bob);
		Play.Run(0.1f);
		Assert.Same(me.gameObject, One<TurretBots>().currentTarget);
	}
}
