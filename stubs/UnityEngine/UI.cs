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
    /// <summary>Init takes the items under the scroll's content.</summary>
    public class UI_InfiniteScroll : Behaviour
    {
        public List<RectTransform> items = new List<RectTransform>();

        public void Init()
        {
            items.Clear();
            foreach (Transform child in GetComponent<ScrollRect>().content) items.Add((RectTransform)child);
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
