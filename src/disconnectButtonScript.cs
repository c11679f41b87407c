using UnityEngine;

/// <summary>
/// Both Unity message methods are empty, so this component has no runtime effect.
/// </summary>
public class disconnectButtonScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
