// The game's content as the editor's assets would hold it: prefabs (player, stick, ball, roster card)
// registered before any scene loads.
public static class Content
{
    public static void Build() { }
}
