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

		public int Length
		{
			get { return _sb.Length; }
			set { _sb.Length = value; }
		}

		public char this[int index]
		{
			get { return _sb[index]; }
		}

		public LStringBuilder Append(string s) { _sb.Append(s); return this; }
		public LStringBuilder Append(char c) { _sb.Append(c); return this; }
		public LStringBuilder Append(object o) { _sb.Append(o); return this; }
		public LStringBuilder AppendLine() { _sb.AppendLine(); return this; }
		public LStringBuilder AppendLine(string s) { _sb.AppendLine(s); return this; }
		public LStringBuilder Insert(int index, string s) { _sb.Insert(index, s); return this; }
		public LStringBuilder Insert(int index, char c) { _sb.Insert(index, c); return this; }
		public LStringBuilder Remove(int index, int length) { _sb.Remove(index, length); return this; }

		public override string ToString()
		{
			return _sb.ToString();
		}
	}
}
