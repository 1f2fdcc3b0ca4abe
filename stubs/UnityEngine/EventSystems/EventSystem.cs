// Stand-in for the Unity engine: the event system, with the work of Unity's StandaloneInputModule folded into its
// Update. No rendering: each frame it hit-tests the mouse against the UI rects and calls the pointer handlers.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Pixels the pointer must move away from the press before a drag starts (Unity's default).</summary>
        const float DragThreshold = 10;

        public static EventSystem current { get; set; }

        class ButtonState
        {
            public GameObject press;
            public GameObject drag;
            public bool eligibleForClick;
            public bool dragging;
            public Vector2 pressPosition;
        }

        readonly ButtonState[] _buttons = { new ButtonState(), new ButtonState(), new ButtonState() };
        readonly PointerEventData _data = new PointerEventData(null);
        readonly List<GameObject> _hovered = new List<GameObject>();
        GameObject _pointerEnter;

        void Awake()
        {
            current = this;
        }

        /// <summary>The UI objects under the pointer, topmost first: every active, enabled graphic of an active canvas.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GraphicRaycaster[] raycasters = FindObjectsOfType<GraphicRaycaster>();
            // A canvas later in the scene is drawn over the earlier ones.
            for (int i = raycasters.Length - 1; i >= 0; i--)
            {
                var hits = new List<RaycastResult>();
                raycasters[i].Raycast(eventData, hits);
                hits.Sort((a, b) => b.depth.CompareTo(a.depth));
                raycastResults.AddRange(hits);
            }
        }

        /// <summary>
        /// The mouse, as the StandaloneInputModule handles it: for each button press and release (click when released on
        /// the object pressed), for the left one also enter and exit, then drag.
        /// </summary>
        void Update()
        {
            Vector2 position = Input.mousePosition;
            bool moved = position != _data.position;
            _data.position = position;

            var results = new List<RaycastResult>();
            RaycastAll(_data, results);
            GameObject over = results.Count > 0 ? results[0].gameObject : null;

            for (int i = 0; i < 3; i++)
            {
                ProcessPress(i, over);
                if (i == 0) EnterAndExit(over);
                ProcessDrag(_buttons[i], moved);
            }
        }

        void ProcessPress(int button, GameObject over)
        {
            ButtonState b = _buttons[button];
            if (Input.GetMouseButtonDown(button))
            {
                b.eligibleForClick = true;
                b.dragging = false;
                b.pressPosition = _data.position;
                b.press = Handler<IPointerClickHandler>(over);
                b.drag = Handler<IDragHandler>(over);
            }
            if (Input.GetMouseButtonUp(button))
            {
                if (b.eligibleForClick && b.press != null && b.press == Handler<IPointerClickHandler>(over))
                    Execute<IPointerClickHandler>(b.press, "OnPointerClick", h => h.OnPointerClick(_data));
                b.eligibleForClick = false;
                b.dragging = false;
                b.press = null;
                b.drag = null;
            }
        }

        void ProcessDrag(ButtonState b, bool moved)
        {
            if (!moved || b.drag == null) return;
            if (!b.dragging && (b.pressPosition - _data.position).sqrMagnitude >= DragThreshold * DragThreshold) b.dragging = true;
            if (!b.dragging) return;
            // A drag cancels the click unless the same object handles both.
            if (b.press != b.drag)
            {
                b.eligibleForClick = false;
                b.press = null;
            }
            Execute<IDragHandler>(b.drag, "OnDrag", h => h.OnDrag(_data));
        }

        /// <summary>Exit up the old target's chain and enter up the new one's, both stopping at the common ancestor.</summary>
        void EnterAndExit(GameObject target)
        {
            if (target == null || _pointerEnter == null)
            {
                foreach (GameObject go in _hovered.ToArray()) Execute<IPointerExitHandler>(go, "OnPointerExit", h => h.OnPointerExit(_data));
                _hovered.Clear();
                if (target == null)
                {
                    _pointerEnter = null;
                    return;
                }
            }
            if (_pointerEnter == target) return;
            GameObject commonRoot = CommonRoot(_pointerEnter, target);
            if (_pointerEnter != null)
            {
                for (Transform t = _pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    Execute<IPointerExitHandler>(t.gameObject, "OnPointerExit", h => h.OnPointerExit(_data));
                    _hovered.Remove(t.gameObject);
                }
            }
            _pointerEnter = target;
            for (Transform t = target.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, "OnPointerEnter", h => h.OnPointerEnter(_data));
                _hovered.Add(t.gameObject);
            }
        }

        static GameObject CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (Transform t1 = a.transform; t1 != null; t1 = t1.parent)
                for (Transform t2 = b.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        /// <summary>The object itself or its nearest ancestor with an active, enabled handler of type T.</summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                    if (c is T && Receives(c)) return t.gameObject;
            }
            return null;
        }

        static bool Receives(Component c)
        {
            return !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);
        }

        /// <summary>Calls the handler on each component of an active object; an exception is logged and the rest go on, as in Unity.</summary>
        static void Execute<T>(GameObject go, string message, Action<T> call) where T : class
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is T handler) || !Receives(c)) continue;
                try { call(handler); }
                catch (Exception e) { Engine.LogException(e, c.GetType().Name + "." + message); }
            }
        }
    }
}
