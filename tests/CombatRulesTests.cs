using UnityEngine;
using Xunit;

// The combat rules of GameAIScript and StatAllocator, through the RPCs and calls the spells make.
public class CombatRulesTests
{
	static void Hit (GameAIScript who, float damage, int byID)
	{
		who.networkView.RPC("HitPlayer", RPCMode.All, damage, 0, byID);
	}

	[Fact]
	public void DamageGoesThroughDamageTakenBuffsThenShields ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		me.networkView.RPC("AddDamageMod", RPCMode.All, "Vulnerable", "", 5f, 2f, false, 0, 17);
		float hp = me.currentHealth;
		Hit(me, 1f, 123456);
		Assert.Equal(hp - 2f, me.currentHealth, 3);
		Assert.Equal(123456, me.killerID);

		// a shield takes what the buffs let through, and is spent when that is more than it holds
		me.activeShieldBuffs.Add(new DamageShieldBuff("Wood", "", 5f, 1.5f, true, 0, null));
		hp = me.currentHealth;
		Hit(me, 0.5f, 123456);
		Assert.Equal(hp, me.currentHealth, 3);
		Assert.Equal(0.5f, me.activeShieldBuffs[0].shieldAmount, 3);
		Hit(me, 1f, 123456);
		Assert.Equal(hp - 1.5f, me.currentHealth, 3);
		Assert.Empty(me.activeShieldBuffs);

		// damage over time goes through the same modifier: 0.5 a second doubled, for one second
		hp = me.currentHealth;
		me.networkView.RPC("AddDOT", RPCMode.All, "Burning", "", 1f, 0, 0.5f, 0, 0, 123456, 17);
		Play.Run(1.5f);
		Assert.InRange(hp - me.currentHealth, 0.95f, 1.1f);
	}

	[Fact]
	public void BuffsStackUpToTheirLimitAndExpire ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		MovementController mc = me.GetComponent<MovementController>();
		for (int i = 0; i < 4; i++)
			me.networkView.RPC("AddMoveBuff", RPCMode.All, "Chill", "", 1f, 0.5f, 0, 3, 0);
		for (int i = 0; i < 3; i++)
			me.networkView.RPC("ActiveDamageIncMod", RPCMode.All, "Fury", "", 1f, 2f, true, 2, 7);
		for (int i = 0; i < 2; i++)
			me.networkView.RPC("AddDOT", RPCMode.All, "Poison", "", 1f, 2, 0.25f, 0, 5, 123456, 3);
		Host.Step();
		Assert.Single(me.activeMovementBuffs);
		Assert.Equal(3, me.activeMovementBuffs[0].numCharges);
		Assert.Equal(mc.initialMoveSpeed * 0.125f, mc.currentWalkSpeed, 3);
		Assert.Equal(4f, me.damageModifier, 3);
		Assert.Single(me.activeDots);
		Assert.Equal(0.5f, me.activeDots[0].damagePerSecond, 3);

		Play.Run(1.1f);
		Assert.Empty(me.activeMovementBuffs);
		Assert.Empty(me.activeDamageBuffs);
		Assert.Empty(me.activeDots);
		Assert.Equal(mc.initialMoveSpeed, mc.currentWalkSpeed, 3);
		Assert.Equal(1f, me.damageModifier, 3);
	}

	[Fact]
	public void ExperienceLevelsUpWithStatPointsUpToTheCap ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		float xp = me.playerExperience;
		me.PerformDamageReaction(38f);	// 2.5 experience a point of damage: 95 more
		Host.Step();
		Assert.Equal(2, me.playerLevel);
		Assert.Equal(3, me.statPoints);
		Assert.Equal(180f, me.playerRequiredExperience, 3);	// (100 + 50) * 1.2
		Assert.InRange(me.playerExperience, xp - 5f, xp - 4.5f);
		Assert.Equal("2", me.levelText.guiText.text);

		for (int i = 0; i < 30; i++) {
			me.PerformDamageReaction(1000000f);
			Host.Step();
		}
		Assert.Equal(20, me.playerLevel);
		Assert.Equal(57, me.statPoints);
	}

	[Fact]
	public void KillerAndHelperGetTheCreditAndTheDeadTakeNoDamage ()
	{
		Play.Match(1, 1);
		GameAIScript me = Play.AI(), ally = Play.All(true).Find(b => b.teamID == 1), foe = Play.All(true).Find(b => b.teamID == 2);
		Hit(foe, 1000f, me.playerID);
		Host.Step();
		Assert.Equal(1, me.kills);
		Assert.Equal(1, foe.deaths);
		Assert.True(foe.isDead);
		Assert.Contains("Alice has slain " + foe.playerName + "!", GameObject.FindWithTag("GameMessager").guiText.text);
		float hp = foe.currentHealth;
		Hit(foe, 1000f, me.playerID);
		Assert.Equal(hp, foe.currentHealth);
		Assert.Equal(1, me.kills);
		Assert.Equal(1, foe.deaths);

		// a remote player that I hurt is slain by my ally: the kill is my ally's, the assist mine
		GameObject bob = Play.RemoteCopy(Avatars.SpaceCraft, new Vector3(0, 0, 100));
		Host.Step();
		GameAIScript victim = bob.GetComponent<GameAIScript>();
		victim.playerID = 4242;
		victim.teamID = 2;
		victim.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
		float myXP = me.playerExperience;
		victim.networkView.RPC("InformOfDeath", RPCMode.All, ally.playerID);
		Assert.Equal(1, ally.kills);
		Assert.Equal(1, me.assists);
		Assert.Equal(0, victim.assists);
		Assert.Equal(myXP + 0.1f * victim.playerRequiredExperience, me.playerExperience, 3);

		// my own death at the foe's hands gives my teammate no assist
		me.assistTagged = GLOBALS.ASSIST_CREDIT_TIME;
		Hit(me, 1000f, foe.playerID);
		Host.Step();
		Assert.Equal(0, ally.assists);
	}

	[Fact]
	public void StatPointsAreCappedByLevelAndLockedOnRespawn ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		me.PerformDamageReaction(40f);
		Host.Step();
		Hit(me, 1000f, 123456);
		Play.Run(2.1f);
		Assert.Contains("Points Available: 3", Play.Screen());

		// health is row 4: at level 2 it goes 1 -> 2 -> 3, then "+" locks
		for (int i = 0; i < 3; i++)
			Play.Click("Raises maximum health.");
		StatAllocator stats = GameObject.FindWithTag("StatAllocator").GetComponent<StatAllocator>();
		Assert.Equal(3, stats.skillStats[4]);
		Assert.Equal(1, me.statPoints);
		Play.Click("-", 4);
		Assert.Equal(2, stats.skillStats[4]);
		Assert.Equal(2, me.statPoints);

		// Respawn waits for the countdown, then applies the points: one health point each
		float max = me.maxHealth;
		Play.Click("Respawn");
		Assert.True(me.isDead);
		Play.Run(10.5f);
		Play.Click("Respawn");
		Assert.False(me.isDead);
		Assert.Equal(max + 1f, me.maxHealth, 3);
		Assert.Equal(me.maxHealth, me.currentHealth, 3);
		Assert.Equal(2, stats.properStats[4]);

		// locked points cannot be taken back on the next death
		Hit(me, 1000f, 123456);
		Play.Run(2.1f);
		Play.Click("-", 4);
		Assert.Equal(2, stats.skillStats[4]);
	}
}
