namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// A mutable struct with public fields. Copies are independent, so changing one copy does not
	/// affect another.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("({first}, {second})")]
	public struct Pair<T1, T2>
	{
		public T1 first;
		public T2 second;

		public Pair(T1 f, T2 s)
		{
			first = f;
			second = s;
		} // end Pair<T1, T2>(T1, T2)

	} // end struct Pair
} // end namespace PELTELOR.ElreVia.Utilities
