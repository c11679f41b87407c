// Stand-in for Photon PUN classic (PhotonNetwork and its companions): it reaches no server. Connecting
// succeeds on this machine, callbacks are sent to all scripts at the start of the next frame, joining a
// room makes the local player its first member (ID 1), an RPC or event for the local player runs at once,
// and what goes to other players is written to PhotonOtherSide.Sent, where the other side is played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon
{
	// Base of networked scripts: a MonoBehaviour that finds the PhotonView beside it.
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;

	internal PhotonMessageInfo(PhotonPlayer sender)
	{
		this.sender = sender;
	}
}

public class RaiseEventOptions
{
	public int[] TargetActors;
}

public class RoomOptions
{
	public byte MaxPlayers;   // 0: no limit
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name { get; set; }

	internal PhotonPlayer(int id, string name)
	{
		ID = id;
		this.name = name;
	}

	// The player with that ID in the current room, or null.
	public static PhotonPlayer Find(int ID)
	{
		if (PhotonNetwork.player.ID == ID && PhotonNetwork.inRoom)
		{
			return PhotonNetwork.player;
		}
		return PhotonNetwork.otherPlayers.FirstOrDefault(p => p.ID == ID);
	}
}

public class Room
{
	public string name { get; private set; }
	internal readonly byte maxPlayers;
	internal readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
	internal int nextID = 2;

	internal Room(string name, byte maxPlayers)
	{
		this.name = name;
		this.maxPlayers = maxPlayers;
	}

	public int playerCount
	{
		get { return 1 + others.Count; }
	}
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	// All: runs at once on this object's scripts that have the method, and goes to the others;
	// Others: only goes to the others (PhotonOtherSide.Sent).
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		parameters = parameters ?? new object[0];
		if (target == PhotonTargets.All && !PhotonNetwork.RunRpc(gameObject, methodName, parameters, PhotonNetwork.player))
		{
			Engine.Write("RPC " + methodName + ": no [PunRPC] method taking these arguments on " + name);
		}
		PhotonOtherSide.Record("rpc " + methodName + "(" + string.Join(", ", parameters.Select(PhotonOtherSide.Format)) + ") to " + target);
	}
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);
	public static EventCallback OnEventCall;

	static readonly PhotonPlayer localPlayer = new PhotonPlayer(-1, string.Empty);
	internal static bool isConnected;
	internal static Room currentRoom;
	internal static bool failing;
	static List<KeyValuePair<string, object[]>> queued = new List<KeyValuePair<string, object[]>>();

	static PhotonNetwork()
	{
		Engine.FrameStarted += SendQueued;
	}

	public static bool connected
	{
		get { return isConnected; }
	}

	public static bool inRoom
	{
		get { return currentRoom != null; }
	}

	public static Room room
	{
		get { return currentRoom; }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.others.ToArray(); }
	}

	// Connects and joins the default lobby (OnConnectedToMaster, OnJoinedLobby), or fails while
	// PhotonOtherSide.Fail holds (OnFailedToConnectToPhoton).
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isConnected)
		{
			Engine.Write("ConnectUsingSettings: already connected");
			return false;
		}
		if (failing)
		{
			Queue("OnFailedToConnectToPhoton");
			return true;
		}
		isConnected = true;
		Queue("OnConnectedToMaster");
		Queue("OnJoinedLobby");
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!isConnected || currentRoom != null)
		{
			Engine.Write("JoinOrCreateRoom(" + roomName + "): " + (isConnected ? "already in a room" : "not connected"));
			return false;
		}
		currentRoom = new Room(roomName, roomOptions == null ? (byte)0 : roomOptions.MaxPlayers);
		localPlayer.ID = 1;
		Queue("OnJoinedRoom");
		return true;
	}

	public static bool LeaveRoom()
	{
		if (currentRoom == null)
		{
			Engine.Write("LeaveRoom: not in a room");
			return false;
		}
		currentRoom = null;
		localPlayer.ID = -1;
		Queue("OnLeftRoom");
		return true;
	}

	public static void Disconnect()
	{
		if (!isConnected)
		{
			return;
		}
		isConnected = false;
		currentRoom = null;
		localPlayer.ID = -1;
		Queue("OnDisconnectedFromPhoton");
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	// Reaches OnEventCall at once when the targets hold the local player (no targets: everyone in the
	// room); the other targets go to PhotonOtherSide.Sent.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		int[] targets = options != null && options.TargetActors != null ? options.TargetActors
			: new[] { localPlayer.ID }.Concat(otherPlayers.Select(p => p.ID)).ToArray();
		int[] others = targets.Where(id => id != localPlayer.ID).ToArray();
		if (others.Length > 0)
		{
			PhotonOtherSide.Record("event " + eventCode + " (" + PhotonOtherSide.Format(eventContent) + ") to [" + string.Join(", ", others) + "]");
		}
		if (targets.Contains(localPlayer.ID))
		{
			CallOnEvent(eventCode, eventContent, localPlayer.ID);
		}
		return true;
	}

	// ---- for the stand-in's other side ----

	internal static void Queue(string callback, params object[] args)
	{
		queued.Add(new KeyValuePair<string, object[]>(callback, args));
	}

	static void SendQueued()
	{
		List<KeyValuePair<string, object[]>> now = queued;
		queued = new List<KeyValuePair<string, object[]>>();
		foreach (KeyValuePair<string, object[]> callback in now)
		{
			Engine.SendToAll(callback.Key, callback.Value);
		}
	}

	internal static void CallOnEvent(byte eventCode, object content, int senderId)
	{
		if (OnEventCall == null)
		{
			return;
		}
		foreach (EventCallback handler in OnEventCall.GetInvocationList())
		{
			try
			{
				handler(eventCode, content, senderId);
			}
			catch (Exception e)
			{
				Engine.LogException(e);
			}
		}
	}

	// Runs a [PunRPC] method on the object's scripts that have it, appending PhotonMessageInfo where
	// the method's last parameter takes one; false when none has it.
	internal static bool RunRpc(GameObject target, string methodName, object[] parameters, PhotonPlayer sender)
	{
		object[] withInfo = parameters.Concat(new object[] { new PhotonMessageInfo(sender) }).ToArray();
		bool found = false;
		foreach (UnityEngine.MonoBehaviour script in target.GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
				{
					continue;
				}
				object[] args = Engine.Fits(method, parameters) ? parameters : Engine.Fits(method, withInfo) ? withInfo : null;
				if (args == null)
				{
					continue;
				}
				found = true;
				try
				{
					method.Invoke(script, args);
				}
				catch (Exception e)
				{
					Engine.LogException(e);
				}
				break;
			}
		}
		return found;
	}

	internal static void Reset()
	{
		isConnected = false;
		currentRoom = null;
		localPlayer.ID = -1;
		failing = false;
		queued.Clear();
		OnEventCall = null;
	}
}
