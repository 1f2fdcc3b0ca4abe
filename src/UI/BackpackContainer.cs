using System.Collections.Generic;
using Assets.Scripts.Backpack;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Backpack panel: a grid of ItemHolder slots showing the items of the first selected unit,
    /// and above the panel the label and description of the item under the pointer. A click on a
    /// slot uses its item (ItemHolder).
    /// </summary>
    public class BackpackContainer : MonoBehaviour
    {
        /// <summary>
        /// 2 columns of 5 slots fill the 103 by 220 panel.
        /// </summary>
        private int itemRows = 5;
        private int itemColumns = 2;

        private List<ItemHolder> _itemHolders = new List<ItemHolder>();
        private ItemHolder _hoveringItem;

        private GameObject _labelText;
        private GameObject _descriptionText;

        public void Start()
        {
            this.initItemHolders();

            this._labelText = this.createText("ItemLabel", 30);
            this._labelText.GetComponent<Text>().color = new Color32(238, 193, 14, 255);
            this._descriptionText = this.createText("ItemDescription", 5);
        }

        /// <summary>
        /// Slots are anchored at the top-left, 47 apart across and 42 down, so the first one sits
        /// at (10, -42) and the last at (57, -210).
        /// </summary>
        private void initItemHolders()
        {
            for (int row = 0; row < this.itemRows; row++)
            {
                for (int column = 0; column < this.itemColumns; column++)
                {
                    Vector3 holderPosition = new Vector3(10 + column * 47, -42 - row * 42, 0);

                    GameObject newItemHolder = UICommand.CreateUIRect(Vector2.zero, Vector2.zero, new Vector2(0, 1), new Vector2(0, 1));
                    newItemHolder.name = "ItemHolder" + (this._itemHolders.Count + 1);
                    newItemHolder.transform.SetParent(this.transform, false);
                    newItemHolder.AddComponent<ItemHolder>().Init(holderPosition, this.gameObject);

                    this._itemHolders.Add(newItemHolder.GetComponent<ItemHolder>());
                }
            }
        }

        /// <summary>
        /// A text row above the panel, y units over its top edge.
        /// </summary>
        private GameObject createText(string textName, float y)
        {
            GameObject text = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            text.name = textName;
            text.transform.SetParent(this.transform, false);
            text.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            text.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            text.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            text.GetComponent<RectTransform>().anchoredPosition = new Vector2(10, y);
            text.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 25);
            text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            text.GetComponent<Text>().resizeTextForBestFit = false;
            text.GetComponent<Text>().text = string.Empty;
            return text;
        }

        public void setHoveringItem(ItemHolder itemHolder)
        {
            this._hoveringItem = itemHolder;
        }

        public void resetHoveringItem()
        {
            this._hoveringItem = null;
        }

        /// <summary>
        /// Every frame all slots are emptied and then filled in backpack order, so the items of a
        /// unit selected before are hidden. Items past the last slot are not shown.
        /// </summary>
        public void Update()
        {
            List<BackpackItem> items = new List<BackpackItem>();
            List<Selectable> selected = UIContainer.Instance.GetSelected();
            if (selected.Count > 0)
            {
                items = selected[0].Backpack.Items;
            }

            foreach (ItemHolder itemHolder in this._itemHolders)
            {
                itemHolder.UnsetGameObject();
            }
            for (int i = 0; i < items.Count && i < this._itemHolders.Count; i++)
            {
                this._itemHolders[i].SetGameObject(items[i].gameObject);
                // A new UI object is 100 by 100: at the slot's size the icon does not cover the
                // slots beside it and take their clicks.
                items[i].GetComponent<RectTransform>().sizeDelta = new Vector2(36, 32);
            }

            // An empty slot under the pointer shows nothing.
            int hovering = this._itemHolders.IndexOf(this._hoveringItem);
            if (hovering > -1 && hovering < items.Count)
            {
                this._labelText.GetComponent<Text>().text = items[hovering].Label;
                this._descriptionText.GetComponent<Text>().text = items[hovering].Description;
            }
            else
            {
                this._labelText.GetComponent<Text>().text = string.Empty;
                this._descriptionText.GetComponent<Text>().text = string.Empty;
            }
        }
    }
}
