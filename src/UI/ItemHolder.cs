/*
 * Acts as one 36 by 32 backpack slot. It holds an item object as its child, tries to use that item
 * on click, and reports pointer hover to the BackpackContainer on its parent. Init sets the slot's
 * size and position, and Start adds its background image.
 */
using Assets.Scripts.Backpack;
using Assets.Scripts.Tiles;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ItemHolder : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        private Vector3 _position;
        private bool _active;

        private GameObject activeBorder;
        private GameObject _holdingGameObject;
        private GameObject _parentGameObject;

        public void Init(Vector3 position, GameObject parentGameObject)
        {
            _position = position;
            _parentGameObject = parentGameObject;

            GetComponent<RectTransform>().sizeDelta = new Vector2(36, 32);
            GetComponent<RectTransform>().anchoredPosition = new Vector2(_position.x, _position.y);
        }

        public void Start()
        {
            gameObject.AddComponent<Image>();
            gameObject.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_background_icon");
        }

        public GameObject GetGameObject()
        {
            return _holdingGameObject;
        }

        public void SetGameObject(GameObject holdingGameObject)
        {
            _holdingGameObject = holdingGameObject;
            _holdingGameObject.transform.SetParent(transform, false);
            _holdingGameObject.SetActive(true);
        }

        public void UnsetGameObject()
        {
            // Hides the object and lets it go, unlike RemoveGameObject, which destroys it.
            if (_holdingGameObject != null)
            {
                _holdingGameObject.SetActive(false);
                _holdingGameObject = null;
            }
        }

        /// <summary>
        /// Destroy completes at the end of the frame and leaves the field set; Unity's overloaded
        /// null comparison then reports the destroyed object as null, so OnPointerClick treats the
        /// slot as empty.
        /// </summary>
        public void RemoveGameObject()
        {
            Destroy(_holdingGameObject);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Use's result decides whether the item is consumed: only on true is it destroyed. A
            // held object with no BackpackItem component makes this line throw.
            if (_holdingGameObject != null && _holdingGameObject.GetComponent<BackpackItem>().Use())
            {
                RemoveGameObject();
                // The pointer is still over the slot and no exit event follows the removal, so the
                // hover state is cleared here.
                _parentGameObject.GetComponent<BackpackContainer>().resetHoveringItem();
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _parentGameObject.GetComponent<BackpackContainer>().setHoveringItem(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _parentGameObject.GetComponent<BackpackContainer>().resetHoveringItem();
        }
    }
}
