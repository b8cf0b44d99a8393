using System;
using System.Linq;
using System.Runtime.Serialization;
using lanvoRix;

namespace iwa
{
    #region Update Manager Message Classes

    /// <summary>
    /// Product entry inside an update channel; description and id must be present when
    /// deserializing or the serializer throws.
    /// </summary>
    [DataContract]
    public class WIPCUpdatedProductDetail
    {
        //
        // Summary:
        //     Gets or sets about what is the update product.
        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }
        //
        // Summary:
        //     Gets or sets the unique identifier of update product.
        [DataMember(Name = "id", IsRequired = true)]
        public string ID { get; set; }
        //
        // Summary:
        //     true if the update product is up to date; false otherwise
        [DataMember(Name = "up_to_date", EmitDefaultValue = false)]
        public bool UpToDate { get; set; }
        //
        // Summary:
        //     true if the update product is installed; false otherwise
        [DataMember(Name = "installed", EmitDefaultValue = false)]
        public bool Installed { get; set; }
        //
        // Summary:
        //     true if the update product is updated; false otherwise
        [DataMember(Name = "updated", EmitDefaultValue = false)]
        public bool Updated { get; set; }
    }

    /// <summary>
    /// One update channel as sent by the update service, with its optional product list.
    /// </summary>
    [DataContract]
    public class WIPCUpdateChannel
    {
        //
        // Summary:
        //     Gets or sets the update channel ID.
        [DataMember(Name = "id", IsRequired = true)]
        public string ID { get; set; }
        //
        // Summary:
        //     Gets or sets the update channel description.
        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }
        //
        // Summary:
        //     Gets or sets what is new information.
        [DataMember(Name = "what_is_new", IsRequired = true)]
        public string WhatIsNew { get; set; }
        //
        // Summary:
        //     Gets or sets list of update product.
        [DataMember(Name = "products", EmitDefaultValue = false)]
        public WIPCUpdatedProductDetail[] Products { get; set; }
    }

    /// <summary>
    /// Channel list and user settings; every member except disable_channel_selection is required on
    /// read.
    /// </summary>
    [DataContract]
    public class WIPCUpdateChannels
    {
        //
        // Summary:
        //     Gets or sets the update channel selected by the user.
        [DataMember(Name = "selected_channel", IsRequired = true)]
        public string SelectedChannel { get; set; }
        //
        // Summary:
        //     Gets or sets list of available update channel.
        [DataMember(Name = "channels", IsRequired = true)]
        public WIPCUpdateChannel[] Channels { get; set; }
        //
        // Summary:
        //     Gets or sets the status of the auto-download setting.
        //
        // Value:
        //     true if the ‘download update automatically’ option is enabled; false if the ‘download
        //     update automatically’ option is disabled.
        [DataMember(Name = "autodownload", IsRequired = true)]
        public bool AutoDownload { get; set; }
        //
        // Summary:
        //     Gets or sets the status of the channel selection UI.
        //
        // Value:
        //     true if the channel selection UI is disabled; otherwise false.
        [DataMember(Name = "disable_channel_selection")]
        public bool DisableChannelSelection { get; set; }
    }

    /// <summary>
    /// Wrapper that nests the channel list under "update_channels" in the message payload.
    /// </summary>
    [DataContract]
    public class WIPCUpdateAvailableData
    {
        [DataMember(Name = "update_channels", IsRequired = true)]
        public WIPCUpdateChannels UpdateChannels { get; set; }
    }

    /// <summary>
    /// Activity raised when the update service reports an available update.
    /// </summary>
    [DataContract]
    public class WIPCUpdateAvailable : WIPCActivity
    {
        /// <summary>
        /// Serialized without EmitDefaultValue = false, so a null Data is written as an explicit
        /// null.
        /// </summary>
        [DataMember(Name = "data")]
        public WIPCUpdateAvailableData Data { get; set; }
        /// <summary>
        /// Carried as a raw JSON string rather than a typed member, so its shape is not checked
        /// here.
        /// </summary>
        [DataMember(Name = "update_info_json_data")]
        public string UpdateInfoJsonData { get; set; }
        public WIPCUpdateAvailable()
            : base()
        {
            // The "iwa." prefix is rewritten to "weldaVo.iwObjects." so the receiver sees its own
            // namespace for this type; Replace changes every occurrence, not just the leading one.
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.UpdateAvailable;
        }
    }
    #endregion Update Manager Message Classes

    #region AUC messages

    [DataContract]
    public class WIPCUpdateDownloadedData
    {
        [DataMember(Name = "result", IsRequired = true)]
        public bool Result { get; set; }
        [DataMember(Name = "error", EmitDefaultValue = false)]
        public string Error { get; set; }
    }

    /// <summary>
    /// Activity reporting the outcome of an update download; Error is omitted from JSON when null.
    /// </summary>
    [DataContract]
    public class WIPCUpdateDownloaded : WIPCActivity
    {
        [DataMember(Name = "data")]
        public WIPCUpdateDownloadedData Data { get; set; }
        public WIPCUpdateDownloaded()
            : base()
        {
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.UpdateDownloaded;
        }
    }

    /// <summary>
    /// This class is used to report that manual update has successfully installed
    /// </summary>
    [DataContract]
    public class WIPCUpdateInstalled : WIPCActivity
    {
        /// <summary>
        /// With EmitDefaultValue = false, a null Data and a false RestartMachine are left out of
        /// the JSON entirely.
        /// </summary>
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public WIPCUpdateAvailableData Data { get; set; }
        [DataMember(Name = "restart_machine", EmitDefaultValue = false)]
        public bool RestartMachine { get; set; }
        [DataMember(Name = "update_info_json_data")]
        public string UpdateInfoJsonData { get; set; }
        public WIPCUpdateInstalled()
            : base()
        {
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.UpdateInstalled;
        }
    }

    /// <summary>
    /// Carries no payload; the activity type alone signals that a download is in progress.
    /// </summary>
    [DataContract]
    public class WIPCDownloadingUpdate : WIPCActivity
    {
        public WIPCDownloadingUpdate()
            : base()
        {
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.Download;
        }
    }

    #endregion AUC messages

    #region IPC messages send or receive by Update Manager service

    [DataContract]
    public class WIPCDownloadRequest : WIPCMessageBase
    {
        [DataMember(Name = "host_url", IsRequired = true)]
        public string HostUrl { get; set; }
        [DataMember(Name = "download_now")]
        public bool DownloadNow { get; set; }

        public WIPCDownloadRequest()
            : base()
        {
            // Unlike the activity messages, the name is sent unchanged, so it stays in the "iwa."
            // namespace.
            TypeFullName = GetType().FullName;
        }
    }

    # endregion

    #region Autoupdate service messages

    [DataContract]
    public class WIPCInstallUpdateMessage : WIPCMessageBase
    {
        [DataMember(Name = "update_channel")]
        public string ChannelId { get; set; }

        [DataMember(Name = "session_id")]
        public int SessionId { get; set; }

        public WIPCInstallUpdateMessage() : base()
        {
            // The type name is fixed as a literal so it matches the common library type whatever
            // namespace this class lives in.
            TypeFullName = "lanvoRix.WIPCInstallUpdateMessage";
            // Session of the sending process, so the service can act in the user's own session.
            SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }
    }

    [DataContract]
    public class WIPCCheckForUpdateManualMessage : WIPCMessageBase
    {

        [DataMember(Name = "session_id")]
        public int SessionId { get; set; }

        public WIPCCheckForUpdateManualMessage() : base()
        {
            TypeFullName = "lanvoRix.WIPCCheckForUpdateManualMessage";
            SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }

    }
    [DataContract]
    public class WIPCCheckForUpdateMessage : WIPCMessageBase
    {

        [DataMember(Name = "session_id")]
        public int SessionId { get; set; }

        public WIPCCheckForUpdateMessage() : base()
        {
            TypeFullName = "lanvoRix.WIPCCheckForUpdateMessage";
            SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }

    }

    /// <summary>
    /// Tells the update service the user changed the channel or the auto-download setting.
    /// </summary>
    [DataContract]
    public class WIPCUpdateManagerSettingsChangedMessage : WIPCMessageBase
    {
        [DataMember(Name = "update_channel_id")]
        public string UpdateChannelId { get; set; }

        [DataMember(Name = "auto_download_update")]
        public bool AutoDownloadUpdate { get; set; }

        [DataMember(Name = "session_id")]
        public int SessionId { get; set; }

        public WIPCUpdateManagerSettingsChangedMessage()
            : base()
        {
            TypeFullName = "lanvoRix.WIPCUpdateManagerSettingsChangedMessage";
            SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }
    }

    #endregion Autoupdate service messages

    #region IPC Messages from Update Manager Service
    [DataContract]
    public class WIPCUpdateCheckedData
    {
        [DataMember(Name = "result", IsRequired = true)]
        public bool Result { get; set; }

        [DataMember(Name = "error", EmitDefaultValue = false)]
        public string Error { get; set; }
    }

    /// <summary>
    /// Result of an update check; Error is emitted only when it is not null.
    /// </summary>
    [DataContract]
    public class WIPCUpdateChecked : WIPCActivity
    {
        [DataMember(Name = "data")]
        public WIPCUpdateCheckedData Data { get; set; }

        public WIPCUpdateChecked()
            : base()
        {
            this.TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.UpdateChecked;
        }

    }
    # endregion


    #region iwa protocol Auto-update messages

    /// <summary>
    /// Like WIPCUpdateInstalled, plus user_requested, which is omitted from JSON when false.
    /// </summary>
    [DataContract]
    public class WIPCUnattendedUpdateInstalled : WIPCActivity
    {
        [DataMember(Name = "data", EmitDefaultValue = false)]
        public WIPCUpdateAvailableData Data { get; set; }
        [DataMember(Name = "restart_machine", EmitDefaultValue = false)]
        public bool RestartMachine { get; set; }
        [DataMember(Name = "user_requested", EmitDefaultValue = false)]
        public bool UserRequested { get; set; }
        [DataMember(Name = "update_info_json_data")]
        public string UpdateInfoJsonData { get; set; }
        public WIPCUnattendedUpdateInstalled()
            : base()
        {
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.UnattendedUpdateInstalled;
        }
    }

    /// <summary>
    /// Payload-free activity signalling that an install has started.
    /// </summary>
    [DataContract]
    public class WIPCInstallingUpdate : WIPCActivity
    {
        public WIPCInstallingUpdate()
            : base()
        {
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            this.ActivityType = WIPCActivityType.InstallingUpdate;
        }
    }

    #endregion iwa protocol Auto-update messages
}
