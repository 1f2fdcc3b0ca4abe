/*
 * Base lifecycle for unit commands. Start runs the CommandStart hook and then tells the owning
 * behavior, and Update runs CommandUpdate only while the command is neither finished nor
 * dismissed. Finish and Dismiss set their flag, run their hook, then notify the behavior.
 * Subclasses fill in the hooks and a name.
 */
using System;
using Assets.Scripts.AI.Behaviors;
using UnityEngine;

namespace Assets.Scripts.AI.Commands {
	public abstract class ACommand {
		/// <summary>
		/// Each instance gets its own GUID, so Equals and GetHashCode match a command only to
		/// itself.
		/// </summary>
		protected readonly string Uid = Guid.NewGuid().ToString();

		protected string Name = string.Empty;
		
		public bool Dismissed { get; internal set; }

		public bool Finished { get; internal set; }
		
		public GameObject UsedGameObject { get; set; }

		public GameObject ParentGameObject { get; set; }
		
		protected ABehavior Behavior;

		protected ACommand(GameObject parentGameObject, ABehavior behavior) {
			Behavior = behavior;

			ParentGameObject = parentGameObject;

			Dismissed = false;
			
			Finished = false;
		}

		public void Update() {
			if (!Dismissed && !Finished) {
				CommandUpdate();
			}
		}

		public void Finish() {
			// The flag is set before the hook and the callback, so any later Update no longer runs
			// CommandUpdate.
			Finished = true;

			CommandFinish();

			Behavior.CommandFinished(this);
		}

		public void Dismiss() {
			Dismissed = true;

			CommandDismiss();

			Behavior.CommandDismissed(this);
		}
		
		public void Start() {
			CommandStart();
			
			Behavior.CommandStarted(this);
		}
		
		protected virtual void CommandStart() {}
		
		protected virtual void CommandUpdate() {}

		protected virtual void CommandFinish() {}

		protected virtual void CommandDismiss() {}
		
		public virtual string GetName() {
			return Name;
		}
		
		public override bool Equals(object obj) {
			var command = obj as ACommand;
			return command != null && Uid.Equals(command.Uid);
		}

		public override int GetHashCode() {
			return Uid.GetHashCode();
		}
	}
}
