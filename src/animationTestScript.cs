using UnityEngine;

/// <summary>
/// Empty behaviour with no logic; it only has the standard Start and Update hooks.
/// </summary>
public class animationTestScript : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
