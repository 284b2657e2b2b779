// A plain stand-in for uGUI, TextMeshPro, the UI Extensions package and the EventSystem; Unity is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Init lays the items under the scroll's content out in a row, spacing apart; as the content moves, an item
    /// that has left the row's left end goes to its right end, so the row never runs out.
    /// </summary>
    public class UI_InfiniteScroll : MonoBehaviour
    {
        public float spacing;
        public List<RectTransform> items = new List<RectTransform>();

        public void Init()
        {
            items.Clear();
            foreach (Transform child in GetComponent<ScrollRect>().content) items.Add((RectTransform)child);
            for (int i = 0; i < items.Count; i++) items[i].anchoredPosition = new Vector2(i * spacing, 0);
        }

        void LateUpdate()
        {
            float row = items.Count * spacing;
            foreach (RectTransform item in items)
                if (transform.InverseTransformPoint(item.position).x < -row / 2)
                    item.anchoredPosition = new Vector2(item.anchoredPosition.x + row, item.anchoredPosition.y);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>Whether the pointer is on a UI element, as the host feeds it.</summary>
        public bool pointerOverUI;

        public EventSystem() => current = this;
        public bool IsPointerOverGameObject() => pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal interface ILocalUser { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
