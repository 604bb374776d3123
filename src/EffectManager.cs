using UnityEngine;

public class EffectManager : MonoBehaviour {
  public GameObject[] effects;
  public GameObject owner;
  
  // Use this for initialization
  void Start () {
    
  }
  
  // Update is called once per frame
  void Update () {
    // owner must be set. The effect follows its position every frame.
    transform.position = owner.transform.position;
  }
}
