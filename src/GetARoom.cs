using UnityEngine;

// Puts this player in a Photon room: the one challenge-lobby room while singlePlayerInfo.joiningLobby is
// set, otherwise the match room of the pair from the lobby. Keeps bothPlayersConnected up to date and
// shows the disconnect images.
public class GetARoom : Photon.MonoBehaviour
{
	const string lobbyRoomName = "ChallengeLobby";
	bool matchRoom = false;

	void Start()
	{
		singlePlayerInfo.bothPlayersConnected = false;
		if (PhotonNetwork.connected)
		{
			JoinRoom();
		}
		else
		{
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}

	//Connecting joins the default lobby first
	void OnJoinedLobby()
	{
		JoinRoom();
	}

	void JoinRoom()
	{
		matchRoom = !singlePlayerInfo.joiningLobby;
		if (matchRoom)
		{
			//Both sides hold the pair in the same order: the challenger, then the player who accepted
			RoomOptions options = new RoomOptions();
			options.MaxPlayers = 2;
			PhotonNetwork.JoinOrCreateRoom("Match " + singlePlayerInfo.playerPair[0] + "-" + singlePlayerInfo.playerPair[1], options, TypedLobby.Default);
			//the next visit to the lobby joins the lobby room again
			singlePlayerInfo.joiningLobby = true;
		}
		else
		{
			PhotonNetwork.JoinOrCreateRoom(lobbyRoomName, new RoomOptions(), TypedLobby.Default);
		}
	}

	void OnJoinedRoom()
	{
		UpdateBothConnected();
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		UpdateBothConnected();
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		UpdateBothConnected();
		if (matchRoom)
		{
			GetComponent<GameManager>().networkDisconnectImage(true);
		}
	}

	void OnLeftRoom()
	{
		UpdateBothConnected();
	}

	void OnDisconnectedFromPhoton()
	{
		UpdateBothConnected();
	}

	void OnFailedToConnectToPhoton()
	{
		ConnectionFailed();
	}

	void OnConnectionFail()
	{
		ConnectionFailed();
	}

	//The lobby shows its image on the flag; on the board the GameManager's image is shown here
	void ConnectionFailed()
	{
		singlePlayerInfo.connectionFailed = true;
		GameManager manager = GetComponent<GameManager>();
		if (manager != null)
		{
			manager.internetConnectImage.SetActive(true);
		}
	}

	void UpdateBothConnected()
	{
		singlePlayerInfo.bothPlayersConnected = matchRoom && PhotonNetwork.inRoom && PhotonNetwork.room.playerCount == 2;
	}
}
