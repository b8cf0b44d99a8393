/*
 * String constants shared by the IPC code. They are the pipe and service names for the work agent
 * and the update manager, the route names the router factory matches, and the query parameter
 * names and phase values used in iwa URIs.
 */
namespace iwa
{
    // IPC constants for Work Agent ( AG ) !
    public class WConstants
    {
        public class WorkAgent
        {
            /// <summary>
            /// A named pipe is found by its exact name, so a client and its server must use
            /// identical strings.
            /// </summary>
            public const string PIPENAME_STATUSREPORT = "weldaVo Work status report service pipe";
            public const string PIPENAME_AUTOUPDATE = "weldaVo Work autoupdate service pipe";
        }

        public class AutoUpdate
        {
            public const string SERVICENAME_UPDATEMANAGER = "imUpdateManagerService";
            public const string PIPENAME_UPDATEMANAGER = "weldaVo Work Update Manager service pipe";

        }

        public class IWA
        {
            /// <summary>
            /// WIPCRouterFactory compares these after ToLowerInvariant on the input, so they must
            /// stay lowercase to ever match.
            /// </summary>
            public const string IPC_ROUTE_AUTOUDATE = "autoupdate";
            public const string IPC_ROUTE_DISPLAY = "display";

            /// <summary>
            /// Keys that may appear in the query string of an iwa URI.
            /// </summary>
            public const string QUERY_NAME_ACTION = "action";
            public const string QUERY_NAME_TEXT = "text";
            public const string QUERY_NAME_PHASE = "phase";
            public const string QUERY_NAME_CURRENT_COUNT = "current_count";
            public const string QUERY_NAME_TOTAL_COUNT = "total_count";
            public const string QUERY_NAME_BUTTONS = "buttons";
            public const string QUERY_NAME_ACTION_LINK = "action_link";
            public const string QUERY_NAME_DETAILS = "details";
            public const string QUERY_NAME_ERROR = "error";
            public const string QUERY_NAME_PROC_ID = "proc_id";
            public const string QUERY_NAME_FILE = "file";
            public const string QUERY_NAME_RESULT = "result";
            public const string QUERY_NAME_RESTART_MACHINE = "restart_machine";
            public const string QUERY_NAME_UPDATE_CHANNEL = "update_channel";
            public const string QUERY_NAME_RECEIVED_MESSAGE = "received_message";
            public const string QUERY_NAME_AUTO_DOWNLOAD = "auto_download";
            public const string QUERY_NAME_MESSAGE = "message";
            public const string QUERY_NAME_USER_REQUESTED = "user_requested";
            /// <summary>
            /// Values of the phase parameter; the trailing comments show the URI shape used with
            /// each phase.
            /// </summary>
            public const string QUERY_VALUE_BEGIN = "begin";   // iwa://display[[?text={text}&details=url-encoded-{details}]&phase=begin]
            public const string QUERY_VALUE_COUNTING = "counting";  // iwa://display?current_count={current_count}&total_count={total_count}&phase=counting
            public const string QUERY_VALUE_END = "end";  // iwa://display[[?error={error}&details=url-encoded-{details}]]&buttons=none&phase=end
        }
    }
}
