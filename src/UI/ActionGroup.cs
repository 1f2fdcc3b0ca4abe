using System.Collections.Generic;
using Assets.Scripts.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// One icon of the action bar: the same UiAction on each selected object that offers it. A
    /// click (passed on by IconHolder) or the action's shortcut picks the group for the next
    /// right-click, or runs an Immediate action at once; Action hands the order to the actions.
    /// </summary>
    public class ActionGroup : MonoBehaviour
    {
        private List<UiAction> _actions;
        private GameObject _cooldownText;

        public void Init(List<UiAction> actions)
        {
            _actions = actions;

            // Shows how much of the cooldown is left while the action cannot be used.
            _cooldownText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            _cooldownText.name = "Cooldown";
            _cooldownText.transform.SetParent(transform, false);
            _cooldownText.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            _cooldownText.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            _cooldownText.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            _cooldownText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _cooldownText.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            _cooldownText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            _cooldownText.SetActive(false);
        }

        /// <summary>
        /// The first of the actions; it stands for all of them on the icon.
        /// </summary>
        public UiAction GetAction()
        {
            return _actions[0];
        }

        public void Update()
        {
            if (Input.GetKeyDown(GetAction().Shortcut))
            {
                Select();
            }

            CooldownAction cooldownAction = GetAction() as CooldownAction;
            bool coolingDown = cooldownAction != null && cooldownAction.IsCoolDownActive();

            _cooldownText.SetActive(coolingDown);
            if (coolingDown)
            {
                _cooldownText.GetComponent<Text>().text = Mathf.CeilToInt((1 - cooldownAction.GetCooldownPercentage()) * 100) + "%";
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Select();
        }

        /// <summary>
        /// Does nothing while every action of the group is cooling down.
        /// </summary>
        public void Select()
        {
            List<UiAction> performers = _getPerformers();
            if (performers.Count == 0)
            {
                return;
            }

            if (GetAction().Response == ActionResponse.Immediate)
            {
                foreach (UiAction action in performers)
                {
                    action.Activate();
                }

                return;
            }

            ActionContainer.Instance.SelectActionGroup(this);
        }

        public void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            foreach (UiAction action in _getPerformers())
            {
                action.Action(destinationNode, hits);
            }
        }

        /// <summary>
        /// The actions not cooling down; of those only the first when a single unit performs the
        /// action.
        /// </summary>
        private List<UiAction> _getPerformers()
        {
            List<UiAction> performers = _actions.FindAll(action => !action.IsCoolDownActive());

            if (GetAction().PerformedBy == ActionPerform.Single && performers.Count > 1)
            {
                performers.RemoveRange(1, performers.Count - 1);
            }

            return performers;
        }
    }
}
