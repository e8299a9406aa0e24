/*
 * Writes caught exceptions to the trace listeners.
 */
using System;

namespace selmetor.utility.Diagnostics
{
	public class Debug
	{
		public static void Write(Exception ex)
		{
			if (ex == null) return;
			System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("s") + " " + ex.ToString(), "selmetor");
		}
	}
}
