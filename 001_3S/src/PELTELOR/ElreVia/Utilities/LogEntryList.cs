using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
	public enum LogEntryType
	{
		Error,
		Warning
	}

	/// <summary>One line of an installer report's log.</summary>
	public class LogEntry
	{
		public LogEntry(LogEntryType type, string text)
		{
			Type = type;
			Text = text;
		}

		public LogEntryType Type { get; private set; }

		public string Text { get; private set; }
	}

	/// <summary>
	/// The log of an installer report, in the order of the entries. A reference-check problem is
	/// an error, or only a warning while reference checks are disabled.
	/// </summary>
	public class LogEntryList : IEnumerable<LogEntry>
	{
		private readonly List<LogEntry> _entries = new List<LogEntry>();
		private readonly bool _bDisableReferenceChecks;

		public LogEntryList(bool bDisableReferenceChecks)
		{
			_bDisableReferenceChecks = bDisableReferenceChecks;
		}

		public void AddError(string text)
		{
			_entries.Add(new LogEntry(LogEntryType.Error, text));
		}

		public void AddWarning(string text)
		{
			_entries.Add(new LogEntry(LogEntryType.Warning, text));
		}

		public void AddReferenceCheckProblem(string text)
		{
			_entries.Add(new LogEntry(_bDisableReferenceChecks ? LogEntryType.Warning : LogEntryType.Error, text));
		}

		public IEnumerator<LogEntry> GetEnumerator()
		{
			return _entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
