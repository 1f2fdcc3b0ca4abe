using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Draws the drag box: its sprite covers SelectionBounds in world space and is hidden while the
    /// bounds have no size. The sprite is taken as one world unit square.
    /// </summary>
    public class SelectionSquare : MonoBehaviour
    {
        public Bounds SelectionBounds { get; set; }

        public void Update()
        {
            GetComponent<SpriteRenderer>().enabled = SelectionBounds.size != Vector3.zero;
            transform.position = new Vector3(SelectionBounds.center.x, SelectionBounds.center.y, 0);
            transform.localScale = new Vector3(SelectionBounds.size.x, SelectionBounds.size.y, 1);
        }
    }
}
