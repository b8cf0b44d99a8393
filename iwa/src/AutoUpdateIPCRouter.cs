/*
 * Turns one autoupdate link into one IPC message, chosen by the link's action. Progress and
 * results of checks, downloads and installs, and prompts, go to the Work Agent's autoupdate pipe
 * through the base class's Send. Check, install and settings requests go to the Update Manager
 * through WUpdaterComm, whose true or false becomes 0 or -1. Query values fill each message:
 * whether "error" is present decides Result, IsTrue reads flags, and "file" names a JSON file of
 * update channel data. An action with no case is logged and returns -1 without sending anything.
 */
using System;
using System.Globalization;
using System.IO;
using lanvoRix;

namespace iwa
{
    /// <summary>
    /// Routes iwa://autoupdate links: news of an update go to the Work Agent's autoupdate pipe,
    /// requests to the Update Manager service.
    /// </summary>
    public class AutoUpdateIPCRouter : WIPCRouterBase
    {
        /// <summary>
        /// The tests pass lower-case names such as update_installed and expect them to match these
        /// members.
        /// </summary>
        internal enum AUTOUPDATE_ACTION
        {
            UNKNOWN = 0,
            CHECK_FOR_UPDATE,
            UPDATE_AVAILABLE,
            DOWNLOADING_UPDATE,
            UPDATE_DOWNLOADED,
            INSTALLING_UPDATE,
            UPDATE_INSTALLED,
            UNATTENDED_UPDATE_INSTALLED,
            PROMPT,
            INSTALL_UPDATE,
            SETTINGS_CHANGED
        }

        protected override long Execute()
        {
            // The action is the path, as in iwa://autoupdate/install_update, or the "action" value
            // of a link with no path, as in iwa://autoupdate?action=check_for_update.
            string actionName = string.IsNullOrEmpty(Path) ? Query[WConstants.IWA.QUERY_NAME_ACTION] : Path;
            // Read once for every action. It is null when the link has no error parameter, and an
            // empty string for "error=" or a bare "error", which still counts as a failure below.
            string error = Query[WConstants.IWA.QUERY_NAME_ERROR];
            switch (String2Enum<AUTOUPDATE_ACTION>(actionName))
            {
                case AUTOUPDATE_ACTION.CHECK_FOR_UPDATE:
                    // Only phase=end, in any case, reports a finished check to the Work Agent;
                    // without it the link asks the Update Manager for a check. For example,
                    // phase=end&error=offline sends Result false with Error "offline".
                    if (string.Compare(Query[WConstants.IWA.QUERY_NAME_PHASE], WConstants.IWA.QUERY_VALUE_END, true) == 0)
                    {
                        return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCUpdateChecked
                        {
                            Data = new WIPCUpdateCheckedData { Result = error == null, Error = error }
                        });
                    }
                    // user_requested=true picks the manual-check request; any other value, or
                    // none, picks the ordinary one.
                    if (IsTrue(WConstants.IWA.QUERY_NAME_USER_REQUESTED))
                    {
                        return Request(new WIPCCheckForUpdateManualMessage());
                    }
                    return Request(new WIPCCheckForUpdateMessage());
                case AUTOUPDATE_ACTION.UPDATE_AVAILABLE:
                    // With no file parameter the read fails before anything is sent, and the tests
                    // expect -1 for such a link.
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCUpdateAvailable
                    {
                        Data = ReadUpdateAvailableData(Query[WConstants.IWA.QUERY_NAME_FILE])
                    });
                case AUTOUPDATE_ACTION.DOWNLOADING_UPDATE:
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCDownloadingUpdate());
                case AUTOUPDATE_ACTION.UPDATE_DOWNLOADED:
                    // Unlike a check, a download result is sent whatever the phase.
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCUpdateDownloaded
                    {
                        Data = new WIPCUpdateDownloadedData { Result = error == null, Error = error }
                    });
                case AUTOUPDATE_ACTION.INSTALLING_UPDATE:
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCInstallingUpdate());
                case AUTOUPDATE_ACTION.UPDATE_INSTALLED:
                    // restart_machine=TRUE sets RestartMachine but restart_machine=yes does not;
                    // Data stays null when no file is named.
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCUpdateInstalled
                    {
                        RestartMachine = IsTrue(WConstants.IWA.QUERY_NAME_RESTART_MACHINE),
                        Data = ReadOptionalUpdateAvailableData()
                    });
                case AUTOUPDATE_ACTION.UNATTENDED_UPDATE_INSTALLED:
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCUnattendedUpdateInstalled
                    {
                        RestartMachine = IsTrue(WConstants.IWA.QUERY_NAME_RESTART_MACHINE),
                        UserRequested = IsTrue(WConstants.IWA.QUERY_NAME_USER_REQUESTED),
                        Data = ReadOptionalUpdateAvailableData()
                    });
                case AUTOUPDATE_ACTION.PROMPT:
                    // An absent buttons value gives 0; a value that is not a whole number,
                    // including an empty one, makes int.Parse throw, so nothing is sent.
                    string buttons = Query[WConstants.IWA.QUERY_NAME_BUTTONS];
                    return Send(WConstants.WorkAgent.PIPENAME_AUTOUPDATE, new WIPCPromptRequest
                    {
                        MessageText = Query[WConstants.IWA.QUERY_NAME_MESSAGE],
                        IWLOnOK = Query[WConstants.IWA.QUERY_NAME_ACTION_LINK],
                        Buttons = buttons == null ? 0 : int.Parse(buttons, CultureInfo.InvariantCulture)
                    });
                case AUTOUPDATE_ACTION.INSTALL_UPDATE:
                    return Request(new WIPCInstallUpdateMessage { ChannelId = Query[WConstants.IWA.QUERY_NAME_UPDATE_CHANNEL] });
                case AUTOUPDATE_ACTION.SETTINGS_CHANGED:
                    return Request(new WIPCUpdateManagerSettingsChangedMessage
                    {
                        UpdateChannelId = Query[WConstants.IWA.QUERY_NAME_UPDATE_CHANNEL],
                        AutoDownloadUpdate = IsTrue(WConstants.IWA.QUERY_NAME_AUTO_DOWNLOAD)
                    });
                default:
                    Log.Error("not supported autoupdate action: " + actionName);
                    return -1;
            }
        }

        /// <summary>
        /// Sends a request to the Update Manager service; returns 0 when it was sent, -1 when not.
        /// </summary>
        private static long Request<T>(T message) where T : class
        {
            // Only success or failure comes back from the service call, so the reason for a
            // failure is not passed on.
            return WUpdaterComm.SendRequestMessage(message) ? 0 : -1;
        }

        /// <summary>
        /// "true" in any case is true; anything else, or no value, is false.
        /// </summary>
        private bool IsTrue(string name)
        {
            return string.Compare(Query[name], "true", true) == 0;
        }

        private static WIPCUpdateAvailableData ReadUpdateAvailableData(string file)
        {
            // The whole file is read and deserialized in one step; a missing file or malformed
            // JSON throws out of Execute.
            return WJsonConvert.FromJsonString<WIPCUpdateAvailableData>(File.ReadAllText(file));
        }

        private WIPCUpdateAvailableData ReadOptionalUpdateAvailableData()
        {
            string file = Query[WConstants.IWA.QUERY_NAME_FILE];
            // Only a missing file parameter gives null; "file=" yields an empty path, which
            // File.ReadAllText rejects by throwing.
            return file == null ? null : ReadUpdateAvailableData(file);
        }
    }
}
