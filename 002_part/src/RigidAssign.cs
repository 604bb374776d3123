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
    /// Only remote copies run NetworkRigidbody and get "Remote" appended to their name. The owner's
    /// copy keeps it disabled.
    /// </summary>
    void OnNetworkInstantiate(NetworkMessageInfo msg)
    {

        if (networkView.isMine)
        {
            NetworkRigidbody ab = (NetworkRigidbody)gameObject.GetComponent("NetworkRigidbody");
            ab.enabled = false;
        }
        else
        {
            name = name + "Remote";
            NetworkRigidbody ab = (NetworkRigidbody)gameObject.GetComponent("NetworkRigidbody");
            ab.enabled = true;
        }
    }
}
