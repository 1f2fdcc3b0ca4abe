/*
 * Has a peasant work a mine: each frame it calls Peasant.Mine and finishes when that returns true,
 * at which point MineBehavior moves from Mining to leaving the mine.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Mine = Assets.Scripts.Supplies.Mine;

namespace Assets.Scripts.AI.Commands {
	public class MineCommand : ACommand {
		private Selectable _builder;

		private readonly Peasant _worker;
		
		private readonly Mine _mine;

		public MineCommand(GameObject parentGameObject, ABehavior behavior, GameObject mineGameObject) : base(parentGameObject, behavior) {
			_builder = parentGameObject.GetComponent<Selectable>();

			_worker = parentGameObject.GetComponent<Peasant>();
			
			_mine = mineGameObject.GetComponent<Mine>();
			
			// This is the name GetName reports for the command.
			Name = "mine";
		}

		protected override void CommandUpdate() {
			if (_worker.Mine(_mine)) {
				Finish();
			}
		}
	}
}
