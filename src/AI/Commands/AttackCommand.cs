/*
 * Each frame ends the attack when the target is missing or has no hit points left; otherwise it
 * calls the unit's Attack and finishes as soon as that returns true.
 */
using UnityEngine;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Units;

namespace Assets.Scripts.AI.Commands {
	public class AttackCommand : ACommand {
		private readonly Selectable _owner;

		private readonly Selectable _target;
			
		public AttackCommand(GameObject parentGameObject, ABehavior behavior, GameObject attackGameObject) : base(parentGameObject, behavior) {
			_owner = parentGameObject.GetComponent<Selectable>();

			// Null when the attacked object has no Selectable, which the first check in
			// CommandUpdate then finishes on.
			_target = attackGameObject.GetComponent<Selectable>();
			
			Name = "attack";
		}
		
		protected override void CommandUpdate() {
			if (_target == null) {
				Finish();
				
				return;
			}

			if (_target.HitPoints <= 0) {
				Finish();
				
				return;
			}
			
			if (_owner.GetComponent<Unit>().Attack(_target.gameObject)) {
				Finish();
			}
		}
	}
}
