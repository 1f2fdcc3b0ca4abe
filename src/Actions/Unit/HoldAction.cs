using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit
{
    /// <summary>
    /// Runs at once on a click or its shortcut: the unit drops its current order and stays where
    /// it is.
    /// </summary>
    public class HoldAction : UiAction
    {
        public HoldAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Response = ActionResponse.Immediate;
            Position = 2;
            Shortcut = KeyCode.H;
            Description = "Stop and hold the current position";
            Label = "Hold";
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "hold_icon");
        }

        public override void Activate()
        {
            GetParentGameObject().GetComponent<Units.Unit>().DeactivateActiveBehavior();
        }
    }
}
