// The Football_Match scene (index 2) as the editor would hold it.
public static class FootballScene
{
    public static void Build() { }
}
