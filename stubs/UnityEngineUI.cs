// Stand-in for Unity's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game's scripts and the example call. A scene load is done by Host at the frame's end.
namespace UnityEngine.UI
{
    public class Button : Behaviour { }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}
