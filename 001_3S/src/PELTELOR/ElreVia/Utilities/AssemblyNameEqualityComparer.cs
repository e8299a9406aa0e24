using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// Assembly names are equal when their full names (name, version, culture, public key token)
	/// are, whatever the case; the code base plays no part.
	/// </summary>
	public class AssemblyNameEqualityComparer : IEqualityComparer<AssemblyName>
	{
		public bool Equals(AssemblyName x, AssemblyName y)
		{
			if (x == null || y == null)
				return x == y;
			return StringComparer.OrdinalIgnoreCase.Equals(x.FullName, y.FullName);
		}

		public int GetHashCode(AssemblyName obj)
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FullName);
		}
	}
}
