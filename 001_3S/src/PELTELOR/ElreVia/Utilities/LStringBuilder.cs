using System;
using System.Text;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// The library's string builder: a chainable wrapper of <see cref="StringBuilder"/>.
	/// </summary>
	public class LStringBuilder
	{
		private readonly StringBuilder _sb = new StringBuilder();

		public LStringBuilder Append(string s) { _sb.Append(s); return this; }
		public LStringBuilder Append(char c) { _sb.Append(c); return this; }
		public LStringBuilder AppendLine(string s) { _sb.AppendLine(s); return this; }
		public LStringBuilder Insert(int index, char c) { _sb.Insert(index, c); return this; }
		public LStringBuilder Remove(int index, int length) { _sb.Remove(index, length); return this; }

		public override string ToString()
		{
			return _sb.ToString();
		}
	}
}
