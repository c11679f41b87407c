using UnityEngine;

public class challengeLobbyMusicScript : MonoBehaviour {

	public static soundOptions music;

	// Use this for initialization
	void Start () 
	{

		//Find the sound options on the enable of challenge loby

		if ( music == null ) 
		{
			// The lookup happens once per session. The static reference is reused by later lobby
			// loads.
			music = GameObject.FindWithTag ("music").GetComponent<soundOptions> (); 
		}
		else if ( music != this )
		{
			Destroy( music );
		}

		//Set the music value from the sound options built into the options menu
		gameObject.GetComponent<AudioSource>().volume = soundOptions.musicValue;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
