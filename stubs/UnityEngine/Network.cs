// Stand-in for Unity's engine: legacy networking for one peer in this process (server start, connect, NetworkView, RPC, BitStream). Not Unity; a plain replacement so the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkConnectionError
	{
		NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
		ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2, IncorrectParameters = -3, EmptyConnectTarget = -4, InternalDirectConnectFailed = -5,
		NATTargetNotConnected = 69, NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
	}
	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		internal NetworkPlayer(int index) { this.index = index; }
		/// <summary>
		/// The address is always the loopback address here, unlike Unity, which reports the
		/// player's real address.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
		public string externalIP { get { return ipAddress; } }
		public int port { get { return Network.port; } }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id, ownerIndex;
		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
		public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex); } }
		public bool isMine { get { return ownerIndex == Network.player.index; } }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object o) { return o is NetworkViewID && ((NetworkViewID)o).id == id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return "AllocatedID: " + id; }
	}

	public struct NetworkMessageInfo
	{
		public double timestamp;
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	// a stream that one view writes and, turned to reading, another view reads back
	public class BitStream
	{
		List<object> values = new List<object>();
		int position;
		bool writing;

		public BitStream(bool writing) { this.writing = writing; }
		public bool isWriting { get { return writing; } }
		public bool isReading { get { return !writing; } }
		public void ToReading() { writing = false; position = 0; }

		void Value<T>(ref T v)
		{
			if (writing) values.Add(v);
			else if (position < values.Count) v = (T)values[position++];
		}
		public void Serialize(ref bool value) { Value(ref value); }
		public void Serialize(ref char value) { Value(ref value); }
		public void Serialize(ref short value) { Value(ref value); }
		public void Serialize(ref int value) { Value(ref value); }
		public void Serialize(ref float value) { Value(ref value); }
		/// <summary>
		/// maxDelta is ignored and every value is stored. In Unity it sets the change below which a
		/// value is not sent.
		/// </summary>
		public void Serialize(ref float value, float maxDelta) { Value(ref value); }
		public void Serialize(ref Vector3 value) { Value(ref value); }
		public void Serialize(ref Vector3 value, float maxDelta) { Value(ref value); }
		public void Serialize(ref Quaternion value) { Value(ref value); }
		public void Serialize(ref Quaternion value, float maxDelta) { Value(ref value); }
		public void Serialize(ref NetworkPlayer value) { Value(ref value); }
		public void Serialize(ref NetworkViewID value) { Value(ref value); }
	}

	public class NetworkView : Behaviour
	{
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public int group;
		// scene views belong to the server (player 0); Network.Instantiate gives the clone's views to this peer
		internal NetworkViewID viewId = Network.NewID(0);

		public NetworkViewID viewID { get { return viewId; } set { viewId = value; } }
		public bool isMine { get { return viewId.isMine; } }
		public NetworkPlayer owner { get { return viewId.owner; } }
		/// <summary>
		/// This stub ignores both arguments, changes no scope and always returns true. In Unity,
		/// SetScope decides whether this view's updates reach that player.
		/// </summary>
		public bool SetScope(NetworkPlayer player, bool relevancy) { return true; }

		/// <summary>
		/// Nothing is ever sent to another peer. Modes aimed at others, and every call made as a
		/// client, only write a log line. Only All, AllBuffered, and Server on the server side call
		/// methods locally. Unity delivers these calls over the network.
		/// </summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool client = Network.peerType == NetworkPeerType.Client;
			if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered || client)
				Debug.Log("RPC " + name + " to " + mode + " (no other peer here)");
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered)
				Debug.Log("RPC " + name + " buffered for peers that join later");
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && !client))
				Network.Dispatch(this, name, args ?? new object[0]);
		}
		/// <summary>
		/// Only a target equal to this peer's own player runs the call. Any other target only
		/// writes a log line, where Unity would send it to that player.
		/// </summary>
		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player) Network.Dispatch(this, name, args ?? new object[0]);
			else Debug.Log("RPC " + name + " to player " + target + " (no other peer here)");
		}
		public static NetworkView Find(NetworkViewID viewID)
		{
			foreach (NetworkView v in Object.FindObjectsOfType(typeof(NetworkView))) if (v.viewId == viewID) return v;
			return null;
		}
	}

	public static class Network
	{
		public static NetworkPeerType peerType;
		public static int sendRate = 15;
		public static bool isMessageQueueRunning = true;
		internal static int port, levelPrefix;
		static int lastID;
		static float nextSend;
		static List<Action> pending = new List<Action>();

		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(isClient ? 1 : 0); } }
		public static NetworkPlayer[] connections { get { return isClient ? new NetworkPlayer[] { new NetworkPlayer(0) } : new NetworkPlayer[0]; } }
		public static double time { get { return Time.time; } }

		internal static NetworkViewID NewID(int owner) { return new NetworkViewID { id = ++lastID, ownerIndex = owner }; }
		public static NetworkViewID AllocateViewID() { return NewID(player.index); }

		// server start: peerType Server at once, OnServerInitialized on the next frame
		public static NetworkConnectionError InitializeServer(int connections, int listenPort) { return InitializeServer(connections, listenPort, false); }
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if (listenPort <= 0 || listenPort > 65535) return NetworkConnectionError.CreateSocketOrThreadFailure;
			peerType = NetworkPeerType.Server;
			port = listenPort;
			Debug.Log("Server started on port " + listenPort);
			pending.Add(() => Host.SendToAll("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		// only this machine answers: loopback or localhost and a valid port connect; anything else fails on the next frame
		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
			string ip = IP.Trim();
			if ((ip == "127.0.0.1" || ip == "localhost" || ip == "::1") && remotePort > 0 && remotePort <= 65535)
			{
				peerType = NetworkPeerType.Client;
				port = remotePort;
				Debug.Log("Connected to " + ip + ":" + remotePort);
				pending.Add(() => Host.SendToAll("OnConnectedToServer"));
			}
			else
			{
				Debug.Log("Failed to connect to " + ip + ":" + remotePort);
				pending.Add(() => Host.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
			}
			return NetworkConnectionError.NoError;
		}
		public static void Disconnect() { Disconnect(200); }
		public static void Disconnect(int timeout)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected;
			Debug.Log("Disconnected");
			Host.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object clone = Object.Clone(prefab, position, rotation, go =>
			{
				foreach (NetworkView v in go.GetComponentsInChildren<NetworkView>(true)) { v.viewId = AllocateViewID(); v.group = group; }
			});
			GameObject root = clone as GameObject ?? ((Component)clone).gameObject;
			NetworkMessageInfo info = new NetworkMessageInfo { timestamp = time, sender = player, networkView = root.networkView };
			Host.Send(root, "OnNetworkInstantiate", info);
			return clone;
		}
		public static void Destroy(GameObject go) { Object.Destroy(go); }
		public static void Destroy(NetworkViewID viewID)
		{
			NetworkView v = NetworkView.Find(viewID);
			if (v != null) Object.Destroy(v.gameObject);
		}
		public static void DestroyPlayerObjects(NetworkPlayer p)
		{
			foreach (NetworkView v in Object.FindObjectsOfType(typeof(NetworkView)))
				if (v.owner == p) Object.Destroy(v.gameObject);
		}
		/// <summary>
		/// These empty bodies remove nothing and do nothing. In Unity they drop buffered RPCs and
		/// switch group sending, and nothing is buffered here anyway.
		/// </summary>
		public static void RemoveRPCs(NetworkPlayer p) { }
		public static void RemoveRPCs(NetworkPlayer p, int group) { }
		public static void RemoveRPCsInGroup(int group) { }
		public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }
		public static void SetSendingEnabled(int group, bool enabled) { }

		// calls the [RPC] methods of that name on the view's object when the arguments' types match exactly
		internal static void Dispatch(NetworkView view, string name, object[] args)
		{
			bool exists = false;
			List<KeyValuePair<MonoBehaviour, MethodInfo>> calls = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
			foreach (Component c in view.gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.IsDefined(typeof(RPC), true))
						{
							exists = true;
							if (Matches(m.GetParameters(), args)) calls.Add(new KeyValuePair<MonoBehaviour, MethodInfo>((MonoBehaviour)c, m));
						}
			}
			if (!exists) { Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + view.gameObject.name + "'"); return; }
			if (calls.Count == 0)
			{
				List<string> types = new List<string>();
				foreach (object a in args) types.Add(a == null ? "null" : a.GetType().Name);
				Debug.LogError("RPC call failed because the function '" + name + "' does not take parameters (" + string.Join(", ", types) + ")");
				return;
			}
			NetworkMessageInfo info = new NetworkMessageInfo { timestamp = time, sender = player, networkView = view };
			foreach (KeyValuePair<MonoBehaviour, MethodInfo> call in calls)
			{
				object[] pass = args;
				if (call.Value.GetParameters().Length > args.Length) { pass = new object[args.Length + 1]; args.CopyTo(pass, 0); pass[args.Length] = info; }
				IEnumerator routine = Host.Invoke(call.Key, call.Value, pass) as IEnumerator;
				if (routine != null) Host.StartRoutine(call.Key, routine, null);
			}
		}
		static bool Matches(ParameterInfo[] ps, object[] args)
		{
			int n = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo) ? ps.Length - 1 : ps.Length;
			if (n != args.Length) return false;
			for (int i = 0; i < n; i++)
				if (args[i] == null || args[i].GetType() != ps[i].ParameterType) return false;
			return true;
		}

		// queued connection messages, then OnSerializeNetworkView on owned views at the send rate
		internal static void Tick()
		{
			Action[] now = pending.ToArray();
			pending.Clear();
			foreach (Action a in now) a();
			if (peerType == NetworkPeerType.Disconnected || Time.time < nextSend) return;
			nextSend = Time.time + 1f / sendRate;
			foreach (NetworkView v in Object.FindObjectsOfType(typeof(NetworkView)))
				if (v.enabled && v.isMine && v.stateSynchronization != NetworkStateSynchronization.Off) Observe(v, new BitStream(true), v);
		}
		static void Observe(NetworkView v, BitStream stream, NetworkView sender)
		{
			MonoBehaviour b = v.observed as MonoBehaviour;
			// a disabled observed script still serializes, as in Unity (NetworkProjectileAssign disables the owner's)
			if (b != null && b && b.awoken && (b.started || !b.enabled)) Host.Call(b, "OnSerializeNetworkView", stream, new NetworkMessageInfo { timestamp = time, sender = sender.owner, networkView = v });
		}
		// the owner's observed script writes a stream that the remote view's script then reads
		internal static void Serialize(NetworkView owner, NetworkView remote)
		{
			BitStream stream = new BitStream(true);
			Observe(owner, stream, owner);
			stream.ToReading();
			Observe(remote, stream, owner);
		}
		internal static void MakeRemote(GameObject go)
		{
			foreach (NetworkView v in go.GetComponentsInChildren<NetworkView>(true)) v.viewId.ownerIndex = player.index == 0 ? 1 : 0;
		}
		internal static void Clear()
		{
			peerType = NetworkPeerType.Disconnected;
			pending.Clear();
			nextSend = 0f;
			sendRate = 15;
			isMessageQueueRunning = true;
			port = levelPrefix = 0;
		}
	}
}
