using UnityEngine;

public class player2Flag : MonoBehaviour {

	GameObject gm;

	bool flag = true;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void flipFlag()
	{
		gm = GameObject.FindWithTag ("Game Manager");
		// The manager is told before the colour changes, on every call.
		gm.GetComponent<GameManager>().flipPlayer2Flag();
		
		// Alternates colours: the first call shows yellow, the next restores blue.
		if (flag)
		{
			GetComponent<Renderer>().material.color = Color.yellow;
			flag = false;
		}
		else
		{
			GetComponent<Renderer>().material.color = Color.blue;
			flag = true;
		}
	}

}
