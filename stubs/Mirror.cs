// Stand-in for the Mirror networking package: one host, no wire. The host program joins players
// with NetworkServer.AddPlayerForConnection and picks the local one with NetworkClient.localPlayer.
// It is not Mirror's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class SyncVarAttribute : Attribute
    {
    }

    public class NetworkConnectionToClient
    {
        public int connectionId;

        public NetworkConnectionToClient(int connectionId)
        {
            this.connectionId = connectionId;
        }
    }

    public static class NetworkClient
    {
        public static GameObject localPlayer;
    }

    public static class NetworkServer
    {
        internal static Dictionary<GameObject, NetworkConnectionToClient> players = new Dictionary<GameObject, NetworkConnectionToClient>();

        public static void AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            players[player] = conn;
        }

        public static void Spawn(GameObject obj)
        {
        }

        public static void Destroy(GameObject obj)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        // The player object that owns this script: its own object or the nearest parent joined.
        GameObject owner
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (NetworkServer.players.ContainsKey(t.gameObject))
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
        }

        public bool isLocalPlayer
        {
            get { return owner != null && owner == NetworkClient.localPlayer; }
        }

        public NetworkConnectionToClient connectionToClient
        {
            get { return owner == null ? null : NetworkServer.players[owner]; }
        }
    }
}
