// A stand-in for Unity's UI (UnityEngine.UI): the components hold their state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Concrete here, so it can be added; in Unity Graphic is abstract.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        static Material defaultMaterial;
        Material mat;

        public Sprite sprite;

        /// <summary>Never null: the default material when none is set, as in Unity.</summary>
        public Material material
        {
            get { return mat ?? (defaultMaterial ?? (defaultMaterial = new Material { name = "Default UI Material" })); }
            set { mat = value; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class CanvasScaler : MonoBehaviour { }
}
