using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using PELTELOR.ElreVia.PInvoke;
using Microsoft.Win32;

namespace PELTELOR.ElreVia.Utilities
{
	// Unavailable methods are:
	// - GetDirectoryRoot, GetLogicalDrives, GetAccessControl
	
#if !JUST_GET_LONGPATH
	public static class LongPathDirectory
	{
		#region public static members	

		public static void CreateDirectory( string stPath, bool bCreateParents = true, bool bThrowIfAlreadyExists = false )
		{
			// C#'s System.IO.Directory.CreateDirectory also considers the prior existence of the directory
			// to be excusable/ignorable, even if the directory isn't the target you're trying to create.

			string stParentDir = LongPath.GetDirectoryName( stPath );
			if ( bCreateParents && !Exists(stParentDir) )
				CreateDirectory( stParentDir, true, false );

			if ( !Kernel32.CreateDirectory(LongPathUtils.NormalizeLongPath(stPath, "path"), IntPtr.Zero) )
			{
				int hr = Marshal.GetLastWin32Error();
				const int ERROR_ALREADY_EXISTS = 183;
				if ( bThrowIfAlreadyExists || hr != ERROR_ALREADY_EXISTS || !Exists(stPath) )
					throw LongPathUtils.CreateException( hr, "path" );
			}
		}

		public static void Delete( string stDirPath, bool bRecursive = false, bool bChangePermissions = false, bool bIgnoreNonExisting = false, bool bKeepRootDir = false )
		{
			DeleteStubbornly( stDirPath, bRecursive, bChangePermissions, bIgnoreNonExisting, bKeepRootDir, 1 );
		}

		/// <summary>
		/// Deletes the directory with the given name, and optionally does so in a recursive and rather stubborn way.
		/// </summary>
		/// <param name="stDirPath">Path to the directory targeted for deletion.</param>
		/// <param name="bRecursive">Whether to recursively delete sub-dirs as well.
		/// This parameter is highly recommended because the underlying OS API is broken.
		/// Even though you may have just deleted every file and dir in the directory,
		/// the topmost directory will still endlessly report HRESULT.ERROR_DIR_NOT_EMPTY.</param>
		/// <param name="bChangePermissions">Whether to change file/dir attributes/permissions to read-write before deletion,
		/// which may be necessary to prevent UnauthorizedAccessException and Win32 ERROR_ACCESS_DENIED errors.</param>
		/// <param name="bIgnoreNonExisting">In the event that the target dir doesn't exist,
		/// determines whether to throw an exception (false) or silently exit (true).</param>
		/// <param name="bKeepRootDir"> Deletes only the subtree of directory (that is, "contents" of directory), without deleting the directory proper.</param>
		/// <param name="nRetries">Number of times to retry deletion in the event of a failure.
		/// Defaults to 10 times. A wait time is introduced from the third attempt on.</param>
		public static void DeleteStubbornly( string stDirPath, bool bRecursive = false, bool bChangePermissions = false, bool bIgnoreNonExisting = false, bool bKeepRootDir = false, int nRetries = 10 )
		{
			if ( nRetries <= 0 ) throw new ArgumentOutOfRangeException("nRetries");
			Exception ex = null;
			if ( bIgnoreNonExisting && !Exists(stDirPath) )
				return;

			string stNormalizedDirPath = LongPathUtils.NormalizeLongPath( stDirPath, "path" );

			for ( int retry = 1; retry <= nRetries; ++retry ) {
				if ( retry >= 3 ) // Since typically only a few dirs fail to be deleted, give the underlying OS some
					Thread.Sleep( Math.Max(1 << retry, 500) ); // time to clean up before we blast away again with another scan - otherwise we too will find the dir "not empty".

				bool bAllSubDirsDeleted = true;
				bool bAllFilesDeleted = true;

				if ( bRecursive ) {
					foreach (string stSubDir in EnumerateDirectories(stDirPath, null, SearchOption.TopDirectoryOnly))
						try {
							DeleteStubbornly( stSubDir, true, bChangePermissions, true, false, 1 ); // Recurse.
						} catch ( IOException e ) {
							if ( ex == null )
								ex = e;
							bAllSubDirsDeleted = false;
						}
					foreach ( string stFile in EnumerateFiles(stDirPath, null, SearchOption.TopDirectoryOnly) ) {
						try {
							LongPathFile.Delete( stFile, bChangePermissions, true );
						} catch ( IOException e ) {
							if ( ex == null )
								ex = e;
							bAllFilesDeleted = false;
						}
					}
				}

				if ( bKeepRootDir ) {
					if ( !Exists(stDirPath) && !bIgnoreNonExisting )
						throw LongPathUtils.CreateException( Kernel32Error.ERROR_PATH_NOT_FOUND, stDirPath );
			
					if ( bAllSubDirsDeleted && bAllFilesDeleted )
						return;
				}

				if ( bChangePermissions ) {
					try {
						LongPathUtils.SetReadWrite( stDirPath, stNormalizedDirPath );
					} catch ( IOException e ) {
						if ( ex == null )
							ex = e;
						bAllSubDirsDeleted = false;
					}
				}

				if ( Kernel32.RemoveDirectory(stNormalizedDirPath) )
					return;
				else {
					if ( ex == null )
						ex = LongPathUtils.CreateExceptionFromGetLastWin32Error( "path" );
					bAllSubDirsDeleted = false;
				}
			}

			if ( ex != null )
				throw ex;
		}

		public static bool SafeDeleteDir( string stDir, bool bManglePermissions = true )
		{
			try {
				DeleteStubbornly( stDir, true, bManglePermissions, true, false );
				return true;
			} catch ( Exception e ) {
				System.Diagnostics.Debug.WriteLine( string.Format("Exception in SafeDeleteDir({0}):", stDir) );
				System.Diagnostics.Debug.WriteLine( e );
			}
				
			System.Diagnostics.Debug.WriteLine( string.Format("Could not recover from last exception, giving up on {0}.", stDir) );

			return false;
		}

		public static bool Exists( string path )
		{
			bool bIsDirectory;
			if ( LongPathUtils.ExistsEntry(path, /*out*/ out bIsDirectory) ) {
				// Sanity check:
				System.Diagnostics.Debug.Assert( path.Length > 256 || bIsDirectory == System.IO.Directory.Exists(path) );
				return bIsDirectory;
			}
			System.Diagnostics.Debug.Assert( path.Length > 256 || !System.IO.Directory.Exists(path) );
			return false;
		}

		public static string[] GetDirectories( string stPath, string searchPattern, SearchOption searchOption )
		{
			return new List<string>( EnumerateDirectories(stPath, searchPattern, searchOption) ).ToArray();
		}

		public static string[] GetFiles( string stPath, string searchPattern, SearchOption searchOption )
		{
			return new List<string>( EnumerateFiles(stPath, searchPattern, searchOption) ).ToArray();
		}

		public static string[] GetFileSystemEntries( string stPath, string searchPattern, SearchOption searchOption )
		{
			return new List<string>( EnumerateFileSystemEntries(stPath, searchPattern, searchOption) ).ToArray();
		}

		public static IEnumerable<string> EnumerateDirectories( string stPath, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly )
		{
			return EnumerateFileSystemEntries( stPath, searchPattern, searchOption, true, false );
		}

		public static IEnumerable<string> EnumerateFiles( string stPath, string searchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly )
		{
			return EnumerateFileSystemEntries( stPath, searchPattern, searchOption, false, true );
		}

		public static IEnumerable<string> EnumerateFileSystemEntries( string stPath, string stSearchPattern = null, SearchOption searchOption = SearchOption.TopDirectoryOnly )
		{
			return EnumerateFileSystemEntries( stPath, stSearchPattern, searchOption, true, true );
		}
		#endregion


		#region private static helpers

		private static IEnumerable<string> EnumerateFileSystemEntries( string stPath, string stSearchPattern, SearchOption searchoption, bool bListDirs, bool bListFiles )
		{
			System.Diagnostics.Debug.Assert( bListDirs || bListFiles );

			var normalizedSearchPattern = LongPathUtils.NormalizeSearchPattern( stSearchPattern );
			var normalizedPath = LongPathUtils.NormalizeLongPath( stPath, "path" );

			FileAttributes attrDirectoryInfo;
			int nDirAttrStatus = LongPathUtils.TryGetDirectoryAttributes( normalizedPath, out attrDirectoryInfo );
			if ( nDirAttrStatus != 0 )
				throw LongPathUtils.CreateException( nDirAttrStatus, "path" );

			// Note that some exceptions, such as OutOfMemoryExceptions are thrown only when the FindNextFile call is done. 
			// This is why we need code that enumerates the files step by step. 
			// If we used a generic Select<Info,string>-call we could get unhandled Exceptions.
			return FindFileEnumerator( normalizedPath, normalizedSearchPattern, bListDirs, bListFiles, searchoption == SearchOption.AllDirectories );
		}

		private static IEnumerable<string> FindFileEnumerator( string normalizedPath, string normalizedSearchPattern, bool bListDirs, bool bListFiles, bool bRecursive )
		{
			const int ERROR_FILE_NOT_FOUND = 2;
			const int ERROR_NO_MORE_FILES = 18;

			string stNormalizedPath_ExceptForPrefix = LongPathUtils.RemoveLongPathPrefix(normalizedPath);
			bool bDoRecursion = bRecursive && normalizedSearchPattern != "*";

			// If we were to use SearchOption.AllDirectories, the underlying API will return files matching the
			// pattern in each visited dir, but we want to check before each recursion step. So we do a custom recursion.

			var searchPatternPath = Path.Combine( normalizedPath, normalizedSearchPattern );

			WIN32_FIND_DATA fileData;
			using ( SafeFindHandle hFind = Kernel32.FindFirstFile(searchPatternPath, /*out*/ out fileData) ) {
				bool bFound = true;
				if ( hFind.IsInvalid ) {
					int hr = Marshal.GetLastWin32Error();
					if ( hr != ERROR_FILE_NOT_FOUND )
						throw LongPathUtils.CreateException( hr, "path" );
					bFound = false;
				}

				if ( bFound ) {
					do {
						string stFileName = fileData.cFileName;
						if ( fileData.dwFileAttributes.HasFlag(FileAttributes.Directory) ) {
							if ( stFileName == "." || stFileName == ".." ) {
								// We do not include directories referring to the current working directory or the parent directory.
								continue;
							}

							if ( bListDirs )
								yield return Path.Combine( stNormalizedPath_ExceptForPrefix, stFileName );

							// With the pattern "*" every subdirectory is visited here; otherwise the second pass below handles them.
							if ( bRecursive && !bDoRecursion ) {
								foreach ( var entry in FindFileEnumerator(Path.Combine(normalizedPath, stFileName), normalizedSearchPattern, bListDirs, bListFiles, bRecursive) )
									yield return entry;
							}
						}
						else {
							if ( bListFiles )
								yield return Path.Combine( stNormalizedPath_ExceptForPrefix, stFileName );
						}
					} while ( Kernel32.FindNextFile(hFind, /*out*/ out fileData) );

					int hr2 = Marshal.GetLastWin32Error();
					if ( hr2 != ERROR_NO_MORE_FILES )
						throw LongPathUtils.CreateException( hr2, "path" );
				}
			}

			if ( bDoRecursion ) {
				var nextPath = Path.Combine( normalizedPath, "*" );
				using ( SafeFindHandle hFind = Kernel32.FindFirstFile(nextPath, /*out*/ out fileData) ) {
					if ( hFind.IsInvalid ) {
						int hr = Marshal.GetLastWin32Error();
						if ( hr == ERROR_FILE_NOT_FOUND )
							yield break;
						throw LongPathUtils.CreateException( hr, "path" );
					}

					do {
						if ( fileData.dwFileAttributes.HasFlag(FileAttributes.Directory) ) {
							string stFileName = fileData.cFileName;
							if ( stFileName == "." || stFileName == ".." ) // We do not include directories referring to the current working directory or the parent directory.
								continue;

							foreach ( var entry in FindFileEnumerator(Path.Combine(normalizedPath, stFileName), normalizedSearchPattern, bListDirs, bListFiles, bRecursive) )
								yield return entry;
						}
					} while ( Kernel32.FindNextFile(hFind, /*out*/ out fileData) );

					int hr2 = Marshal.GetLastWin32Error();
					if ( hr2 != ERROR_NO_MORE_FILES )
						throw LongPathUtils.CreateException( hr2, "path" );
				}
			}
		}

		#endregion

	}
#endif
}
