// Stand-in for the Unity engine (UnityEngine.UI): the UI components hold their plain state; the host
// program prints the Texts and Images and invokes the Buttons.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing, cellSize;
    }
}
