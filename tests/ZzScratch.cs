using System.Collections.Generic;
using UnityEngine;
using Xunit;
public class ZzScratch
{
	[Fact]
	public void Probe ()
	{
		Play.Match(0, 1);
		GameAIScript me = Play.AI(), foe = Play.All(true)[0];
		foe.transform.position = me.transform.position + new Vector3(6, 0, 0);
		string s = "class " + foe.classID + " " + string.Join(",", System.Array.ConvertAll(foe.GetComponent<BotSpellGenerator>().spells, g => g.name)) + "\n";
		float hp = me.currentHealth;
		for (int i = 0; i < 240; i++) {
			Host.Step();
			if (me.currentHealth != hp) { s += i + " hp " + me.currentHealth + " texts " + me.damageText.Count + " stored " + me.GetComponent<DamageTextController>().storedDmg + " foe " + foe.transform.position + " me " + me.transform.position + "\n"; hp = me.currentHealth; }
		}
		foreach (string l in Host.log) if (l.Contains("xception")) s += l + "\n";
		Assert.Fail(s);
	}
}
