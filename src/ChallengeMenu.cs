/*
 * Class that controls the behavior in the "ChallengeMenu".
 */



using UnityEngine;
using UnityEngine.UI;

public class ChallengeMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}//End Start()
	/// <summary>
	/// Disconnects only if connected, then loads the main menu scene through
	/// PhotonNetwork.LoadLevel.
	/// </summary>
	public void ReturnMenu ()
	{
		if(PhotonNetwork.connected == true )
		{
			PhotonNetwork.Disconnect();
		}
		
		PhotonNetwork.LoadLevel("Final Menu with iTween");
	}//End ReturnMenu()
	// Update is called once per frame
	void Update ()
	{
		
	}//End Update()



}//End ChallengeMenu Class
