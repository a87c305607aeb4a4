// Stand-in for the Unity engine: EventSystem, pointer data and raycast results. Not the engine.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current { get => s_Current ? s_Current : null; set => s_Current = value; }

        void OnEnable() => current = this;
        void OnDisable() { if ((object)s_Current == this) s_Current = null; }

        /// <summary>
        /// Unlike Unity, which asks the current input module, this stub raycasts every enabled
        /// GraphicRaycaster at Input.mousePosition.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            var e = new PointerEventData(this) { position = Input.mousePosition };
            var hits = new List<RaycastResult>();
            foreach (var r in FindObjectsOfType<GraphicRaycaster>())
                if (r.enabled) r.Raycast(e, hits);
            return hits.Count > 0;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
