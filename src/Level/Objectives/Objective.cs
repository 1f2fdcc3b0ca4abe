using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Level.Objectives {
	/// <summary>
	/// One goal of the ObjectiveScreen, kept on the UIText row that shows its text.
	/// </summary>
	public class Objective : MonoBehaviour {
		private string _id;
		private State _state;
		private Importance _importance;

		public void SetId(string id) {
			_id = id;
		}

		public void SetState(State state) {
			_state = state;
		}

		public void SetText(string text) {
			GetComponent<Text>().text = text;
		}

		public void SetImportance(Importance importance) {
			_importance = importance;
		}

		/// <summary>
		/// Only mandatory goals decide victory or defeat.
		/// </summary>
		public bool IsImportant() {
			return _importance == Importance.Mandatory;
		}

		public bool IsFailed() {
			return _state == State.Failed;
		}

		public bool IsDone() {
			return _state == State.Done;
		}
	}
}
