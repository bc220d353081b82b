using UnityEngine;


/// <summary>
/// Marker component with no behaviour.
/// </summary>
public class AnchorPoint : MonoBehaviour {

  void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
