/*
 * Gives an object an integer index that can be read and reassigned.
 */
namespace Assets.Scripts.PathFinder {
	public interface IIndexedObject {
		int Index { get; set; }
	}
}
