// Stand-in for the game engine's networking (no transport, nothing is sent anywhere): one local peer
// that can be a server, RPCs run at once on this peer's scripts, and an in-process master server
// list. The host API lets a test play the other peers: players connecting or leaving, RPCs and
// serialized state arriving from them, and the RPCs this peer sent to them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected,
        Server,
        Client,
        Connecting
    }

    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15,
        CreateSocketOrThreadFailure = -2,
        IncorrectParameters = -3,
        EmptyConnectTarget = -4
    }

    public enum NetworkDisconnection
    {
        Disconnected = 19
    }

    public enum RPCMode
    {
        Server,
        Others,
        All,
        AllBuffered
    }

    public struct NetworkPlayer
    {
        internal int index;

        /// <summary>Host API: the player's addresses.</summary>
        public string ipAddress { get; set; }
        public string externalIP { get; set; }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
        public override bool Equals(object other) { return other is NetworkPlayer p && p.index == index; }
        public override int GetHashCode() { return index; }
        public override string ToString() { return index.ToString(); }
    }

    public struct NetworkViewID
    {
        internal int id;
        public override string ToString() { return "NetworkViewID " + id; }
    }

    public struct NetworkMessageInfo
    {
    }

    /// <summary>One serialization pass: writing records this peer's values, reading hands in received ones.</summary>
    public class BitStream
    {
        private readonly Queue<object> incoming;

        /// <summary>Host API: what a writing pass recorded.</summary>
        public readonly List<object> written = new List<object>();

        internal BitStream(IEnumerable<object> received) { incoming = received == null ? null : new Queue<object>(received); }

        public bool isReading { get { return incoming != null; } }
        public bool isWriting { get { return incoming == null; } }

        private void Serialize<T>(ref T value)
        {
            if (isWriting) written.Add(value);
            else if (incoming.Count > 0) value = (T)incoming.Dequeue();
        }

        public void Serialize(ref bool value) { Serialize<bool>(ref value); }
        public void Serialize(ref int value) { Serialize<int>(ref value); }
        public void Serialize(ref float value) { Serialize<float>(ref value); }
        public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
        public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
    }

    public class NetworkView : Behaviour
    {
        private static int nextId = 1;
        private NetworkViewID id = new NetworkViewID { id = nextId++ };

        public int group;

        /// <summary>Host API: the peer that owns this view (this peer unless a test says otherwise).</summary>
        public NetworkPlayer owner = new NetworkPlayer { index = 0 };

        public NetworkViewID viewID { get { return id; } }

        public bool isMine { get { return owner == Network.player; } }

        internal override Component Copy()
        {
            NetworkView copy = (NetworkView)base.Copy();
            copy.id = new NetworkViewID { id = nextId++ };
            copy.owner = Network.player;
            return copy;
        }

        /// <summary>Runs the RPC here for All/AllBuffered (and Server on the server); what reaches others is recorded.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
            if (mode != RPCMode.Server || !Network.isServer)
                Network.sent.Add(new Network.SentRPC { view = this, name = name, mode = mode, args = args });
            if (here) Deliver(name, args);
        }

        /// <summary>Host API: an RPC arriving on this view from another peer, dropped while its group is turned off for that peer.</summary>
        public void Receive(string name, NetworkPlayer sender, params object[] args)
        {
            if (!Network.receivingDisabled.Contains((sender, group))) Deliver(name, args);
        }

        private void Deliver(string name, object[] args)
        {
            foreach (Component script in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = Engine.Find(script.GetType(), name);
                if (method == null) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = args;
                if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo))
                    values = args.Concat(new object[] { new NetworkMessageInfo() }).ToArray();
                Engine.Call(script, name, values);
            }
        }

        /// <summary>Host API: state from the view's owner, handed to OnSerializeNetworkView as a reading stream unless its group is turned off for that peer.</summary>
        public void ReceiveState(NetworkPlayer sender, params object[] values)
        {
            if (Network.receivingDisabled.Contains((sender, group))) return;
            BitStream stream = new BitStream(values);
            foreach (Component script in gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(script, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
        }

        /// <summary>Host API: what this peer's scripts write for the others now.</summary>
        public List<object> SendState()
        {
            BitStream stream = new BitStream(null);
            foreach (Component script in gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(script, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
            return stream.written;
        }
    }

    public class HostData
    {
        public string gameType;
        public string gameName;
        public string[] ip;
        public int port;
        public int connectedPlayers;
        public int playerLimit;
    }

    public static class Network
    {
        /// <summary>Host API: an RPC this peer sent that reaches other peers.</summary>
        public class SentRPC
        {
            public NetworkView view;
            public string name;
            public RPCMode mode;
            public object[] args;
        }

        /// <summary>Host API: every RPC this peer sent that reaches other peers.</summary>
        public static readonly List<SentRPC> sent = new List<SentRPC>();

        private static readonly List<NetworkPlayer> players = new List<NetworkPlayer>();
        private static int nextPlayer;
        private static bool failPending;

        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static int port { get; private set; }
        public static int maxConnections { get; private set; }
        public static string natFacilitatorIP { get; set; }
        public static int natFacilitatorPort { get; set; }

        internal static void Reset()
        {
            sent.Clear();
            receivingDisabled.Clear();
            players.Clear();
            nextPlayer = 1;
            failPending = false;
            peerType = NetworkPeerType.Disconnected;
            player = new NetworkPlayer { index = 0, ipAddress = "127.0.0.1", externalIP = "127.0.0.1" };
        }

        static Network() { Reset(); }

        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

        public static NetworkPlayer[] connections { get { return players.ToArray(); } }

        /// <summary>Makes this peer the server; a port outside 0-65535 cannot be opened.</summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (listenPort < 0 || listenPort > 65535) return NetworkConnectionError.CreateSocketOrThreadFailure;
            peerType = NetworkPeerType.Server;
            port = listenPort;
            maxConnections = connections;
            player = new NetworkPlayer { index = 0, ipAddress = player.ipAddress, externalIP = player.externalIP };
            return NetworkConnectionError.NoError;
        }

        /// <summary>Checks the address; no server is reachable here, so OnFailedToConnect follows next frame.</summary>
        public static NetworkConnectionError Connect(string ip, int remotePort)
        {
            if (string.IsNullOrEmpty(ip)) return NetworkConnectionError.EmptyConnectTarget;
            if (!IPAddress.TryParse(ip, out _) || remotePort < 0 || remotePort > 65535) return NetworkConnectionError.IncorrectParameters;
            peerType = NetworkPeerType.Connecting;
            failPending = true;
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData hostData)
        {
            return Connect(hostData.ip.FirstOrDefault(), hostData.port);
        }

        internal static void Step()
        {
            if (!failPending) return;
            failPending = false;
            peerType = NetworkPeerType.Disconnected;
            Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
        }

        /// <summary>Host API: this peer joins another peer's server (tests play that server, player 0, then its only connection).</summary>
        public static void JoinAsClient(int playerIndex)
        {
            failPending = false;
            peerType = NetworkPeerType.Client;
            players.Clear();
            players.Add(new NetworkPlayer { index = 0, ipAddress = "127.0.0.1", externalIP = "127.0.0.1" });
            player = new NetworkPlayer { index = playerIndex, ipAddress = player.ipAddress, externalIP = player.externalIP };
            Engine.Broadcast("OnConnectedToServer");
        }

        /// <summary>Host API: another player connects to this server.</summary>
        public static NetworkPlayer ConnectPlayer(string ipAddress)
        {
            NetworkPlayer other = new NetworkPlayer { index = nextPlayer++, ipAddress = ipAddress, externalIP = ipAddress };
            players.Add(other);
            Engine.Broadcast("OnPlayerConnected", other);
            return other;
        }

        /// <summary>Host API: another player leaves this server.</summary>
        public static void DisconnectPlayer(NetworkPlayer other)
        {
            players.Remove(other);
            Engine.Broadcast("OnPlayerDisconnected", other);
        }

        public static void Disconnect(int timeout)
        {
            if (peerType == NetworkPeerType.Disconnected) return;
            peerType = NetworkPeerType.Disconnected;
            players.Clear();
            Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }

        /// <summary>Makes the prefab here with every view owned by this peer.</summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            return Object.Instantiate(prefab, position, rotation);
        }

        public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }

        public static void DestroyPlayerObjects(NetworkPlayer owner)
        {
            foreach (NetworkView view in Host.FindAll<NetworkView>())
                if (view.owner == owner) Object.Destroy(view.gameObject);
        }

        public static void RemoveRPCs(NetworkPlayer owner)
        {
            sent.RemoveAll(r => r.view.owner == owner && r.mode == RPCMode.AllBuffered);
        }

        public static void RemoveRPCs(NetworkViewID viewID)
        {
            sent.RemoveAll(r => r.view.viewID.id == viewID.id && r.mode == RPCMode.AllBuffered);
        }

        /// <summary>Groups a player's messages are no longer taken from.</summary>
        internal static readonly HashSet<(NetworkPlayer, int)> receivingDisabled = new HashSet<(NetworkPlayer, int)>();

        public static void SetReceivingEnabled(NetworkPlayer target, int group, bool enabled)
        {
            if (enabled) receivingDisabled.Remove((target, group));
            else receivingDisabled.Add((target, group));
        }

        public static int GetLastPing(NetworkPlayer target) { return 0; }
    }

    /// <summary>An in-process host list; the address and port the game sets are never used.</summary>
    public static class MasterServer
    {
        private static readonly List<HostData> hosts = new List<HostData>();
        private static HostData[] snapshot = new HostData[0];

        public static string ipAddress { get; set; }
        public static int port { get; set; }
        public static bool dedicatedServer { get; set; }

        internal static void Reset()
        {
            hosts.Clear();
            snapshot = new HostData[0];
            dedicatedServer = false;
        }

        /// <summary>Host API: another peer's game in the list.</summary>
        public static void Register(HostData host) { hosts.Add(host); }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            hosts.RemoveAll(h => h.port == Network.port && h.ip.Contains(Network.player.ipAddress));
            hosts.Add(new HostData
            {
                gameType = gameTypeName,
                gameName = gameName,
                ip = new[] { Network.player.ipAddress },
                port = Network.port,
                connectedPlayers = Network.connections.Length + (dedicatedServer ? 0 : 1),
                playerLimit = Network.maxConnections + (dedicatedServer ? 0 : 1)
            });
        }

        public static void RequestHostList(string gameTypeName)
        {
            snapshot = hosts.Where(h => h.gameType == gameTypeName).ToArray();
        }

        public static HostData[] PollHostList() { return snapshot; }
    }
}
