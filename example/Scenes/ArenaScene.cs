// The Arena scene (index 1, "Arena_Scene") as the editor would hold it.
public static class ArenaScene
{
    public static void Build() { }
}

/// <summary>The host's `arena` command.</summary>
public static class Arena
{
    public static string Report() { return ""; }
}
