/*
 * Match counters kept as public static fields, which ResetData and PrintResults find by reflection
 * rather than by name, so a new numeric counter is zeroed and printed with no other change.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Counters of one match: casts, hits and damage of each spell, plus what the arena gives.
/// GameManager zeroes them at the start and prints them at the end.
/// </summary>
public static class MetricsData {
	// Fire
	public static int meteorCasts, meteorHits;
	public static float meteorDamage;
	public static int scorchingBoomarangCasts, scorchingBoomarangHits;
	public static float scorchingBoomarangDamage;
	public static int flamethrowerCasts, flamethrowerHits;
	public static float flamethrowerDamage;
	/// <summary>
	/// Defensive and utility spells count only casts.
	/// </summary>
	public static int flameShield, flameCloak, flameSprint;
	public static int flameTrapCasts, flameTrapHits;
	public static float flameTrapDamgae;
	
	// Water
	public static int snowballCasts, snowballHits;
	public static float snowballDamage;
	public static int waterShotgunCasts, waterShotgunHits;
	public static float waterShotgunDamage;
	public static int hydrobeamCasts, hydrobeamHits;
	public static float hydrobeamDamage;
	public static int aquaticPulse, waterCloud, tidalBoost;
	public static int waterTrapCasts, waterTrapHits;
	public static float waterTrapDamage;
	
	// Nature
	public static int spikeLanceCasts, spikeLanceHits;
	public static float spikeLanceDamage;
	public static int thornBombCasts, thornBombHits;
	public static float thornBombDamage;
	public static int poisonBeamCasts, poisonBeamHits;
	public static float poisonBeamDamage;
	public static int treeWallCasts, woodenFormCasts, grapplingVineCasts;
	public static int natureTrapCasts, natureTrapHits;
	public static float natureTrapDamage;
	
	// Arena
	public static int arenaMasterGains, mushroomGains;
	public static float environmentalDamage;
	
	public static void ResetData() {
		// The class is static, so GetFields returns just its public static fields. ChangeType
		// turns 0 into each field's own type, int 0 or float 0f, and SetValue takes null as the
		// target of a static field.
		foreach (FieldInfo field in typeof(MetricsData).GetFields())
			field.SetValue(null, System.Convert.ChangeType(0, field.FieldType));
	}
	
	public static void PrintResults() {
		// The lines come out in whatever order GetFields returns the fields.
		foreach (FieldInfo field in typeof(MetricsData).GetFields())
			Debug.Log(field.Name + ": " + field.GetValue(null));
	}
}
