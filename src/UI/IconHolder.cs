/*
 * Acts as one 50 by 50 slot in an action bar. It holds a single action object as its child, passes
 * clicks on to that object, can show a highlight border, and reports pointer hover to the
 * ActionContainer on its parent. Init must run first, since it builds the border and records the
 * parent that the hover handlers look up.
 */
using Assets.Scripts.Actions;
using Assets.Scripts.Tiles;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class IconHolder : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        private Vector3 _position;
        private bool _active;

        private GameObject activeBorder;
        private GameObject _holdingGameObject;
        private GameObject _parentGameObject;

        private GameObject _border;

        /// <summary>
        /// Position's x and y become the slot's anchored position; its z is not used.
        /// parentGameObject must carry an ActionContainer for the hover handlers.
        /// </summary>
        public void Init(Vector3 position, GameObject parentGameObject)
        {
            _position = position;
            _parentGameObject = parentGameObject;
            _border = Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRect")) as GameObject;
            _border.name = "Border";
            _border.transform.SetAsLastSibling();
            _border.transform.SetParent(transform, false);
            // The 52 by 52 border placed at (-1, -1) from the slot's corner reaches one unit past
            // each edge of the 50 by 50 slot.
            _border.GetComponent<RectTransform>().sizeDelta = new Vector2(52, 52);
            _border.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            _border.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1, -1);
            _border.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            _border.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            _border.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "active_icon");
            _border.GetComponent<Image>().color = Color.grey;
            _border.SetActive(false);

            GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            GetComponent<RectTransform>().anchoredPosition = new Vector2(_position.x, _position.y);
        }

        public void SetActionActive()
        {
            _border.SetActive(true);
            // Moving the border to the last sibling draws it above the held object, which
            // SetGameObject adds as a later child.
            _border.transform.SetAsLastSibling();
        }

        public void SetActionDisabled()
        {
            _border.SetActive(false);
        }

        public void SetActive(bool active)
        {
            _active = active;
        }

        public GameObject GetGameObject()
        {
            return _holdingGameObject;
        }

        public void SetGameObject(GameObject holdingGameObject)
        {
            _holdingGameObject = holdingGameObject;
            // SetParent with worldPositionStays false keeps the object's local layout, so it is
            // placed relative to the slot.
            _holdingGameObject.transform.SetParent(transform, false);
            _holdingGameObject.SetActive(true);
        }

        public void UnsetGameObject()
        {
            // Hides the held object and lets it go, so an emptied slot passes no clicks on.
            if (_holdingGameObject != null)
            {
                _holdingGameObject.SetActive(false);
                _holdingGameObject = null;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_holdingGameObject != null)
            {
                // Both component checks run independently, so an object carrying ActionGroup and
                // CancelAction gets both calls.
                if (_holdingGameObject.GetComponent<ActionGroup>() != null)
                {
                    _holdingGameObject.GetComponent<ActionGroup>().OnPointerClick(eventData);
                }

                if (_holdingGameObject.GetComponent<CancelAction>() != null)
                {
                    _holdingGameObject.GetComponent<CancelAction>().Activate();
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Reports this slot as hovered; OnPointerExit clears it again.
            _parentGameObject.GetComponent<ActionContainer>().setHoveringItem(this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _parentGameObject.GetComponent<ActionContainer>().resetHoveringItem();
        }
    }
}
