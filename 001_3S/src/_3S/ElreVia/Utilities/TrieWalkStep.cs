namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// One step of a walk through a <see cref="Trie{T, D}"/>: down an edge to a child, the data of
	/// the node reached, or back up to the parent.
	/// </summary>
	public enum TrieWalkStep
	{
		Down,
		Data,
		Up
	}
}
