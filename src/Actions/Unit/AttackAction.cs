/*
 * The Attack button, shared by all selected units. On a click it stops the unit's current behavior
 * and looks at the first clicked object that has a Selectable. An enemy of the active player
 * becomes the target of AttackBehavior and gets a relationship mark. Otherwise the unit gets
 * AttackMoveBehavior toward the clicked map node and a red marker is drawn. In both cases the
 * selected action group is reset.
 */
using Assets.Scripts.AI;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.AI.Commands;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit
{
    public class AttackAction : UiAction
    {
        private bool _activated;

        public AttackAction()
        {
        }

        public override void Init()
        {
            _activated = false;
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Position = 1;
            Shortcut = KeyCode.A;
            Description = "Attack selected enemy unit. Or attack move towards the destination";
            Label = "Attack";

            // Init runs from Awake, so these two behaviors are added when the component wakes.
            ActivatedBehaviors.Add(Enums.Behavior.AttackMove);
            ActivatedBehaviors.Add(Enums.Behavior.Attack);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "attack_icon");
        }

        public void Update()
        {
            if (_activated && Command.Instance.ClickedNode != null)
            {
            }
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            unitComponent.DeactivateActiveBehavior();

            Selectable selectable = null;

            // Stops at the first hit that has a Selectable, so on overlapping colliders the first
            // one hit decides the target.
            for (int i = 0; i < hits.Length; ++i)
            {
                var hit = hits[i];
                
                if (hit.collider != null && hit.collider.gameObject.GetComponent<Selectable>() != null)
                {
                    selectable = hit.collider.gameObject.GetComponent<Selectable>();
                    break;
                }
            }

            
            // Clicks on nothing, on the ground or on the active player's own units all take the
            // attack-move branch.
            if(selectable != null 
                && selectable.GetPlayer() != Command.Instance.ActivePlayer)
            {
                //.. then check if its an enemy we are clicking. if it is, method changes command type to "attack"
                var attackBehavior = unitComponent.GetBehavior(Enums.Behavior.Attack) as AttackBehavior;
                attackBehavior.setTarget(selectable.gameObject);

                unitComponent.ActivateBehavior(attackBehavior);

                Command.Instance.CreateMark(selectable.gameObject, Command.Instance.EvaluateRelationship(unitComponent, selectable));
            }
            else //.. if nothing, then we check if somewhere on map was clicked
            {
                var attackMoveBehavior = unitComponent.GetBehavior(Enums.Behavior.AttackMove) as AttackMoveBehavior;

                
                // Uses Command.Instance.ClickedNode instead of the destinationNode argument.
                attackMoveBehavior.SetDestinationNode(Command.Instance.ClickedNode);

                unitComponent.ActivateBehavior(attackMoveBehavior);                


                Command.Instance.CreateMarker(Color.red);
            }

            // Runs after either branch, so the button's group closes once an order is given.
            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
    
}
