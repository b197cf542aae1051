using UnityEngine;

/// <summary>
/// Holds no behaviour; Lives only keeps a reference to it.
/// </summary>
public class TextAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
