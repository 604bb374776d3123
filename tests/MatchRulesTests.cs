using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Casting, score, lobby and network rules, driven through the lobby, keys and the game's RPCs.
public class MatchRulesTests
{
	// mana spent by tapping a spell button (a refused cast spends none)
	static float Spent (string button)
	{
		float mana = Play.AI().currentMana;
		Play.Tap(button);
		return mana - Play.AI().currentMana;
	}

	static T[] Live<T> () where T : Object
	{
		return System.Array.ConvertAll(Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	[Fact]
	public void CooldownsGlobalCooldownAndManaGateCasting ()
	{
		Play.Match(0, 0);
		Assert.InRange(Spent("Utility Spell"), 14.5f, 15f);	// Flame Sprint
		Assert.True(Spent("Defensive Spell") <= 0);	// global cooldown
		Assert.Empty(Live<FlameShieldDefense>());
		Play.Run(1);
		Assert.True(Spent("Utility Spell") <= 0);	// its own 8 s cooldown
		Play.Run(7.5f);
		Assert.InRange(Spent("Utility Spell"), 14.5f, 15f);

		// too little mana for the meteor: the power attack does not even charge
		Play.Run(1);
		Play.AI().currentMana = 20;
		Host.Press("Power Attack");
		Play.Run(0.5f);
		Assert.False(GameObject.FindWithTag("SpellCharger").GetComponent<PowerSpellCharge>().isCharging);
		Host.Release("Power Attack");
		Host.Step();
		Assert.Empty(Live<MeteorGeneric>());
	}

	static MeteorGeneric NextMeteor ()
	{
		for (int i = 0; i < 300 && Live<MeteorGeneric>().Length == 0; i++)
			Host.Step();
		MeteorGeneric meteor = Live<MeteorGeneric>()[0];
		Host.Step();	// its Start reads the charge
		return meteor;
	}

	// charge fraction c = charge time / 2 s: meteor damage x (2 + c) / 4, blast radius x (1 + c) / 2
	[Fact]
	public void PowerAttackScalesWithChargeAndReleasesItself ()
	{
		Play.Match(0, 0);
		MeteorGeneric prefab = SpellPrefabs.spellLists[0].GetComponent<MeteorGeneric>();
		int rank = prefab.GetComponent<_SpellManager>().spellRank;
		float damage = (prefab.damage + 1.3f * (rank - 1)) * Mathf.Pow(1.03f, rank);
		Host.Press("Power Attack");
		Play.Run(1);
		Host.Release("Power Attack");
		MeteorGeneric meteor = NextMeteor();
		Assert.InRange(meteor.damage, damage * 2.5f / 4 - 0.02f, damage * 2.5f / 4 + 0.02f);
		Assert.InRange(meteor.aoeRange, prefab.aoeRange * 1.5f / 2 - 0.05f, prefab.aoeRange * 1.5f / 2 + 0.05f);

		// held past the 3 s auto release: cast once, at c = 1.5
		Play.Run(4);
		Host.Press("Power Attack");
		meteor = NextMeteor();
		Assert.InRange(meteor.damage, damage * 3.5f / 4 - 0.02f, damage * 3.5f / 4 + 0.02f);
		Play.Run(0.5f);
		Host.Release("Power Attack");
		Host.Step();
		Assert.Equal(2, MetricsData.meteorCasts);
	}

	// goal 5 an avatar; chaos within 5 of it; a leaver's kills stay banked; the first team there wins
	[Fact]
	public void ChaosModeNearTheGoalAndTheMatchEnds ()
	{
		Play.Match(0, 2);
		GameAIScript me = Play.AI();
		List<GameAIScript> foes = Play.All(true);
		GameManager game = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
		Play.Run(0.1f);
		Assert.Equal(15, game.scoreRequirement);
		foes[0].kills = 4;
		Play.Run(0.1f);
		Assert.False(GLOBALS.chaosModeOn);
		Network.Destroy(foes[0].gameObject);
		Play.Run(0.1f);
		Assert.Equal(10, game.scoreRequirement);
		float max = me.maxHealth;
		foes[1].kills = 1;
		Play.Run(0.1f);
		Assert.True(GLOBALS.chaosModeOn);
		Assert.Contains("CHAOS MODE HAS BEGUN!", GameObject.FindWithTag("GameMessager").guiText.text);
		Assert.Equal(max / 2, me.maxHealth, 3);
		Assert.Equal(2f, me.damageModifier, 3);

		foes[1].kills = 6;
		Play.Run(0.1f);
		Assert.Equal(2, game.teamWon);
		Assert.Equal("DEFEAT", game.endGameMessager.guiText.text);
		Assert.False(me.GetComponent<MovementController>().canControl);
	}

	// what the owner's OnSerializeNetworkView writes, a remote copy reads: stats, spell state, position
	[Fact]
	public void RemoteCopiesReadWhatTheirOwnersWrote ()
	{
		Play.Match(0, 0);
		GameAIScript me = Play.AI();
		me.kills = 3;
		me.networkView.RPC("HitPlayer", RPCMode.All, 1f, 0, 123456);
		GameObject copy = Play.RemoteCopy(Avatars.SpaceCraft, me.transform.position + new Vector3(10, 0, 0));
		Host.SetAxis("Movement", 1);
		for (int i = 0; i < 12; i++) {
			Play.Run(0.05f);
			Host.Serialize(me.networkView, copy.networkView);
		}
		Host.SetAxis("Movement", 0);
		Host.Step();
		GameAIScript remote = copy.GetComponent<GameAIScript>();
		Assert.Equal(me.playerID, remote.playerID);
		Assert.Equal(me.teamID, remote.teamID);
		Assert.Equal(3, remote.kills);
		Assert.Equal(me.currentHealth, remote.currentHealth, 3);
		Assert.InRange(Vector3.Distance(copy.transform.position, me.transform.position), 0f, 4f);

		Play.Tap("Utility Spell");
		GameObject sprint = Live<FlameSprintUtility>()[0].gameObject;
		GameObject sprintCopy = Play.RemoteCopy(SpellPrefabs.spellLists[4], Vector3.zero);
		Host.Step();
		Host.Serialize(sprint.networkView, sprintCopy.networkView);
		Host.Step();
		Assert.Equal(1, sprintCopy.GetComponent<_SpellManager>().teamID);
		Assert.InRange(Vector3.Distance(sprintCopy.transform.position, sprint.transform.position), 0f, 1.5f);
	}

	// the flame trap's RPCs pass the exact types the receivers take; a wrong type is refused
	[Fact]
	public void FlameTrapMarksItsVictimAndMistypedRpcsAreRefused ()
	{
		Play.HostLobby();
		Play.Click(SpellPrefabs.spellLists[5].GetComponent<_SpellManager>().spellDescription);	// Seismic Trap
		Play.StartMatch(0, 1);
		GameAIScript foe = Play.All(true)[0];
		Play.Tap("Utility Spell");
		Play.Run(1);
		FlameTrapUtility trap = Live<FlameTrapUtility>()[0];
		float hp = foe.currentHealth;
		foe.transform.position = trap.transform.position;
		Host.Step();
		Assert.InRange(hp - foe.currentHealth, 1f, 1.2f);	// the burst, 1 at rank 1 (x 1.04)
		Assert.Contains(foe.activeDamageTakenBuffs, b => b.buffName == "Vulnerable" && b.damageTakenModifier == 1.25f);
		Assert.Contains(foe.activeDots, d => d.buffName == "Burning");

		foe.networkView.RPC("AddDamageMod", RPCMode.All, "Exposed", "", 5f, 2f, 0, 0, 17);
		Assert.DoesNotContain(foe.activeDamageTakenBuffs, b => b.buffName == "Exposed");
		Assert.Contains(Host.log, l => l.Contains("RPC call failed") && l.Contains("AddDamageMod"));
	}
}
