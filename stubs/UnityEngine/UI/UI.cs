// Stand-in for the Unity engine: UI graphics, button, canvas and raycaster. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        [field: SerializeField] public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        // Topmost (last in hierarchy order) first.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var gs = GetComponentsInChildren<Graphic>();
            Vector2 p = eventData.position;
            for (int i = gs.Length - 1; i >= 0; i--)
            {
                var g = gs[i];
                if (!g.enabled || !g.raycastTarget || !g.gameObject.activeInHierarchy || !(g.transform is RectTransform r)) continue;
                Vector3 c = r.position; Vector2 s = r.sizeDelta;
                // The hit test compares the pointer directly with world position and sizeDelta,
                // ignoring pivot, anchors, rotation, scale and camera, unlike Unity's
                // GraphicRaycaster.
                if (Mathf.Abs(p.x - c.x) <= s.x / 2 && Mathf.Abs(p.y - c.y) <= s.y / 2)
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
