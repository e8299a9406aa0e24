namespace PELTELOR.ElreVia.Utilities
{
	public static class ArrayHelper
	{
		/// <summary>Whether two byte arrays hold the same bytes; two nulls are equal.</summary>
		public static bool Equals(byte[] a, byte[] b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}
	}
}
