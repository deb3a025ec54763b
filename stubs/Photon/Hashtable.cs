// Stand-in for ExitGames.Client.Photon.Hashtable (part of the Photon client library, which cannot be
// had here): a Dictionary<object, object> whose indexer returns null for a missing key, as Photon's does.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int capacity) : base(capacity) { }

        /// <summary>The value for a key, or null when the key is missing (no exception).</summary>
        public new object this[object key]
        {
            get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }

        public object Clone()
        {
            var copy = new Hashtable(Count);
            foreach (KeyValuePair<object, object> kv in this) copy.Add(kv.Key, kv.Value);
            return copy;
        }

        public override string ToString() { return global::PhotonSim.Format(this); }
    }
}
