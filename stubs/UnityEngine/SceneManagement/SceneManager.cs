// Stand-in for Unity's SceneManager: only its namespace, which the editor imports.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
