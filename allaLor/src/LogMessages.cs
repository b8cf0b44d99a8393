using System;
using System.Linq;

namespace allaLor
{
    /// <summary>
    /// This class contains all the messages that might appear into the log.
    /// </summary>
    static class LogMessages
    {
        /// <summary>
        /// A check for an update is due.
        /// </summary>
        public const string CHECK_FOR_UPDATE_DUE = "A check for an update is due.";

        /// <summary>
        /// A fatal exception occurred.
        /// </summary>
        public const string FATAL_EXCEPTION = "Fatal exception: {0}\r\nstack trace:\r\n{1}";

        /// <summary>
        /// A manual update has been selected.
        /// </summary>
        public const string MANUAL_UPDATE_SELECTED = "A manual update has been selected.";

        /// <summary>
        /// The mark file could not be erased.
        /// </summary>
        public const string MARK_FILE_NOT_ERASED = "The update could not proceed because the mark file could not be erased.";

        /// <summary>
        /// A check for an updated list of channels because the download time is due.
        /// </summary>
        public const string CHECK_FOR_UPDATE_CHANNELS = "A check for an updated list of channels is being performed.";

        /// <summary>
        /// A file to install an update was found.
        /// </summary>
        public const string UPDATE_SHOULD_BE_INSTALLED = "An install_update.xml file is indicating that an update should be installed.";

        /// <summary>
        /// A configuration file could not be read.
        /// </summary>
        public const string CANT_READ_CONFIGURATION_FILE = "The configuration file at '{0}' could not be read due to the exception '{1}' with the message '{2}'.";

        /// <summary>
        /// No configuration file was given.
        /// </summary>
        public const string NO_CONFIGURATION_GIVEN = "No configuration was given, so Update Manager is proceeding with a default configuration";

        /// <summary>
        /// The configuration file could not be loaded into an XML document.
        /// </summary>
        public const string CONFIGURATION_NOT_LOADED = "The configuration could not be loaded into an XML document; the exception '{0}' was raised with a message of '{1}'.";

        /// <summary>
        /// Because the configuration could not be loaded, a default configuration is being used.
        /// </summary>
        public const string CONFIGURATION_NOT_LOADED_DEFAULTS = "Because the configuration could not be loaded, a default configuration is being used.";

        /// <summary>
        /// A setting was missing from the configuration file.
        /// </summary>
        public const string SETTING_NOT_FOUND = "The setting {0} was not found.";

        /// <summary>
        /// A setting was empty in the configuration file.
        /// </summary>
        public const string SETTING_EMPTY = "The setting {0} was empty";

        /// <summary>
        /// An exception while retrieve a setting.
        /// </summary>
        public const string UNEXPECTED_CONFIGURATION_ERROR = "An unexpected error occurred when trying to retrieve the setting '{0}'.  An exception of type '{1}' was raised, containing the message '{2}'.";

        /// <summary>
        /// An integer from the configuration could not be parsed as an integer.
        /// </summary>
        public const string COULD_NOT_PARSE_INTEGER_SETTING = "The setting at '{0}' in the file '{1}' containing '{2}' could not be parsed as an integer.";

        /// <summary>
        /// The updater was instated.
        /// </summary>
        public const string UPDATER_INSTATED = "The updater at '{0}' with arguments '{1}' has been instated.";

        /// <summary>
        /// The updater executable was not found.
        /// </summary>
        public const string UPDATER_NOT_INSTATED = "The updater at '{0}' with arguments '{1}' has not been instated.";

        /// <summary>
        /// An exception thrown while instating the updater.
        /// </summary>
        public const string UPDATER_NOT_INSTATED_EXCEPTION = "The updater at '{0}' with arguments '{1}' has not been instated because an exception of type '{2}' was thrown, reporting the message '{3}'.";

        /// <summary>
        /// The configuration for the update manager is changing.
        /// </summary>
        public const string UPDATE_MANAGER_SETTINGS_CHANGED = "The settings for the update manager have changed.  The auto-update setting is now '{0}' and the update channel is '{1}'.";

        /// <summary>
        /// An error was encountered while writing the registry setting.
        /// </summary>
        public const string ERROR_WRITING_REGISTRY_SETTING = "An exception of type '{0}' with the message '{1}' was thrown while attempting to write the '{2}' registry setting at the key '{3}' to the value '{4}'.";

        /// <summary>
        /// Boolean value could not be parsed.
        /// </summary>
        public const string BOOLEAN_VALUE_CANT_BE_TRANSLATED = "The setting at '{0}' in the file '{1}' containing '{2}' could not be parsed as an Boolean value.";

        /// <summary>
        /// The secondary configuration file was found.
        /// </summary>
        public const string SECONDARY_CONFIGURATION_FILE_FOUND = "A secondary configuration file was found at '{0}'.";

        /// <summary>
        /// An attempt was made to load a null configuration file.
        /// </summary>
        public const string CONFIGURATION_FILE_COULD_NOT_BE_READ_NULL = "A configuration file could not be read.";

        /// <summary>
        /// Configuration could not be read.
        /// </summary>
        public const string CONFIGURATION_FILE_COULD_NOT_BE_READ_PATH = "The configuration file at '{0}' could not be read.";

        /// <summary>
        /// The primary configuration file was blank or empty.
        /// </summary>
        public const string CONFIGURATION_FILE_BLANK_OR_EMPTY = "The primary configuration file at '{0}' was blank or empty.";

        /// <summary>
        /// No update interval was computed; the default value being used.
        /// </summary>
        public const string DEFAULT_INTERVAL = "No update interval was specified in the primary and secondary configuration files; the default interval of '{0}' will be used.";

        /// <summary>
        /// No updater location was specified.
        /// </summary>
        public const string DEFAULT_UPDATER_LOCATION = "No updater location was specified in the primary and secondary configuration files; the default location of '{0}' will be used.";

        /// <summary>
        /// The primary configuration file could not be read.
        /// </summary>
        public const string NO_PRIMARY_CONFIGURATION_FILE = "No primary configuration file was found at '{0}'.";

        /// <summary>
        /// The configuration directory could not be watched.
        /// </summary>
        public const string CONFIGURATION_DIRECTORY_CANNOT_BE_WATCHED_EXCEPTION = "The configuration directory '{0}' cannot be watched because an exception of type {1} with the message '{2}' was thrown.";

        /// <summary>
        /// The configuration has been loaded.
        /// </summary>
        public const string CONFIGURATION_LOADED = "The configuration has been loaded.";

        /// <summary>
        /// Display autoUpdateEnabled setting.
        /// </summary>
        public const string DISPLAY_AUTOUPDATEENABLED_SETTING = "autoUpdateEnabled = {0}";

        /// <summary>
        /// Display checkForUpdateIntervalSeconds setting.
        /// </summary>
        public const string DISPLAY_CHECKFORUPDATEINTERVALSECONDS = "checkForUpdateIntervalSeconds = {0}";

        /// <summary>
        /// The update manager is watching the file system.
        /// </summary>
        public const string WATCHING_FILE_SYSTEM = "The directory '{0}' is being monitored for configuration file changes.";

        /// <summary>
        /// There was a problem loading the configuration, so a default one is being used.
        /// </summary>
        public const string LOAD_CONFIGURATION_ERROR = "An exception of type {0} with the message '{1}' was thrown while trying to load the configuration; a default configuration is being used.";

        /// <summary>
        /// The configuration file cannot be watched because it does not exist.
        /// </summary>
        public const string CONFIGURATION_DIRECTORY_CANNOT_BE_WATCHED_DOES_NOT_EXIST = "The configuration directory at '{0}' cannot be monitored because it does not exist.";

        /// <summary>
        /// Waiting for a process to exit.
        /// </summary>
        public const string WAITING_FOR_PROCESS = "Update Manager Service is waiting for a process to exit.";

        /// <summary>
        /// Done waiting for a process to exit. 
        /// </summary>
        public const string FINISHED_WAITING_FOR_PROCESS = "Update Manager Service has finished waiting for a process to exit; the event index is {0}.";

        /// <summary>
        /// Ignore this check for update request as auto update is disabled
        /// </summary>
        public const string ABORT_FORCED_CHECK_FOR_UPDATE_AUTOUPDATE_DISABLED = "ignore forced check for update, reason: auto-update is disabled";

        /// <summary>
        /// Ignore this check for update request as more than one user logged on to the system
        /// </summary>
        public const string ABORT_FORCED_CHECK_FOR_UPDATE_MUTLI_SESSIONS = "ignore forced check for update, reason: more than one user logged on to the system";

        /// <summary>
        /// Ignore this check for update request as work agent is running
        /// </summary>
        public const string ABORT_FORCED_CHECK_FOR_UPDATE_WORK_AGENT_RUNNING = "ignore forced check for update, reason: work agent is running";

        /// <summary>
        /// A check for an update is requested.
        /// </summary>
        public const string CHECK_FOR_UPDATE_REQUESTED = "A check for an update is requested.";

        /// <summary>
        /// Killed a hanging process
        /// </summary>
        public const string KILL_HANGING_PROCESS = "killed hanging process '{0}', count: {1}";
    }
}
