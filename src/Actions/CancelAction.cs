/*
 * A cancel button shared by every selection that clears the selected action group. It does this
 * when activated, on any left or right mouse press, or while Escape is held; Action itself does
 * nothing.
 */
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions { 

    public class CancelAction : UiAction
    {
        public CancelAction()
        {

        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Position = 12;
            Shortcut = KeyCode.Escape;
            name = "CancelAction";
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "cancel_icon");
        }

        public override void Activate()
        {
            ActionContainer.Instance.ResetSelectedActionGroup();
        }

        /// <summary>
        /// The reset runs on every frame in which either mouse button goes down, not only on clicks
        /// of this button.
        /// </summary>
        public void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                ActionContainer.Instance.ResetSelectedActionGroup();
            }

            // GetKey is true on every frame that Escape is held, so the reset repeats for as long
            // as the key is down.
            if (Input.GetKey(Shortcut))
            {
                ActionContainer.Instance.ResetSelectedActionGroup();
            }
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            
        }
       
    }
}
