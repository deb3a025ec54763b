// The host's `remote …` commands: drive the simulated remote Photon client (PhotonRemote).
//   remote host NAME C0 [KEY=VALUE…]  a remote client hosts an open room at level C0 in the game's SQL lobby
//   remote join NAME [KEY=VALUE…]     it joins the local room
//                                     (both with the properties the game reads: defaults below, overridable)
//   remote set KEY=VALUE…             it sets its player properties (LOADED=1, Ready=1 …)
//   remote instantiate PREFAB [X Y Z] it (as master) instantiates a Resources prefab as a view it owns
//   remote rpc VIEWID METHOD [ARG…]   it sends an RPC to a local view
//   remote leave | log | rooms | views
// Values: int, else float, else 2.5d (double), now (PhotonNetwork.time), x,y,z (Vector3), x,y,z,w
// (Quaternion; either in parentheses, quoted when spaced), true/false, else text.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class RemoteCommands
{
    /// <summary>The opponent's line-up: ids the host's content defines (MainMenuScene: P01..P08, the default gear).</summary>
    public static Hashtable DefaultLineUp()
    {
        var h = new Hashtable { { "R", 0 }, { "LOADED", 0 }, { "Ready", 0 } };
        string[] ids = { "P05", "P06", "P07", "P08" };
        string[] slots = { "P1", "P2", "P3", "G" };
        for (int i = 0; i < 4; i++)
        {
            h[slots[i] + "_ID"] = ids[i];
            h[slots[i] + "_STICK"] = "STICK_DEFAULT";
            h[slots[i] + "_JERSEY"] = "JERSEY_DEFAULT";
            h[slots[i] + "_SHOES"] = "SHOES_DEFAULT";
        }
        return h;
    }

    public static string Run(string[] w)
    {
        if (w.Length == 0) return "remote host|join|set|instantiate|rpc|leave|log|rooms|views\n";
        switch (w[0])
        {
            case "host": return Ok(PhotonRemote.HostRoom(w[1], int.Parse(w[2]), null, LobbyType.SqlLobby, "Remote", LineUp(w.Skip(3))));
            case "join": return Ok(PhotonRemote.Join(w[1], LineUp(w.Skip(2))));
            case "set": return Ok(PhotonRemote.SetProperties(Pairs(w.Skip(1))));
            case "instantiate":
                float[] xyz = w.Skip(2).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                Vector3 at = xyz.Length == 3 ? new Vector3(xyz[0], xyz[1], xyz[2]) : Vector3.zero;
                int view = PhotonRemote.Instantiate(w[1], at, Quaternion.identity);
                return view > 0 ? "view " + view + "\n" : "refused\n";
            case "rpc": return Ok(PhotonRemote.Rpc(int.Parse(w[1]), w[2], w.Skip(3).Select(Value).ToArray()));
            case "leave": return Ok(PhotonRemote.Leave());
            case "log":
                var sb = new StringBuilder();
                foreach (string line in PhotonRemote.Log) sb.AppendLine("  " + line);
                PhotonRemote.ClearLog();
                return sb.ToString();
            case "rooms": return Lines(PhotonRemote.Rooms());
            case "views": return Lines(PhotonRemote.Views());
            default: return "unknown remote command: " + w[0] + "\n";
        }
    }

    static Hashtable LineUp(System.Collections.Generic.IEnumerable<string> words)
    {
        Hashtable props = DefaultLineUp();
        foreach (var kv in Pairs(words)) props[kv.Key] = kv.Value;
        return props;
    }

    static string Ok(bool done) { return done ? "ok\n" : "refused\n"; }
    static string Lines(System.Collections.Generic.List<string> lines) { return string.Concat(lines.Select(l => "  " + l + "\n")); }

    static Hashtable Pairs(System.Collections.Generic.IEnumerable<string> words)
    {
        var h = new Hashtable();
        foreach (string p in words)
        {
            int eq = p.IndexOf('=');
            h[p.Substring(0, eq)] = Value(p.Substring(eq + 1));
        }
        return h;
    }

    static object Value(string s)
    {
        int i;
        float f;
        double d;
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (s.EndsWith("d") && double.TryParse(s.TrimEnd('d'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
        if (s == "now") return PhotonNetwork.time;
        float[] v = s.Trim('(', ')').Split(',').Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN).ToArray();
        if (v.Length == 3 && !v.Any(float.IsNaN)) return new Vector3(v[0], v[1], v[2]);
        if (v.Length == 4 && !v.Any(float.IsNaN)) return new Quaternion(v[0], v[1], v[2], v[3]);
        if (s == "true" || s == "false") return s == "true";
        return s;
    }
}
