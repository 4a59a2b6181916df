/*
 * Finds processes by the current process's name and skips the caller by Id. It disposes each
 * handle and writes a failed Kill to the error debug file, so one failure doesn't stop the loop.
 */
using System.Diagnostics;

namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>Ends the other running copies of this program (the current process stays).</summary>
        public static void KillProcess()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                using (process)
                {
                    // Matching is by name only, so the Id check is what keeps the calling process
                    // alive.
                    if (process.Id == current.Id) continue;
                    try { process.Kill(); }
                    catch (System.Exception ex) { clsFuncs.WriteErrorDebugFile("KillProcess " + process.Id + ": " + ex.Message); }
                }
            }
        }
    }
}
