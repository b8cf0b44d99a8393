/*
 * Names kinds of activity by explicit integer codes, leaving gaps between the assigned values.
 */
namespace iwa
{
    public enum WIPCActivityType
    {
        /// <summary>
        /// Zero, so an uninitialized value of this enum reads as Unknown.
        /// </summary>
        Unknown = 0,
        Download = 3,
        UpdateAvailable = 5,
        UpdateDownloaded = 6,
        UpdateInstalled = 7,
        UpdateChecked = 10,
        Prompt = 11,
        Restart = 12,
        UnattendedUpdateInstalled = 16,
        InstallingUpdate = 17
    }
}
