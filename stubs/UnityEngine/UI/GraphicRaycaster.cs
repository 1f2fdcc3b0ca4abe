// Stand-in for the Unity engine: the raycaster of a canvas. No rendering: it finds the graphics whose rect holds
// the pointer, in the order they would be drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>
        /// Adds every active, enabled graphic of this canvas under the pointer. Depth is the draw
        /// order (parents before children, siblings in order), so a higher depth is on top.
        /// </summary>
        internal void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            int depth = 0;
            Collect(transform, eventData.position, ref depth, resultAppendList);
        }

        void Collect(Transform t, Vector2 position, ref int depth, List<RaycastResult> results)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (Graphic g in t.gameObject.GetComponents<Graphic>())
            {
                if (!g.enabled) continue;
                depth++;
                if (g.rectTransform.ContainsWorldPoint(position))
                    results.Add(new RaycastResult { gameObject = g.gameObject, depth = depth });
            }
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), position, ref depth, results);
        }
    }
}
