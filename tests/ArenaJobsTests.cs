using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ArenaJobsTests
{
	static string Errs () { string s = ""; foreach (string l in Host.log) if (l.Contains("xception") && !l.Contains("MouseTexturer") && !l.Contains("MovementController.FixedUpdate")) s += l + "\n"; return s; }
	static void Aim (Vector3 at) { Vector3 p = Camera.main.WorldToScreenPoint(at); Host.MoveMouse(p.x, p.y); }
	[Fact]
	public void Probe18 ()
	{
		var sw = System.Diagnostics.Stopwatch.StartNew();
		Play.Match(0, 0);
		string s = "match " + sw.ElapsedMilliseconds + "\n";
		GameAIScript me = Play.AI();
		Host.SetAxis("Movement", 1);
		while (me.transform.position.x < -241) Host.Step();
		Host.SetAxis("Movement", 0);
		for (int i = 0; i < 10; i++) { Play.Run(0.5f); s += Time.time + " " + me.transform.position + " hp " + me.currentHealth + " mv " + string.Join(",", me.activeMovementBuffs.ConvertAll(b => b.buffName + b.numCharges)) + "\n"; }
		me.transform.position = new Vector3(-165, -109, 0);
		Play.Run(0.5f);
		Aim(new Vector3(-145, -96, 0));
		Host.Press("Power Attack"); Play.Run(0.3f); Host.Release("Power Attack");
		for (int i = 0; i < 40; i++) { Host.Step(); Object[] ms = Object.FindObjectsOfType(typeof(MeteorGeneric)); s += Time.time + " meteors " + ms.Length + (ms.Length > 0 ? " at " + ((MeteorGeneric)ms[0]).transform.position : "") + " expl " + Object.FindObjectsOfType(typeof(ExplosionController)).Length + "\n"; }
		s += "run " + sw.ElapsedMilliseconds + "\n";
		s += Errs();
		Assert.Fail(s);
	}
	[Fact]
	public void Probe20 ()
	{
		Play.Match(0, 0);
		string s = "";
		Play.Tap("return"); Host.Step();
		s += "A " + Play.Screen().Substring(0, 300) + "\n";
		Host.Type("hello all"); Host.Step();
		Play.Tap("return"); Host.Step();
		s += "B " + string.Join("|", Host.drawn.ConvertAll(d => d.kind + ":" + d.text)) + "\n";
		Play.Tap("return"); Host.Step();
		Host.Type("/metrics"); Host.Step();
		int n = Host.log.Count;
		Play.Tap("return"); Host.Step();
		s += string.Join("\n", Host.log.GetRange(n, Host.log.Count - n)) + "\n";
		s += Errs();
		Assert.Fail(s);
	}
}
