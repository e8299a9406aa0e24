/*
 * The helpers LongPathDirectory calls: paths in the \\?\ form that kernel32 takes beyond 260
 * characters, Win32 error codes turned into the framework's exceptions, and the few file calls it
 * needs. kernel32 is Windows-only, so these run on Windows only (the README says so); the path
 * string helpers are managed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using PELTELOR.ElreVia.PInvoke;

namespace PELTELOR.ElreVia.Utilities
{
	public static class LongPath
	{
		/// <summary>
		/// The folder part of a path, with or without the \\?\ prefix: the current folder for a bare
		/// name, the root itself for a root, so LongPathDirectory.CreateDirectory always has a parent.
		/// </summary>
		public static string GetDirectoryName(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			string stPath = LongPathUtils.RemoveLongPathPrefix(path);
			int nSeparator = stPath.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
			if (nSeparator < 0)
				return Path.GetDirectoryName(Path.GetFullPath(stPath));
			string stRoot = Path.GetPathRoot(stPath);
			if (stPath.Length <= stRoot.Length)
				return stRoot;
			return nSeparator < stRoot.Length ? stRoot : stPath.Substring(0, nSeparator);
		}
	}

	public static class LongPathFile
	{
		public static void Delete(string path, bool bChangePermissions = false, bool bIgnoreNonExisting = false)
		{
			string stNormalizedPath = LongPathUtils.NormalizeLongPath(path, "path");
			bool bIsDirectory;
			if (bChangePermissions && LongPathUtils.ExistsEntry(path, out bIsDirectory))
				LongPathUtils.SetReadWrite(path, stNormalizedPath);
			if (!Kernel32.DeleteFile(stNormalizedPath))
			{
				int nError = Marshal.GetLastWin32Error();
				if (bIgnoreNonExisting && (nError == Kernel32Error.ERROR_FILE_NOT_FOUND || nError == Kernel32Error.ERROR_PATH_NOT_FOUND))
					return;
				throw LongPathUtils.CreateException(nError, path);
			}
		}
	}

	public static class LongPathUtils
	{
		private const string LongPathPrefix = @"\\?\";
		private const string LongUncPrefix = @"\\?\UNC\";
		private const uint INVALID_FILE_ATTRIBUTES = 0xFFFFFFFF;

		/// <summary>
		/// The full path in the \\?\ form (\\?\UNC\ for a share).
		/// </summary>
		public static string NormalizeLongPath(string path, string parameterName)
		{
			if (path == null)
				throw new ArgumentNullException(parameterName);
			if (path.Length == 0)
				throw new ArgumentException("The path is empty.", parameterName);
			string stFullPath = Path.GetFullPath(RemoveLongPathPrefix(path));
			if (stFullPath.StartsWith(@"\\"))
				return LongUncPrefix + stFullPath.Substring(2);
			return LongPathPrefix + stFullPath;
		}

		public static string RemoveLongPathPrefix(string normalizedPath)
		{
			if (normalizedPath.StartsWith(LongUncPrefix, StringComparison.OrdinalIgnoreCase))
				return @"\\" + normalizedPath.Substring(LongUncPrefix.Length);
			if (normalizedPath.StartsWith(LongPathPrefix))
				return normalizedPath.Substring(LongPathPrefix.Length);
			return normalizedPath;
		}

		/// <summary>
		/// No pattern, or ".", means every entry.
		/// </summary>
		public static string NormalizeSearchPattern(string searchPattern)
		{
			if (string.IsNullOrEmpty(searchPattern) || searchPattern == ".")
				return "*";
			return searchPattern;
		}

		public static Exception CreateExceptionFromGetLastWin32Error(string path)
		{
			return CreateException(Marshal.GetLastWin32Error(), path);
		}

		/// <summary>
		/// The framework's exception for a Win32 error on a path.
		/// </summary>
		public static Exception CreateException(int errorCode, string path)
		{
			string stMessage = new Win32Exception(errorCode).Message + " (" + path + ")";
			switch (errorCode)
			{
				case Kernel32Error.ERROR_FILE_NOT_FOUND:
					return new FileNotFoundException(stMessage, path);
				case Kernel32Error.ERROR_PATH_NOT_FOUND:
					return new DirectoryNotFoundException(stMessage);
				case Kernel32Error.ERROR_ACCESS_DENIED:
					return new UnauthorizedAccessException(stMessage);
				case Kernel32Error.ERROR_FILENAME_EXCED_RANGE:
					return new PathTooLongException(stMessage);
				case Kernel32Error.ERROR_INVALID_DRIVE:
					return new DriveNotFoundException(stMessage);
				case Kernel32Error.ERROR_INVALID_NAME:
					return new ArgumentException(stMessage, "path");
				default:
					return new IOException(stMessage, unchecked((int)0x80070000 | errorCode));
			}
		}

		/// <summary>
		/// Whether a file or folder is there, and which of the two.
		/// </summary>
		public static bool ExistsEntry(string path, out bool bIsDirectory)
		{
			bIsDirectory = false;
			FileAttributes attributes;
			try
			{
				if (TryGetFileAttributes(NormalizeLongPath(path, "path"), out attributes) != 0)
					return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
			bIsDirectory = (attributes & FileAttributes.Directory) != 0;
			return true;
		}

		/// <summary>
		/// 0 with the attributes of a folder, else the Win32 error (ERROR_DIRECTORY for a file).
		/// </summary>
		public static int TryGetDirectoryAttributes(string normalizedPath, out FileAttributes attributes)
		{
			int nError = TryGetFileAttributes(normalizedPath, out attributes);
			if (nError == Kernel32Error.ERROR_FILE_NOT_FOUND)
				return Kernel32Error.ERROR_PATH_NOT_FOUND;
			if (nError == 0 && (attributes & FileAttributes.Directory) == 0)
				return Kernel32Error.ERROR_DIRECTORY;
			return nError;
		}

		/// <summary>
		/// Clears the read-only flag of a file or folder.
		/// </summary>
		public static void SetReadWrite(string path, string normalizedPath)
		{
			FileAttributes attributes;
			int nError = TryGetFileAttributes(normalizedPath, out attributes);
			if (nError != 0)
				throw CreateException(nError, path);
			if ((attributes & FileAttributes.ReadOnly) != 0
				&& !Kernel32.SetFileAttributes(normalizedPath, attributes & ~FileAttributes.ReadOnly))
				throw CreateExceptionFromGetLastWin32Error(path);
		}

		private static int TryGetFileAttributes(string normalizedPath, out FileAttributes attributes)
		{
			uint nAttributes = Kernel32.GetFileAttributes(normalizedPath);
			if (nAttributes == INVALID_FILE_ATTRIBUTES)
			{
				attributes = 0;
				return Marshal.GetLastWin32Error();
			}
			attributes = (FileAttributes)nAttributes;
			return 0;
		}
	}
}
