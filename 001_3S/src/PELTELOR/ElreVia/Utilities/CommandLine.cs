using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// The command line of this process as the installer host passes it: every argument is a
	/// subject, a file the run works on, taken as a full path.
	/// </summary>
	public class CommandLine
	{
		private readonly List<string> _subjects = new List<string>();

		public CommandLine() : this(Environment.GetCommandLineArgs().Skip(1).ToArray())
		{
		}

		public CommandLine(string[] args)
		{
			foreach (string arg in args)
				_subjects.Add(Path.GetFullPath(arg));
		}

		/// <summary>The files named on the command line, in their order.</summary>
		public string[] Subjects
		{
			get { return _subjects.ToArray(); }
		}
	}
}
