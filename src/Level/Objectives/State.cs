/*
 * Progress of a level objective: started, failed or done.
 */
namespace Assets.Scripts.Level.Objectives {
	public enum State {
		Started,
		Failed,
		Done
	}
}
