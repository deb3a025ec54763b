// The MainMenu scene (index 0, "MainMenu") as the editor would hold it.
public static class MainMenuScene
{
    public static void Build() { }
}
