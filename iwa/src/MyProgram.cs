/*
 * Entry point that logs the launch context, requests system DPI awareness and parses the command
 * line. It can then launch a debugger before handing the arguments to IWAHandler. Execute returns
 * the handler's result, or -1 on bad arguments. Main is void and discards that value, so the value
 * is not the process exit code.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using lanvoRix;

namespace iwa
{
    [ExcludeFromCodeCoverage]
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MyProgram.Execute(args);
        }

    }
}

namespace iwa
{
    public static class MyProgram
    {
        public static long Execute(string[] args)
        {
            // Context is logged first so that it is recorded even if later steps fail.
            ReportContext(args);
            try
            {
                // A failure here is only logged, and startup goes on without the setting.
                StaticMethods.SetProcessDpiAwareness(NativeMethods.PROCESS_DPI_AWARENESS.PROCESS_SYSTEM_DPI_AWARE);
            }
            catch (Exception ex)
            {
                Log.PublishException(ExceptionType.Unexpected, ex, "SetProcessDpiAwareness not supported", LogSource.IWA_AUTOUPDATE);
            }

            var cmdArgs = new WCmdLineArgs();
            // Fails when there is no usable /I value; the app stops with -1 before any handler
            // runs.
            if (!cmdArgs.Parse(args))
            {
                Log.Error("Cannot process command line arguments, abort application.");
                return -1;
            }
            if (cmdArgs.Debugger)
            {
                Debugger.Launch();  // only for debugging purpose.
            }
            var handler = new IWAHandler();
            var result = handler.Execute(cmdArgs);
            Log.Info(string.Format("Execution result: {0}", result));
            return result;
        }

        /// <summary>
        /// Logs the raw arguments, the session ID and whether the process runs under the system
        /// account. Any exception is swallowed, so logging this context can never stop execution.
        /// </summary>
        private static void ReportContext(string[] args)
        {
            try
            {
                if (args != null)
                {
                    Log.Info("arguments: " + string.Join(" ", args));
                }
                Log.Info(string.Format("The current process session ID is {0}.", Process.GetCurrentProcess().SessionId));
                using (System.Security.Principal.WindowsIdentity curIdentity = System.Security.Principal.WindowsIdentity.GetCurrent())
                {
                    Log.Info(string.Format("runningUnderSystemIdentity: {0}", curIdentity.IsSystem));
                }
            }
            catch
            {
                //nop
            }
        }

    }
}
