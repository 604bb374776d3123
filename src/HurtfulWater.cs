using UnityEngine;

public class HurtfulWater : MonoBehaviour {

	// Use this for initialization
	public float damagePerSecond;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Scaling by deltaTime turns the rate into per-frame damage; only the owning client applies
	/// it.
	/// </summary>
	void OnTriggerStay(Collider other)
	{	
		if(other.tag == "NetworkAvatar" && other.networkView.isMine) 
		{	
			other.GetComponent<GameAIScript>().DamagePlayer(damagePerSecond*Time.deltaTime, -1);
			MetricsData.environmentalDamage += damagePerSecond*Time.deltaTime;
		}
	}
}
