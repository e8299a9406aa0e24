/*
 * Stand-in for the installer host's file access (AuthFile, AuthFileStream), which is not part of
 * this project: plain files on the local file system. It is compiled into ElreVia, whose
 * InstallerAppDomainManager writes its report through it.
 */
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
	public static class AuthFile
	{
		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>Creates or overwrites the file for writing.</summary>
		public static AuthFileStream OpenWrite(string path)
		{
			return new AuthFileStream(path);
		}
	}

	public class AuthFileStream : FileStream
	{
		public AuthFileStream(string path) : base(path, FileMode.Create, FileAccess.Write, FileShare.Read)
		{
		}
	}
}
