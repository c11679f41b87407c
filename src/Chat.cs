using UnityEngine;
using System.Collections.Generic;

// The room's chat: shows the latest lines and a text field; Return sends the typed line, with the
// sender's name, to everyone in the room through the PhotonView beside it.
public class Chat : Photon.MonoBehaviour
{
	const int shownLines = 6;
	List<string> lines = new List<string>();
	string typed = string.Empty;
	float sentAt = -1f;

	void OnGUI()
	{
		for (int i = 0; i < lines.Count; i++)
		{
			GUI.Label(new Rect(10, 300 + i * 22, 400, 22), lines[i]);
		}
		string field = GUI.TextField(new Rect(10, 300 + shownLines * 22, 400, 22), typed);

		//OnGUI can run more than once a frame: once a line is sent, the rest of the frame leaves it alone
		if (sentAt == Time.time)
		{
			return;
		}
		typed = field;
		if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return && typed != string.Empty)
		{
			sentAt = Time.time;
			photonView.RPC("ReceiveChat", PhotonTargets.All, PhotonNetwork.player.name + ": " + typed);
			typed = string.Empty;
		}
	}

	[PunRPC]
	void ReceiveChat(string line)
	{
		lines.Add(line);
		if (lines.Count > shownLines)
		{
			lines.RemoveAt(0);
		}
	}
}
