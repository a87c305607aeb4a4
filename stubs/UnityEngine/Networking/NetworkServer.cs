// Stand-in for the Unity engine: NetworkServer, NetworkClient and NetworkManager in one process. Not the engine.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking.Match
{
    public class NetworkMatch : MonoBehaviour { }
}

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        public static bool active { get; internal set; }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        public static List<NetworkConnection> connections { get; } = new List<NetworkConnection>(); // stand-in: every player connection, in order
        internal static NetworkConnection localConnection;

        static NetworkIdentity Identity(GameObject go) => go.GetComponent<NetworkIdentity>() is NetworkIdentity id && id ? id : go.AddComponent<NetworkIdentity>();
        /// <summary>
        /// Here Spawn only makes sure the object has a NetworkIdentity, adding one if it lacks it,
        /// and sends nothing to clients; UNet's NetworkServer.Spawn requires an existing
        /// NetworkIdentity and spawns the object on every ready client.
        /// </summary>
        public static void Spawn(GameObject obj) => Identity(obj);
        public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn) { Identity(obj).clientAuthorityOwner = conn; return true; }

        internal static NetworkConnection AddConnection(bool local)
        {
            var c = new NetworkConnection { isConnected = true };
            if (local) localConnection = c;
            connections.Add(c);
            return c;
        }

        // Stand-in: a remote client connects and its player spawns.
        public static NetworkConnection ConnectClient()
        {
            var nm = NetworkManager.singleton;
            if (!nm || !(active || NetworkClient.active)) return null;
            var c = AddConnection(false);
            nm.SpawnPlayer(c, false);
            return c;
        }

        // Stand-in: conn's client runs a command on its player object.
        public static bool RunCommand(NetworkConnection conn, string method, object[] args)
        {
            args ??= new object[0];
            if (conn == null || !conn.isConnected || !conn.playerObject) return false;
            foreach (var nb in conn.playerObject.GetComponents<NetworkBehaviour>())
            {
                var m = NetworkBehaviour.FindMethod(nb.GetType(), method, args.Length);
                if (m == null) continue;
                m.Invoke(nb, BindingFlags.DoNotWrapExceptions, null, args, null);
                return true;
            }
            return false;
        }

        public static void Disconnect(NetworkConnection conn)
        {
            if (conn == null) return;
            if (conn.playerObject) Object.Destroy(conn.playerObject);
            conn.isConnected = false;
        }

        internal static void ResetState()
        {
            active = NetworkClient.active = false;
            connections.Clear();
            localConnection = null;
            NetworkManager.singleton = null;
            NetworkManager.s_StartIndex = 0;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        internal static int s_StartIndex;
        public GameObject playerPrefab;
        /// <summary>
        /// Always null in this stub; in UNet, StartMatchMaker sets this field.
        /// </summary>
        public NetworkMatch matchMaker => null;

        void Awake() => singleton = this;
        void OnDestroy() { if ((object)singleton == this) NetworkServer.ResetState(); }

        public NetworkClient StartHost()
        {
            if (NetworkServer.active || NetworkClient.active) return null;
            NetworkServer.active = true;
            return StartClient();
        }

        public NetworkClient StartClient()
        {
            if (NetworkClient.active) return null;
            singleton = this;
            NetworkClient.active = true;
            SpawnPlayer(NetworkServer.AddConnection(true), true);
            return new NetworkClient();
        }

        public bool StartServer()
        {
            if (NetworkServer.active || NetworkClient.active) return false;
            singleton = this;
            return NetworkServer.active = true;
        }

        internal GameObject SpawnPlayer(NetworkConnection conn, bool local)
        {
            if (!playerPrefab) return null;
            var starts = FindObjectsOfType<NetworkStartPosition>();
            // Start positions are always handed out in turn, shared across every player spawned
            // since the last reset; UNet picks one according to playerSpawnMethod, which is random
            // by default.
            var at = starts.Length > 0 ? starts[s_StartIndex++ % starts.Length].transform : transform;
            var p = Instantiate(playerPrefab, at.position, at.rotation);
            var id = p.GetComponent<NetworkIdentity>();
            if (!id) id = p.AddComponent<NetworkIdentity>();
            id.isLocalPlayer = local;
            id.connectionToClient = id.clientAuthorityOwner = conn;
            conn.playerObject = p;
            return p;
        }
    }
}
