// Stand-in for ExitGames.Client.Photon.Hashtable (part of the Photon client library, which cannot be
// had here): a Dictionary<object, object> whose indexer returns null for a missing key, as Photon's does.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        /// <summary>The value for a key, or null when the key is missing (no exception).</summary>
        public new object this[object key]
        {
            get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }

        public override string ToString() { return global::PhotonSim.Format(this); }
    }
}
