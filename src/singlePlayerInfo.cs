/*
 * Holds match settings in static fields that outlive scene loads, and keeps one instance alive
 * with DontDestroyOnLoad while destroying any duplicates.
 */
using UnityEngine;

public class singlePlayerInfo : MonoBehaviour 
{
	public static bool singlePlayer = true;
	public static bool PlayerGoFirst = true;
	public static bool firstPlayer = true;
	public static bool joiningLobby = true;

	public static bool bothPlayersConnected = false;
	public static bool connectionFailed = false;
	public static int prefabSelectionPlayer1 = 1;
	public static int prefabSelectionPlayer2 = 1;
	public static int[] playerPair = new int[2];
	public static string playerName = string.Empty;
	public static int aILevel;

	public static singlePlayerInfo instance;

	// Use this for initialization
	void Awake () 
	{
		if (instance == null)
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			// A later copy, such as one created when this scene loads again, removes its whole
			// game object, not only this component.
			Destroy(gameObject);
		}
	}

}
