/*
 * Pays for a building when started, then calls CreateBuilding each frame until it reports done,
 * keeping the builder non-interactive meanwhile. On finish the builder is made interactive again
 * at the nearest free node within 8 of its position. On dismissal the building object is destroyed
 * and the builder restored.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Buildings;
using Assets.Scripts.Map;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public class BuildCommand : ACommand {
		private Selectable _builder;

		private readonly Building _building;
		
		/// <summary>
		/// Name is left empty, so GetName reports an empty string for this command.
		/// </summary>
		public BuildCommand(GameObject parentGameObject, ABehavior behavior, GameObject buildingGameObject) : base(parentGameObject, behavior) {
			_builder = parentGameObject.GetComponent<Selectable>();

			_building = buildingGameObject.GetComponent<Building>();
		}

		protected override void CommandStart() {
			// Dismiss runs inside CommandStart, so the behavior is told the command was dismissed
			// before it is told it started.
			if (!_builder.Player.RpManager.Pay(_building.Price)) {
				Dismiss();
			}
		}
		
		protected override void CommandUpdate() {
			_builder.SetInteractive(false);
			
			SpriteRenderer spriteRenderer = _building.GetComponent<SpriteRenderer>();
			spriteRenderer.color = new Color(255, 255, 255, 1f);
			
			if (_building.CreateBuilding()) {
				Finish();
			}
		}

		protected override void CommandFinish() {
			Node node = Map.Map.Instance.FindClosestFreeNode(Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position), 8);

			_builder.SetInteractive(true, node);
		}
		
		protected override void CommandDismiss() {
			Object.DestroyImmediate(_building.gameObject);
			_builder.SetInteractive(true);
		}
	}
}
