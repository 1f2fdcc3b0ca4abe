/*
 * Trains a unit from a building. The price, taken from the template's wood and gold, is paid when
 * the command starts, and CreateUnit is polled each frame until it returns true. A copy of the
 * template is then placed on the nearest free node within 8 of the building, given the building's
 * player, and sent by its MoveBehavior to the building's Destination.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Economy;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public class CreateUnitCommand : ACommand {
		private Selectable _productionUnit;
		
		private GameObject _unitTemplate;

		private Player _player;
		
		private InGameResources _unitPrice;
		
		public CreateUnitCommand(GameObject parentGameObject, ABehavior behavior, GameObject unitTemplate) : base(parentGameObject, behavior) {
			_productionUnit = parentGameObject.GetComponent<Selectable>();
			_unitTemplate = unitTemplate;
			// Read once here for payment, while the new unit's player is read from _productionUnit
			// when it spawns.
			_player = _productionUnit.Player;

			_unitPrice = new InGameResources(_unitTemplate.GetComponent<Selectable>().Wood, _unitTemplate.GetComponent<Selectable>().Gold);
		}
		
		protected override void CommandStart() {
			// A failed payment dismisses the command, so CommandUpdate never runs its body.
			if (!_player.RpManager.Pay(_unitPrice)) {
				Dismiss();
			}
		}
		
		protected override void CommandDismiss() {}
		
		protected override void CommandUpdate() {
			if (Dismissed) {
				return;
			}

			if (ParentGameObject.GetComponent<Buildings.Building>().CreateUnit(_unitTemplate)) {
				Node node = Map.Map.Instance.FindClosestFreeNode(Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position), 8);

				// Without a free node the command still finishes and no unit is placed, though the
				// price was paid at start.
				if (node != null) {
					GameObject unitObj = Object.Instantiate(_unitTemplate, node.Position, Quaternion.identity);
					unitObj.GetComponent<Selectable>().SetPlayer(_productionUnit.GetPlayer());
					        
					Map.Map.Instance.PlaceObject(unitObj, node);
					        
					Node destinationNode = Map.Map.Instance.GetNodeFromVector(ParentGameObject.GetComponent<Buildings.Building>().Destination);
					Behaviors.MoveBehavior moveBehavior = unitObj.GetComponent<Unit>().GetBehavior(Enums.Behavior.Move) as Behaviors.MoveBehavior;
					        
					moveBehavior.SetDestinationNode(destinationNode);

					unitObj.GetComponent<Unit>().ActivateBehavior(moveBehavior);
				}

				Finish();
			}
		}
	}
}
