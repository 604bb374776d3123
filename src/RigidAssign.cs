using UnityEngine;

public class RigidAssign : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// Only remote copies run NetworkProjectile and get "Remote" appended to their name. The owner's
    /// copy keeps it disabled.
    /// </summary>
    void OnNetworkInstantiate(NetworkMessageInfo msg)
    {

        if (networkView.isMine)
        {
            NetworkProjectile remoteScript = (NetworkProjectile)gameObject.GetComponent("NetworkProjectile");
            remoteScript.enabled = false;
        }
        else
        {
            name = name + "Remote";
            NetworkProjectile remoteScript = (NetworkProjectile)gameObject.GetComponent("NetworkProjectile");
            remoteScript.enabled = true;
        }
    }
}
