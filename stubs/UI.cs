// Stand-in for Unity's UI package (UnityEngine.UI Image and Button, UnityEngine.EventSystems) and
// TextMeshPro's TextMeshProUGUI: only what the scripts call.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;

        // Clamped to 0..1, as in Unity.
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0f, 1f);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable;
    }
}

namespace UnityEngine.EventSystems
{
    // The scripts only name this namespace.
    class EventSystem { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
