/*
 * Has a peasant chop a tree: each frame it calls startChopping with the tree and finishes the
 * command when that returns true; the command reports the name "chop".
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Tree = Assets.Scripts.Supplies.Tree;

namespace Assets.Scripts.AI.Commands {
	public class ChopCommand : ACommand {
		private Selectable _builder;

		private readonly Peasant _worker;
		
		private readonly Tree _tree;

		public ChopCommand(GameObject parentGameObject, ABehavior behavior, GameObject treeGameObject) : base(parentGameObject, behavior) {
			_builder = parentGameObject.GetComponent<Selectable>();

			_worker = parentGameObject.GetComponent<Peasant>();
			
			_tree = treeGameObject.GetComponent<Tree>();
			
			Name = "chop";
		}

		protected override void CommandUpdate() {
			// Nothing else ends this command, so it runs until startChopping returns true or it is
			// dismissed.
			if (_worker.startChopping(_tree)) {
				Finish();
			}
		}
	}
}
