/*
 * Casts a spell on a target through the unit's Cast every frame until that returns true. It
 * finishes early when the target is missing or has no hit points left, and the spell given at
 * construction is passed on each call.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Spells;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public class CastCommand : ACommand {
		private readonly Selectable _owner;

		private readonly Selectable _target;
		
		private readonly Spell _spell;

		public CastCommand(GameObject parentGameObject, ABehavior behavior, GameObject attackGameObject, Spell spell) : base(parentGameObject, behavior) {
			_owner = parentGameObject.GetComponent<Selectable>();

			// Null when the target object has no Selectable, which the first check in
			// CommandUpdate finishes on.
			_target = attackGameObject.GetComponent<Selectable>();
			
			_spell = spell;
			
			Name = "cast";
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
			
			if (_owner.GetComponent<Unit>().Cast(_target.gameObject, _spell)) {
				Finish();
			}
		}
	}
}
