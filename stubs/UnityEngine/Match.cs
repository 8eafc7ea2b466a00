// Stand-in for Unity's engine: the matchmaking service of UNet, with its rooms kept in memory.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { }
    public enum NodeID : ushort { }
}

namespace UnityEngine.Networking.Match
{
    public delegate void BasicResponseDelegate(bool success, string extendedInfo);
    public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

    public class MatchInfo
    {
        public NetworkID networkId { get; internal set; }
        public NodeID nodeId { get; internal set; }
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; internal set; }
        public string name { get; internal set; }
        public int maxSize { get; internal set; }
        public int currentSize { get; internal set; }
    }

    public class NetworkMatch : MonoBehaviour
    {
        internal static readonly List<MatchInfoSnapshot> rooms = new List<MatchInfoSnapshot>();
        static ulong lastId;

        /// <summary>
        /// The callback runs at once inside the call, and the password, advertise, address, Elo and
        /// domain arguments are ignored. Unity's NetworkMatch sends a request to the matchmaking
        /// service and calls back later.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            MatchInfoSnapshot room = new MatchInfoSnapshot { networkId = (NetworkID)(++lastId), name = matchName, maxSize = (int)matchSize, currentSize = 1 };
            rooms.Add(room);
            callback(true, "", new MatchInfo { networkId = room.networkId, nodeId = (NodeID)1 });
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            callback(true, "", rooms.Where(r => r.name.Contains(matchNameFilter)).Skip(startPageNumber * resultPageSize).Take(resultPageSize)
                .Select(r => new MatchInfoSnapshot { networkId = r.networkId, name = r.name, maxSize = r.maxSize, currentSize = r.currentSize }).ToList());
        }

        /// <summary>
        /// The password is never checked here, unlike on Unity's service, and the callback again
        /// runs at once.
        /// </summary>
        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            MatchInfoSnapshot room = rooms.FirstOrDefault(r => r.networkId == netId);
            if (room == null || room.currentSize >= room.maxSize)
            {
                callback(false, "The room is full or gone", null);
                return;
            }
            room.currentSize++;
            callback(true, "", new MatchInfo { networkId = netId, nodeId = (NodeID)room.currentSize });
        }

        public void DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
        {
            MatchInfoSnapshot room = rooms.FirstOrDefault(r => r.networkId == netId);
            if (room != null && --room.currentSize == 0) rooms.Remove(room);
            callback(true, "");
        }
    }
}
