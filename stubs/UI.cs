// Stands in for Unity's UI (UnityEngine.UI): no renderer here, so each element keeps what was set on
// it for the example and the tests to read.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public float alpha = 1f;

        // Only duration 0 is used: the alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            this.alpha = alpha;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
