// Stand-in for the Unity engine: UNET attributes, NetworkBehaviour, NetworkIdentity and small types. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }

    public class NetworkStartPosition : MonoBehaviour { }

    public class NetworkConnection
    {
        public bool isConnected;
        public GameObject playerObject; // stand-in: the connection's player
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public NetworkConnection clientAuthorityOwner { get; internal set; }
        public bool hasAuthority => isLocalPlayer || (clientAuthorityOwner != null && clientAuthorityOwner == NetworkServer.localConnection);
        /// <summary>
        /// Always stores conn and returns true; UNET's version refuses and returns false when it is
        /// not called on the server or when another client already holds authority.
        /// </summary>
        public bool AssignClientAuthority(NetworkConnection conn) { clientAuthorityOwner = conn; return true; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity m_Id;
        NetworkIdentity Id => m_Id ? m_Id : (m_Id = GetComponent<NetworkIdentity>());
        public bool isLocalPlayer => Id && Id.isLocalPlayer;
        public bool hasAuthority => Id && Id.hasAuthority;
        public NetworkConnection connectionToClient => Id ? Id.connectionToClient : null;

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, (FieldInfo f, MethodInfo m)[]> s_Hooks = new();
        static readonly Dictionary<NetworkBehaviour, object[]> s_Seen = new(ReferenceEqualityComparer.Instance);

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == argc) return m;
            return null;
        }

        static (FieldInfo f, MethodInfo m)[] Hooks(Type t)
        {
            if (s_Hooks.TryGetValue(t, out var h)) return h;
            var l = new List<(FieldInfo, MethodInfo)>();
            for (var b = t; b != typeof(NetworkBehaviour); b = b.BaseType)
                foreach (var f in b.GetFields(Flags))
                {
                    var hook = f.GetCustomAttribute<SyncVarAttribute>()?.hook;
                    var m = hook == null ? null : FindMethod(t, hook, 1);
                    if (m != null) l.Add((f, m));
                }
            return s_Hooks[t] = l.ToArray();
        }

        // Hooks run on clients only, as in UNET: a dedicated server calls none.
        internal static void PollSyncVars()
        {
            if (!NetworkClient.active) return;
            foreach (var k in s_Seen.Keys.Where(k => k == null).ToList()) s_Seen.Remove(k);
            foreach (var nb in FindObjectsOfType<NetworkBehaviour>())
            {
                var h = Hooks(nb.GetType());
                if (h.Length == 0) continue;
                // Hooks fire whenever a field differs from its value at the previous poll,
                // wherever the change was made, whereas UNET calls them when a SyncVar update
                // arrives from the server.
                if (!s_Seen.TryGetValue(nb, out var last)) { s_Seen[nb] = h.Select(x => x.f.GetValue(nb)).ToArray(); continue; }
                for (int i = 0; i < h.Length; i++)
                {
                    var v = h[i].f.GetValue(nb);
                    if (Equals(v, last[i])) continue;
                    last[i] = v;
                    h[i].m.Invoke(nb, BindingFlags.DoNotWrapExceptions, null, new[] { v }, null);
                }
            }
        }
    }
}
