// Stand-in for the Unity engine: the transform of a UI object. No rendering: it keeps the layout so that
// positions, rects and pointer hits can be computed; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's stored values (anchors, pivot, anchoredPosition, sizeDelta); localPosition and rect are
    /// derived from them and the parent's rect, so a new or resized parent moves the object as in Unity.
    /// A root object with a Canvas (Screen Space Overlay) covers the screen: world units are screen pixels.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _pivot = new Vector2(0.5f, 0.5f);
        Vector2 _anchoredPosition;
        Vector2 _sizeDelta = new Vector2(100, 100);
        float _localZ;

        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
        public Vector2 anchoredPosition { get { return _anchoredPosition; } set { _anchoredPosition = value; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

        /// <summary>In the object's own space, the pivot at the origin.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                if (IsScreen) return new Vector3(Screen.width * _pivot.x, Screen.height * _pivot.y, _localZ);
                Vector2 p = AnchorReference() + _anchoredPosition;
                return new Vector3(p.x, p.y, _localZ);
            }
            set
            {
                _localZ = value.z;
                if (!IsScreen) _anchoredPosition = new Vector2(value.x, value.y) - AnchorReference();
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space (screen pixels under an overlay canvas).</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }

        /// <summary>Whether a world point (a screen point under an overlay canvas) lies in the rect, as Rect.Contains.</summary>
        internal bool ContainsWorldPoint(Vector2 point)
        {
            Vector3 local = InverseTransformPoint(new Vector3(point.x, point.y, 0));
            Rect r = rect;
            return local.x >= r.x && local.x < r.x + r.width && local.y >= r.y && local.y < r.y + r.height;
        }

        bool IsScreen { get { return parent == null && gameObject.GetComponent<Canvas>() != null; } }

        Vector2 Size()
        {
            if (IsScreen) return new Vector2(Screen.width, Screen.height);
            Rect p = ParentRect();
            return new Vector2(p.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x,
                p.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y);
        }

        /// <summary>A parent without a RectTransform counts as a rect of size zero at its origin.</summary>
        Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0, 0, 0, 0);
        }

        /// <summary>Where anchoredPosition counts from, in the parent's space: the anchors' point at the pivot's fraction.</summary>
        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
            float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }
    }
}
