namespace lanvoRix
{
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        /// <summary>
        /// Gets the architecture of the current process, such as X86, X64 or Arm64.
        /// </summary>
        internal static string GetProcessArchitecture()
        {
            return RuntimeInformation.ProcessArchitecture.ToString();
        }
    }
}
