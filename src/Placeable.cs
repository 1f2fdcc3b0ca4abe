/*
 * Base component for objects on the map. In Awake, a blocking object gets a box collider sized
 * Width by Height and an A* graph refresh over its bounds, and the sprite can be rebuilt around a
 * custom pivot. Start then sets draw order from position and caches the map node under the object,
 * which GetNode returns.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using Pathfinding;
using UnityEngine;

namespace Assets.Scripts
{
    public class Placeable : MonoBehaviour
    {
        public bool UseCustomPivot = false;
        public float PivotY = 0.5f;
        public float PivotX = 0.5f;
        public int Height = 1;
        public int Width = 1;
        public bool Active = true;
        public bool HasPreview = true;
        public bool Blocking = true;

        public BoxCollider2D BoxCollider;

        public AnimationPlayer AnimPlayer = new AnimationPlayer();

        public Node Node;

        public GraphUpdateObject guo;

        protected SpriteRenderer SpriteRenderer;

        public void Awake()
        {
            // Only a blocking object without a collider gets a new one and a graph update. An
            // existing collider is resized, but no graph update is requested and guo stays unset.
            if (Blocking && gameObject.GetComponent<BoxCollider2D>() == null)
            {
                gameObject.AddComponent<BoxCollider2D>();
                BoxCollider = gameObject.GetComponent<BoxCollider2D>();
                BoxCollider.size = new Vector2(Width, Height);
                BoxCollider.offset = new Vector2(0, 0);
                guo = new GraphUpdateObject(BoxCollider.bounds);
                if (AstarPath.active != null)
                {
                    AstarPath.active.UpdateGraphs(guo);
                }
            }
            else
            {
                BoxCollider = gameObject.GetComponent<BoxCollider2D>();
                if (BoxCollider != null)
                {
                    BoxCollider.size = new Vector2(Width, Height);
                    BoxCollider.offset = new Vector2(0, 0);
                }
            }

            SpriteRenderer = GetComponent<SpriteRenderer>();

            if (UseCustomPivot && SpriteRenderer != null && transform.position != new Vector3(0, 0, 0))
            {
                Sprite sprite = GetComponent<SpriteRenderer>().sprite;
                if (sprite != null)
                {
                    // Builds a new sprite from the same texture region, with pivot (PivotX,
                    // PivotY) at 32 pixels per unit. Objects at the origin are skipped.
                    SpriteRenderer.sprite = Sprite.Create(sprite.texture, sprite.rect, new Vector2(PivotX, PivotY), 32);
                }
            }
        }

        public void OnValidate()
        {
            // Runs in the editor when a value changes. SpriteRenderer is only set by Awake or
            // Start, so before then this does nothing.
            if (UseCustomPivot && SpriteRenderer != null && transform.position != new Vector3(0, 0, 0))
            {
                Sprite sprite = GetComponent<SpriteRenderer>().sprite;
                if (sprite != null)
                {
                    SpriteRenderer.sprite = Sprite.Create(sprite.texture, sprite.rect, new Vector2(PivotX, PivotY), 32);
                }
            }
        }

        public void Start()
        {
            SpriteRenderer = GetComponent<SpriteRenderer>();

            this.RecalculateSortingOrder();
            this.Node = Map.Map.Instance.GetNodeFromVector(this.transform.position);
        }

        public void PlaceObject()
        {
            Map.Map.Instance.PlaceObject(gameObject, Map.Map.Instance.GetNodeFromVector(this.transform.position));
        }

        public virtual Node GetNode()
        {
            return Node;
        }

        public void Update()
        {
        }

        public virtual void RecalculateSortingOrder()
        {
            if (SpriteRenderer == null)
                SpriteRenderer = GetComponent<SpriteRenderer>();
            if (SpriteRenderer != null)
            {
                // Lower objects draw in front: each unit of y counts 100 and x breaks ties.
                // Example: (3.7, 2.5) gives -250 + 3 = -247, behind an object at (3, 2) with -200
                // + 3 = -197.
                SpriteRenderer.sortingOrder = (int)(-transform.position.y * 100) + (int)transform.position.x;
            }
        }
    }
}
