using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// The command line of this process as the installer host passes it: an argument such as
	/// "/out:file" or "-out=file" is an option, every other argument is a subject, a file the run
	/// works on, taken as a full path.
	/// </summary>
	public class CommandLine
	{
		private readonly List<string> _subjects = new List<string>();
		private readonly Dictionary<string, string> _options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public CommandLine() : this(Environment.GetCommandLineArgs().Skip(1).ToArray())
		{
		}

		public CommandLine(string[] args)
		{
			foreach (string arg in args)
			{
				int nSeparator = arg.IndexOfAny(new[] { ':', '=' });
				string stName = nSeparator > 1 ? arg.Substring(1, nSeparator - 1) : null;
				// A path such as /tmp/a.dll is no option: an option's name is a plain word.
				if ((arg[0] == '/' || arg[0] == '-') && stName != null && stName.All(char.IsLetter))
					_options[stName] = arg.Substring(nSeparator + 1);
				else
					_subjects.Add(Path.GetFullPath(arg));
			}
		}

		/// <summary>The files named on the command line, in their order.</summary>
		public string[] Subjects
		{
			get { return _subjects.ToArray(); }
		}

		/// <summary>The value of an option, or null when it is not given.</summary>
		public string this[string option]
		{
			get
			{
				string stValue;
				return _options.TryGetValue(option, out stValue) ? stValue : null;
			}
		}
	}
}
