/*
 * A unit button in slot 10 with shortcut E, an empty label and an empty description, so
 * GetDescription shows only the shortcut. Its Action reads the parent's Unit component and takes
 * no further step.
 */
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Cast
{
    public class HearthAction : UiAction
    {
        public GameObject UnitTemplate;

        public HearthAction()
        {

        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;
            Position = 10;
            Shortcut = KeyCode.E;
            Description = string.Empty;
            Label = string.Empty;
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "hearth_icon");
        }

        /// <summary>
        /// Not a CooldownAction, so IsCoolDownActive depends only on Repeat and the
        /// CooldownRemaining field inherited from UiAction.
        /// </summary>
        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();
        }
    }
}
