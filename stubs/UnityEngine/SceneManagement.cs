// Stand-in for Unity's UnityEngine.SceneManagement (Unity cannot be had here). The scripts only
// import the namespace; scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
