using UnityEngine;

[System.Serializable]
public class Instantiate : MonoBehaviour
{
		/// <summary>
		/// Reached by the broadcast sent to every object once a network level has loaded.
		/// </summary>
		public Transform SpaceCraft;
		
		public Instantiate ()
		{

		}

		public virtual void OnNetworkLoadedLevel ()
		{

		}

		public virtual void OnPlayerDisconnected (NetworkPlayer player)
		{

		}

		public virtual void Main ()
		{

		}
}
