// Stand-in for Photon PUN classic, which reaches no server; this is its other side: the start or a test
// plays the other players here (join, leave, RPCs, events, a failing connection) and reads what the
// local player sent them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonOtherSide
{
	static readonly List<string> sent = new List<string>();

	// What went to other players, one line each; each line is also written with Engine.Log.
	public static List<string> Sent
	{
		get { return sent; }
	}

	// A remote player joins the current room (OnPhotonPlayerConnected); null when there is no room or it is full.
	public static PhotonPlayer Join(string name)
	{
		Room room = PhotonNetwork.currentRoom;
		if (room == null || (room.maxPlayers > 0 && room.playerCount >= room.maxPlayers))
		{
			Engine.Write("Join(" + name + "): " + (room == null ? "no room" : "the room is full"));
			return null;
		}
		PhotonPlayer player = new PhotonPlayer(room.nextID++, name);
		room.others.Add(player);
		PhotonNetwork.Queue("OnPhotonPlayerConnected", player);
		return player;
	}

	// That remote player leaves the room (OnPhotonPlayerDisconnected).
	public static void Leave(int id)
	{
		PhotonPlayer player = Remote(id);
		if (player != null)
		{
			PhotonNetwork.currentRoom.others.Remove(player);
			PhotonNetwork.Queue("OnPhotonPlayerDisconnected", player);
		}
	}

	// An RPC from that remote player reaches the live PhotonViews' scripts that have the method.
	public static void Rpc(int senderId, string method, params object[] args)
	{
		PhotonPlayer sender = Remote(senderId);
		if (sender == null)
		{
			return;
		}
		bool found = false;
		foreach (GameObject go in Engine.Objects.ToList())
		{
			if (go != null && go.GetComponent<PhotonView>() != null)
			{
				found |= PhotonNetwork.RunRpc(go, method, args ?? new object[0], sender);
			}
		}
		if (!found)
		{
			Engine.Write("RPC " + method + ": no PhotonView has a [PunRPC] method taking these arguments");
		}
	}

	// An event from that remote player reaches PhotonNetwork.OnEventCall.
	public static void RaiseEvent(int senderId, byte code, object content)
	{
		if (Remote(senderId) != null)
		{
			PhotonNetwork.CallOnEvent(code, content, senderId);
		}
	}

	// The connection drops (OnConnectionFail, OnDisconnectedFromPhoton), and connecting fails
	// (OnFailedToConnectToPhoton) until Reset.
	public static void Fail()
	{
		PhotonNetwork.failing = true;
		if (PhotonNetwork.isConnected)
		{
			PhotonNetwork.Queue("OnConnectionFail");
			PhotonNetwork.Disconnect();
		}
	}

	// Disconnected, no room, no remote players, nothing queued or sent, no event handlers, failing off.
	public static void Reset()
	{
		PhotonNetwork.Reset();
		sent.Clear();
	}

	internal static void Record(string line)
	{
		sent.Add(line);
		Engine.Write(line);
	}

	internal static string Format(object value)
	{
		return value == null ? "null" : value.ToString();
	}

	static PhotonPlayer Remote(int id)
	{
		PhotonPlayer player = PhotonNetwork.otherPlayers.FirstOrDefault(p => p.ID == id);
		if (player == null)
		{
			Engine.Write("no remote player " + id + " in the room");
		}
		return player;
	}
}
