// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: only the members that the game's scripts call.
// UnityEngine.Audio and UnityEngine.SceneManagement hold one empty class each, so that the scripts' imports resolve.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}
