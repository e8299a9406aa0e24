namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>The kind of a character when a word's bounds are searched.</summary>
	public enum CharacterType
	{
		Whitespace,
		WordChar,
		Symbol
	}
}
