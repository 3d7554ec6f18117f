// Stand-in for UnityEngine's UI (Unity is not here): graphics and texts; state only.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems
{
    internal class EventSystem
    {
    }
}

namespace UnityEngine.Serialization
{
    internal class FormerlySerializedAsAttribute
    {
    }
}

namespace UnityEngine.Purchasing
{
    internal class UnityPurchasing
    {
    }
}
