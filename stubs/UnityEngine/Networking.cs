// Stand-in for Unity's engine: the old networking layer (UNet) as the host sees it, in one process.
// Commands and ClientRpcs are plain calls; SyncVar hooks are called when a compared value changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class NetworkSettingsAttribute : Attribute { public float sendInterval; }

    [Serializable]
    public struct NetworkInstanceId
    {
        public readonly uint Value;
        public NetworkInstanceId(uint value) { Value = value; }
        public override string ToString() { return Value.ToString(); }
    }

    public class NetworkConnection
    {
        static int nextId;
        public int connectionId = nextId++;
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        Dictionary<FieldInfo, object> syncSeen;

        public bool isServer { get { NetworkIdentity id = GetComponent<NetworkIdentity>(); return NetworkServer.active && id != null && id.netId.Value != 0; } }
        public bool isLocalPlayer { get { NetworkIdentity id = GetComponent<NetworkIdentity>(); return id != null && id.isLocalPlayer; } }

        IEnumerable<FieldInfo> SyncVars()
        {
            return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SyncVarAttribute)));
        }

        internal void SeeSyncVars() { syncSeen = SyncVars().ToDictionary(f => f, f => f.GetValue(this)); }

        internal void CheckSyncVars()
        {
            if (syncSeen == null) return;
            foreach (FieldInfo field in SyncVars())
            {
                object value = field.GetValue(this);
                if (Equals(value, syncSeen[field])) continue;
                syncSeen[field] = value;
                string hook = field.GetCustomAttribute<SyncVarAttribute>().hook;
                // The hook receives the new value after the field already holds it. In UNet a
                // hooked SyncVar on a client is not assigned automatically: the hook runs in place
                // of the assignment, and the field keeps its old value until the hook sets it.
                if (hook != null) Engine.Send(this, hook, value);
            }
        }
    }

    public static class NetworkServer
    {
        static uint lastNetId;
        internal static readonly List<NetworkIdentity> spawned = new List<NetworkIdentity>();
        public static bool active { get; internal set; }

        internal static void Reset()
        {
            active = false;
            NetworkClient.active = false;
            lastNetId = 0;
            spawned.Clear();
            NetworkMatch.rooms.Clear();
            NetworkManager.singleton = null;
        }

        internal static void SpawnFor(GameObject obj, NetworkConnection owner, bool localPlayer)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = new NetworkInstanceId(++lastNetId);
            identity.connectionToClient = owner;
            identity.isLocalPlayer = localPlayer;
            spawned.Add(identity);
            foreach (NetworkBehaviour b in obj.components.OfType<NetworkBehaviour>()) b.SeeSyncVars();
        }

        public static void Spawn(GameObject obj) { SpawnFor(obj, null, false); }

        /// <summary>
        /// This always returns true. UNet's version logs an error and returns false when the object
        /// has no NetworkIdentity or the connection already has that player; here a missing
        /// NetworkIdentity throws inside SpawnFor instead.
        /// </summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            SpawnFor(player, conn, conn == NetworkManager.singleton.localConnection);
            return true;
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            foreach (NetworkIdentity old in spawned.Where(i => i.connectionToClient == conn)) old.isLocalPlayer = false;
            return AddPlayerForConnection(conn, player, playerControllerId);
        }
    }

    public class NetworkClient
    {
        public static bool active { get; internal set; }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public GameObject playerPrefab;
        public NetworkMatch matchMaker;
        public MatchInfo matchInfo;
        internal NetworkConnection localConnection;

        void Awake() { singleton = this; }

        public void StartMatchMaker() { matchMaker = gameObject.AddComponent<NetworkMatch>(); }

        public void StartHost()
        {
            NetworkServer.active = true;
            NetworkClient.active = true;
            localConnection = new NetworkConnection();
            OnServerAddPlayer(localConnection, 0);
        }

        // El servidor de otra máquina crea el jugador de este cliente y se lo da como jugador local.
        public void StartClient()
        {
            NetworkClient.active = true;
            localConnection = new NetworkConnection();
            NetworkServer.SpawnFor(Instantiate(playerPrefab), localConnection, true);
        }

        public void StopHost()
        {
            NetworkServer.active = false;
            NetworkClient.active = false;
            foreach (NetworkIdentity identity in NetworkServer.spawned) Destroy(identity.gameObject);
            NetworkServer.spawned.Clear();
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab, Vector3.zero, Quaternion.identity), playerControllerId);
        }

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (!success) return;
            this.matchInfo = matchInfo;
            StartHost();
        }

        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (!success) return;
            this.matchInfo = matchInfo;
            StartClient();
        }

        public virtual void OnDropConnection(bool success, string extendedInfo) { }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    // Marcador vacío: los scripts importan este espacio de nombres sin usar nada de él.
    public static class EmptyMessage { }
}
