/*
 * Pairs a map node with the node it is reached from.
 */
namespace Assets.Scripts.Map {
	public struct NodeAccess {
		public Node node;
		public Node accessFrom;
	}
}
