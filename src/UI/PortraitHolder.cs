/*
 * A 50 by 50 portrait slot that shows a Selectable's icon with a border and a health bar. Init
 * sizes and places the slot, then creates a grey border, a red bar background and a green bar, all
 * hidden. SetSelectable moves the unit's icon into the slot and shows those parts, and
 * UnsetGameObject hides them again. Each frame Update sizes the green bar to the unit's hit
 * points, tints the border according to SelectGroup, and clears the slot once the unit is in the
 * Die state. Init must run before SetSelectable, because that method uses the border and bars Init
 * creates.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class PortraitHolder : MonoBehaviour
    {
        private Vector3 _position;
        private GameObject _holdingGameObject;
        private GameObject _parentGameObject;
        private GameObject border;
        private GameObject healthBar;
        private GameObject healthBarBg;
        private Selectable _selectable;

        /// <summary>
        /// Only the x and y of position are used, as the anchored position; z is ignored.
        /// parentGameObject is only stored.
        /// </summary>
        public void Init(Vector3 position, GameObject parentGameObject)
        {
            this._position = position;
            this._parentGameObject = parentGameObject;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(this._position.x, this._position.y);

            border = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/UIRect") as GameObject);
            border.name = "Border";
            border.transform.SetAsFirstSibling();
            border.transform.SetParent(this.transform, false);
            // At 52 by 52 and offset by -1, -1 from the bottom-left corner, the border sticks out
            // by one unit on every side of the 50 by 50 slot.
            border.GetComponent<RectTransform>().sizeDelta = new Vector2(52, 52);
            border.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
            border.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1, -1);
            border.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
            border.GetComponent<RectTransform>().pivot = new Vector2(0,0);
            border.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Sprites/White");

            border.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
            border.SetActive(false);

            this.healthBarBg = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/UIRect") as GameObject);
            this.healthBarBg.name = "HealthBarBackground";
            this.healthBarBg.transform.SetParent(this.transform, false);
            // A 5-unit strip along the bottom edge; it stays 50 wide, so any part the green bar
            // does not cover shows red.
            this.healthBarBg.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 5);
            this.healthBarBg.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
            this.healthBarBg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            this.healthBarBg.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
            this.healthBarBg.GetComponent<RectTransform>().pivot = new Vector2(0,0);
            this.healthBarBg.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Sprites/White");

            this.healthBarBg.GetComponent<UnityEngine.UI.Image>().color = Color.red;
            this.healthBarBg.SetActive(false);

            this.healthBar = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/UIRect") as GameObject);
            this.healthBar.name = "HealthBar";
            this.healthBar.transform.SetParent(this.transform, false);
            // Same rectangle as the background; Update changes only its width, which shrinks it
            // towards the left edge because the pivot is at the bottom-left.
            this.healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 5);
            this.healthBar.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
            this.healthBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            this.healthBar.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
            this.healthBar.GetComponent<RectTransform>().pivot = new Vector2(0,0);
            this.healthBar.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Sprites/White");

            this.healthBar.GetComponent<UnityEngine.UI.Image>().color = Color.green;
            this.healthBar.SetActive(false);

        }

        public GameObject GetGameObject()
        {
            return this._holdingGameObject;
        }

        public void SetSelectable(Selectable selectable)
        {
            this._selectable = selectable;
            // Passing false keeps the icon's local layout values relative to this slot rather than
            // its world placement.
            this._selectable.Icon.transform.SetParent(this.transform, false);
            this._selectable.Icon.transform.SetAsFirstSibling();
            this._selectable.Icon.SetActive(true);
            // Resulting draw order: border at the back, then the icon, then the bar background,
            // with the green bar moved last so it draws on top.
            this.border.transform.SetAsFirstSibling();

            this.healthBar.SetActive(true);
            this.healthBarBg.SetActive(true);
            border.SetActive(true);
            this.healthBar.transform.SetAsLastSibling();
        }

        /// <summary>
        /// The slot keeps its reference to the unit, so Update keeps reading it, and for a dead
        /// unit this hides the slot again every frame.
        /// </summary>
        public void UnsetGameObject()
        {
            // The null check allows this to be called before any unit has been assigned.
            if (this._selectable != null)
            {
                this._selectable.Icon.SetActive(false);
            }
            this.healthBar.SetActive(false);
            this.healthBarBg.SetActive(false);
            this.border.SetActive(false);
        }

        public void Update()
        {
            if (this._selectable != null)
            {
                if (this._selectable.IsState(Enums.State.Die))
                {
                    this.UnsetGameObject();
                }
                else
                {
                    // The width is the hit points divided by the maximum, multiplied by the
                    // 50-unit slot width.
                    float width = (this._selectable.HitPoints / this._selectable.GetMaxHitpoints()) * 50;
                    this.healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 5);

                    // The border is green while the unit's SelectGroup flag is true and grey
                    // otherwise.
                    if (this._selectable.SelectGroup == true)
                    {
                        border.GetComponent<UnityEngine.UI.Image>().color = Color.green;
                    }
                    else
                    {
                        border.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
                    }
                }
            }
        }
    }
}
