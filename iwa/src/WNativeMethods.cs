/*
 * Declares Win32 imports for finding windows, posting messages, global atoms, foreground control
 * and process DPI awareness. StaticMethods wraps each import in a static delegate field, and
 * callers invoke the field rather than the import. Because the fields are static and can be
 * reassigned, one assignment changes the behaviour for every caller in the process.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace iwa
{
    [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible", Justification = "Not exposed through public API.  Only used internally, depends on trusted user input.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable", Justification = "This class does not own native resource, only tunneling the SafeHandle.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "SafeNativeMethods")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "we have CritialFinalizerObjects that are holdling references to native objects.")]
    [ExcludeFromCodeCoverage]
    internal sealed class NativeMethods
    {
        /// <summary>
        /// Values for SetProcessDpiAwareness: 0 unaware, 1 system-aware, 2 per-monitor-aware.
        /// </summary>
        internal enum PROCESS_DPI_AWARENESS
        {
            PROCESS_DPI_UNAWARE = 0,
            PROCESS_SYSTEM_DPI_AWARE = 1,
            PROCESS_PER_MONITOR_DPI_AWARE = 2
        }

        /// <summary>
        /// Returns IntPtr.Zero when no top-level window matches both the class and the title.
        /// </summary>
        [DllImport("user32", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Queues the message and returns without waiting for it to be handled; false means it
        /// could not be posted.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        internal static extern bool PostMessage(
            IntPtr hWnd,   // handle to destination window
            UInt32 Msg,        // message
            IntPtr wParam,		// first message parameter
            IntPtr lParam		// second message parameter
            );

        /// <summary>
        /// Returns 0 on failure, and SetLastError makes the error code readable through
        /// Marshal.GetLastWin32Error. Atoms are 16-bit, so a high value such as 0xC001 shows up
        /// here as the negative short -16383.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern short GlobalAddAtom(string atomName);

        /// <summary>
        /// Takes the same short that GlobalAddAtom returned and returns 0 on success.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        internal static extern short GlobalDeleteAtom(short atom);

        /// <summary>
        /// Returns an HRESULT in which 0 means success; failures come back as a value, not as an
        /// exception.
        /// </summary>
        [DllImport("Shcore.dll")]
        internal static extern int GetProcessDpiAwareness(IntPtr hprocess, out PROCESS_DPI_AWARENESS value);

        /// <summary>
        /// Shcore.dll exists only from Windows 8.1 onward, and on older systems the call throws
        /// DllNotFoundException. That is the exception MyProgram catches and logs. A refusal such
        /// as awareness already being set comes back as a non-zero HRESULT instead of an exception.
        /// </summary>
        [DllImport("Shcore.dll")]
        internal static extern int SetProcessDpiAwareness(PROCESS_DPI_AWARENESS value);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr Hwnd);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName,
               string lpWindowName);




        /// <summary>
        /// Returns the ID of the thread that created the window and writes the owning process ID
        /// into lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern UInt32 GetWindowThreadProcessId(IntPtr hwnd, ref UInt32 lpdwProcessId);

        /// <summary>
        /// Allows the given process to bring a window to the foreground with SetForegroundWindow.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool AllowSetForegroundWindow(uint procId);
    }

    [ExcludeFromCodeCoverage]
    internal sealed class StaticMethods
    {
        /// <summary>
        /// Each field forwards its arguments unchanged to the import of the same name.
        /// </summary>
        internal static Func<string, string, IntPtr> FindWindow = (lpClassName, lpWindowName) => NativeMethods.FindWindow(lpClassName, lpWindowName);
        internal static Func<string, short> GlobalAddAtom = (atomName) => NativeMethods.GlobalAddAtom(atomName);
        internal static Func<IntPtr, UInt32, IntPtr, IntPtr, Boolean> PostMessage =
            (hWnd, Msg, wParam, lParam) => NativeMethods.PostMessage(hWnd, Msg, wParam, lParam);

        internal static Func<short, short> GlobalDeleteAtom = (atom) => NativeMethods.GlobalDeleteAtom(atom);

        internal static Func<NativeMethods.PROCESS_DPI_AWARENESS, int> SetProcessDpiAwareness =
            (value) => NativeMethods.SetProcessDpiAwareness(value);

        internal static Func<IntPtr, int> SetForegroundWindow = (hwnd) => NativeMethods.SetForegroundWindow(hwnd);

        public static Func<IntPtr, IntPtr, string, string, IntPtr> FindWindowEx = (hwndParent, hwndChildAfter, lpClassName, lpWindowName) => NativeMethods.FindWindowEx(hwndParent, hwndChildAfter, lpClassName, lpWindowName);
        /// <summary>
        /// A custom delegate type is needed because Func cannot declare the ref parameter that
        /// GetWindowThreadProcessId writes through.
        /// </summary>
        public delegate TResult Func_T1_T2ref_TResult<T1, T2, out TResult>(T1 arg1, ref T2 arg2);
        public static Func_T1_T2ref_TResult<IntPtr, UInt32, UInt32> GetWindowThreadProcessId =
            (IntPtr hwnd, ref UInt32 lpdwProcessId) => NativeMethods.GetWindowThreadProcessId(hwnd, ref lpdwProcessId);

        public static Func<uint, bool> AllowSetForegroundWindow = (procId) => NativeMethods.AllowSetForegroundWindow(procId);
    }
}
