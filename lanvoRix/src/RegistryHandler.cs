namespace lanvoRix
{
    using Microsoft.Win32;

    /// <summary>
    /// Reads values of the local machine's registry.
    /// </summary>
    public static class RegistryHandler
    {
        /// <summary>
        /// Gets the DWORD value under HKEY_LOCAL_MACHINE\subKey.
        /// </summary>
        /// <returns>The value, or defaultValue when the key or the value is missing.</returns>
        public static int GetDWORDValue(string subKey, string valueName, int defaultValue)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, false))
            {
                return key == null ? defaultValue : (int)key.GetValue(valueName, defaultValue);
            }
        }
    }
}
