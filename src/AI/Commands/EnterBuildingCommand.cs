/*
 * Makes a unit enter a building, calling EnterBuilding on every frame and finishing once more than
 * one second of frame time has passed.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Buildings;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public class EnterBuildingCommand : ACommand {
		private Selectable _builder;

		private readonly Building _building;

		private float time;

		public EnterBuildingCommand(GameObject parentGameObject, ABehavior behavior, GameObject buildingGameObject) : base(parentGameObject, behavior) {
			_builder = parentGameObject.GetComponent<Selectable>();

			_building = buildingGameObject.GetComponent<Building>();
		}
		
		protected override void CommandUpdate() {
			(_builder as Unit).EnterBuilding(_building);
			time += Time.deltaTime;
			// time starts at 0 for each command, so an entry lasts just over one second whatever
			// the frame rate.
			if (time > 1f){
				Finish();
			}
		}
	}
}
