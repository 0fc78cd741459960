// Stand-in for the Unity engine (not Unity itself): the UI components that src/ uses, in screen
// pixels; a layout group lays out its active children at the end of the frame it is marked in.
using System.Linq;

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
    }

    public abstract class LayoutGroup : Behaviour
    {
        internal abstract void Layout();
    }

    /// <summary>Stacks the active children top down from the top of its rect.</summary>
    public sealed class VerticalLayoutGroup : LayoutGroup
    {
        internal override void Layout()
        {
            float top = transform is RectTransform rect ? rect.sizeDelta.y / 2 : 0;
            foreach (Transform child in Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(c => c.gameObject.activeSelf))
            {
                float height = child is RectTransform childRect ? childRect.sizeDelta.y : 0;
                child.localPosition = new Vector3(0, top - height / 2, 0);
                top -= height;
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            LayoutGroup group = rect == null ? null : rect.GetComponent<LayoutGroup>();
            if (group != null) World.Layouts.Add(group);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public sealed class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>True when the mouse is over an active Image or Text.</summary>
        public bool IsPointerOverGameObject()
        {
            Vector2 mouse = Input.mousePosition;
            return World.Active<Behaviour>().Where(b => (b is UI.Image || b is UI.Text) && b.enabled)
                .Any(b => b.transform is RectTransform rect && rect.rect.Contains(mouse - (Vector2)rect.position));
        }
    }
}
