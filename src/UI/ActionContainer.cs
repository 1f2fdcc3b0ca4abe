using System.Collections.Generic;
using Assets.Scripts.Actions;
using Assets.Scripts.Actions.Unit;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// The action bar. It shows the UiActions of the selection as icons, one ActionGroup for each
    /// kind of action, in the slot of the action's Position, and keeps the group picked by a click
    /// or a shortcut until a right-click orders it or it is reset. With no group picked, a
    /// right-click gives the MoveAction group's order.
    /// </summary>
    public class ActionContainer : MonoBehaviour
    {
        public static ActionContainer Instance;

        // Position 0 is the top-left slot; CancelAction's 12 is in the bottom row.
        private const int Columns = 5;
        private const int Rows = 3;

        private IconHolder[] _iconHolders;
        private GameObject _tooltip;

        private List<Selectable> _selected = new List<Selectable>();
        private ActionGroup _defaultActionGroup;
        private ActionGroup _selectedActionGroup;
        private GameObject _cancelIcon;
        private bool _resetRequested;

        void Awake()
        {
            Instance = this;

            _iconHolders = new IconHolder[Columns * Rows];
            for (int position = 0; position < _iconHolders.Length; position++)
            {
                // Slots are 60 apart, centred in the 360 by 250 bar: x from 35, rows at y 160, 100
                // and 40.
                Vector3 holderPosition = new Vector3(35 + position % Columns * 60, 160 - position / Columns * 60, 0);

                GameObject holder = UICommand.CreateUIRect();
                holder.name = "IconHolder";
                holder.transform.SetParent(transform, false);
                _iconHolders[position] = holder.AddComponent<IconHolder>();
                _iconHolders[position].Init(holderPosition, gameObject);
            }

            // The tooltip sits just above the bar, as wide as it.
            _tooltip = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIText"));
            _tooltip.name = "ActionTooltip";
            _tooltip.transform.SetParent(transform, false);
            _tooltip.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            _tooltip.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            _tooltip.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            _tooltip.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            _tooltip.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 100);
            _tooltip.GetComponent<Text>().alignment = TextAnchor.LowerLeft;
            _tooltip.SetActive(false);
        }

        void Update()
        {
            _refresh();
        }

        void LateUpdate()
        {
            if (_resetRequested)
            {
                _resetRequested = false;
                _setSelectedActionGroup(null);
            }
        }

        /// <summary>
        /// The picked group or, with none picked, the MoveAction group, so that a plain right-click
        /// walks, uses or picks up. Null when neither exists, e.g. for a selected building.
        /// </summary>
        public ActionGroup GetSelectedActionGroup()
        {
            // Command may ask before this bar's Update has seen a new selection.
            _refresh();

            if (_selectedActionGroup != null)
            {
                return _selectedActionGroup;
            }

            return _defaultActionGroup;
        }

        public void SelectActionGroup(ActionGroup actionGroup)
        {
            _resetRequested = false;
            _setSelectedActionGroup(actionGroup);
        }

        /// <summary>
        /// The group is dropped at the end of the frame, so a right-click in this frame still
        /// gets its order whether Command or CancelAction (which resets on any click) updates
        /// first.
        /// </summary>
        public void ResetSelectedActionGroup()
        {
            _resetRequested = true;
        }

        public void setHoveringItem(IconHolder iconHolder)
        {
            GameObject icon = iconHolder.GetGameObject();
            if (icon == null)
            {
                resetHoveringItem();
                return;
            }

            // A group's icon describes its action; the cancel icon carries its CancelAction.
            UiAction action = icon.GetComponent<ActionGroup>() != null ? icon.GetComponent<ActionGroup>().GetAction() : icon.GetComponent<UiAction>();

            _tooltip.GetComponent<Text>().text = action.GetDescription();
            _tooltip.SetActive(true);
        }

        public void resetHoveringItem()
        {
            _tooltip.SetActive(false);
        }

        /// <summary>
        /// Marks the picked group's slot and, while a group is picked, shows the CancelAction icon
        /// in the slot of its Position; while the Attack group is picked, Command shows the sword.
        /// </summary>
        private void _setSelectedActionGroup(ActionGroup actionGroup)
        {
            _selectedActionGroup = actionGroup;
            Command.Instance.AttackAction = actionGroup != null && actionGroup.GetAction() is AttackAction;

            foreach (IconHolder holder in _iconHolders)
            {
                if (actionGroup != null && holder.GetGameObject() == actionGroup.gameObject)
                {
                    holder.SetActionActive();
                }
                else
                {
                    holder.SetActionDisabled();
                }
            }

            if (actionGroup == null && _cancelIcon != null)
            {
                Destroy(_cancelIcon);
                _cancelIcon = null;
            }

            if (actionGroup != null && _cancelIcon == null)
            {
                _cancelIcon = _createIcon("CancelAction");
                CancelAction cancelAction = _cancelIcon.AddComponent<CancelAction>();
                _cancelIcon.GetComponent<Image>().sprite = cancelAction.GetSprite();
                _iconHolders[cancelAction.Position].SetGameObject(_cancelIcon);
            }
        }

        /// <summary>
        /// Rebuilds the icons when the selection has changed since the last call. An action kind
        /// grouped by Group shows only when every selected object offers it, one grouped by
        /// Single only when one object is selected.
        /// </summary>
        private void _refresh()
        {
            List<Selectable> selected = Command.Instance.GetSelected();

            bool changed = selected.Count != _selected.Count;
            for (int i = 0; !changed && i < selected.Count; i++)
            {
                changed = selected[i] != _selected[i];
            }

            if (!changed)
            {
                return;
            }

            _selected = new List<Selectable>(selected);
            _setSelectedActionGroup(null);
            _defaultActionGroup = null;
            resetHoveringItem();

            // Destroyed icons compare equal to null, so their holders no longer pass clicks on.
            foreach (IconHolder holder in _iconHolders)
            {
                if (holder.GetGameObject() != null)
                {
                    Destroy(holder.GetGameObject());
                }
            }

            // The actions of each kind, in the order the selection offers them.
            List<List<UiAction>> actionKinds = new List<List<UiAction>>();
            foreach (Selectable selectable in selected)
            {
                foreach (UiAction action in selectable.GetComponents<UiAction>())
                {
                    List<UiAction> actions = actionKinds.Find(kind => kind[0].GetType() == action.GetType());
                    if (actions == null)
                    {
                        actions = new List<UiAction>();
                        actionKinds.Add(actions);
                    }

                    actions.Add(action);
                }
            }

            foreach (List<UiAction> actions in actionKinds)
            {
                if (actions[0].GroupedBy == ActionGroupable.Group && actions.Count < selected.Count)
                {
                    continue;
                }

                if (actions[0].GroupedBy == ActionGroupable.Single && selected.Count > 1)
                {
                    continue;
                }

                GameObject icon = _createIcon(actions[0].GetType().Name);
                icon.GetComponent<Image>().sprite = actions[0].GetSprite();
                ActionGroup actionGroup = icon.AddComponent<ActionGroup>();
                actionGroup.Init(actions);
                _iconHolders[actions[0].Position].SetGameObject(icon);

                if (actions[0] is MoveAction)
                {
                    _defaultActionGroup = actionGroup;
                }
            }
        }

        private GameObject _createIcon(string name)
        {
            GameObject icon = UICommand.CreateUIRect(new Vector2(50, 50));
            icon.name = name;
            icon.AddComponent<Image>();
            return icon;
        }
    }
}
