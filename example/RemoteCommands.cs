// The host's `remote …` commands: drive the simulated remote Photon client.
public static class RemoteCommands
{
    public static string Run(string[] words) { return ""; }
}
