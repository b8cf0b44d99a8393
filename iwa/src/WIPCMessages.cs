using System;
using System.Runtime.Serialization;

namespace iwa
{
        #region Activity messages for Work Agent

        /// <summary>
        /// Marks the start of an activity; Description is serialized even when null.
        /// </summary>
        [DataContract]
        public class WIPCActivityBegin : WIPCActivity
        {
            //
            // Summary:
            //     Gets or sets optional description of the activity.
            [DataMember(Name = "description")]
            public string Description { get; set; }
            public WIPCActivityBegin()
                : base()
            {
                TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            }
        }

        /// <summary>
        /// Progress step; both counts are always serialized, even when zero.
        /// </summary>
        [DataContract]
        public class WIPCActivityCounting : WIPCActivity
        {
            //
            // Summary:
            //     Gets or sets current count of the activity.
            [DataMember(Name = "current_count")]
            public int CurrentCount { get; set; }
            //
            // Summary:
            //     Gets or sets total number of expected count.
            [DataMember(Name = "total_count")]
            public int TotalCount { get; set; }

            public WIPCActivityCounting()
                : base()
            {
                TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            }
        }


        /// <summary>
        /// Marks the end of an activity; ResultDescription is omitted when null.
        /// </summary>
        [DataContract]
        public class WIPCActivityEnd : WIPCActivity
        {
            //
            // Summary:
            //     Gets or sets optional description of the activity result.
            [DataMember(Name = "result_description", EmitDefaultValue = false)]
            public string ResultDescription { get; set; }
            public WIPCActivityEnd()
                : base()
            {
                TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            }
        }

        [DataContract]
        public class WIPCActivityError : WIPCActivity
        {
            //
            // Summary:
            //     Gets or sets optional description of the activity error.
            [DataMember(Name = "error_description", EmitDefaultValue = false)]
            public string ErrorDescription { get; set; }
            public WIPCActivityError()
                : base()
            {
                TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            }
        }

        /// <summary>
        /// Asks for a prompt dialog; IWLOnOK is the link followed when the user presses OK.
        /// </summary>
        [DataContract]
        public class WIPCPromptRequest : WIPCActivity
        {
            //
            // Summary:
            //     Gets or sets optional text to display on the prompt dialog.
            [DataMember(Name = "message_text")]
            public string MessageText { get; set; }
            //
            // Summary:
            //     Gets or sets the url to navigate to if user click the OK button
            [DataMember(Name = "iwl_on_ok")]
            public string IWLOnOK { get; set; }
            //
            // Summary:
            //     Gets or sets optional flag to show the cancel button
            [DataMember(Name = "buttons")]
            public int Buttons { get; set; }

            public WIPCPromptRequest() : base()
            {
                TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
                // Set after base() so it replaces the Unknown default assigned in WIPCActivity.
                ActivityType = WIPCActivityType.Prompt;
            }
        }
        #endregion
}
