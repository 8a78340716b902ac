using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Empty behaviour; attaching it to an object adds no runtime effect.
/// </summary>
public class NewBehaviourScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
