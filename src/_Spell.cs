using UnityEngine;

//An interface used to provide basic information about the spells
//All the methods are used to fill in information for the spell selection menu
public interface _Spell {
	
	/// <summary>
	/// Fills the cooldown shown in the spell selection menu.
	/// </summary>
	float GetCooldown();
	void IncreaseSpellRank();
}
