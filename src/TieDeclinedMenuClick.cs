using UnityEngine;

/// <summary>
/// OnMouseDown needs a collider on this object, and here it does nothing.
/// </summary>
public class TieDeclinedMenuClick : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnMouseDown()
	{
	}
}
