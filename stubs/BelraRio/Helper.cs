// Stand-in for the error report of the program that hosts the BelraRio panels: it writes the
// message to the trace listeners and returns, so the panel goes on.
using System.Diagnostics;

namespace BelraRio
{
    public static class Helper
    {
        public static void Throw(string message)
        {
            Trace.TraceError(message);
        }
    }
}
