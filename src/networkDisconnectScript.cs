using UnityEngine;

public class networkDisconnectScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	//When connection is lost, go to the menu and delete singletons that are still active (may not be needed)
	public void ConnectionLostGoMainMenu () {
		// Skip the disconnect call when the connection has already dropped; the cleanup and menu
		// load below run either way.
		if(PhotonNetwork.connected == true){
			PhotonNetwork.Disconnect();
		}
		//clear singletons:
		if(GameObject.FindGameObjectWithTag("Game Manager") != null){

			Destroy(GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GetARoom>());
			Destroy(GameObject.FindGameObjectWithTag("Game Manager"));
		}

		Destroy(GameObject.FindGameObjectWithTag("MultiplayerChat"));

		
		PhotonNetwork.LoadLevel("Final Menu with iTween");
		return;
		

	}
}
