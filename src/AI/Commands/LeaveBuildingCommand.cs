/*
 * Makes a unit leave a building in a single update: LeaveBuilding is called and the command
 * finishes at once, with Name left empty.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Buildings;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public class LeaveBuildingCommand : ACommand {
		private Selectable _builder;

		private readonly Building _building;

		public LeaveBuildingCommand(GameObject parentGameObject, ABehavior behavior, GameObject buildingGameObject) : base(parentGameObject, behavior) {
			_builder = parentGameObject.GetComponent<Selectable>();

			_building = buildingGameObject.GetComponent<Building>();
		}
		
		protected override void CommandUpdate() {
			(_builder as Unit).LeaveBuilding();
			
			// Finish notifies the behavior synchronously, so its next step is chosen on this same
			// frame.
			Finish();
		}
	}
}
