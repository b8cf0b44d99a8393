/*
 * Base data contracts for IPC messages. Every message records the sender's process ID, the local
 * send time and a type name. WIPCActivity adds an activity type and rewrites the type name from
 * the iwa namespace to the weldaVo.iwObjects namespace.
 */
using System;
using System.Runtime.Serialization;

namespace iwa
{
    [DataContract]
    public class WIPCMessageBase : IExtensibleDataObject
    {
        /// <summary>
        /// serializer will automatically handle behind-the-scene fields
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// On read, members that the contract does not declare are kept here and are written back
        /// on the next write.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
        [DataMember(Name = "sender_proc_id")]
        public int SenderProcId { get; set; }
        [DataMember(Name = "sent_time")]
        public DateTime SentTime { get; set; }
        [DataMember(Name = "type_full_name")]
        public string TypeFullName { get; set; }
        public WIPCMessageBase()
        {
            SenderProcId = System.Diagnostics.Process.GetCurrentProcess().Id;
            // A local time from DateTime.Now, not UTC.
            SentTime = DateTime.Now;
        }
    }

    [DataContract]
    public class WIPCActivity : WIPCMessageBase
    {
        [DataMember(Name = "activity_type")]
        public WIPCActivityType ActivityType { get; set; }

        public WIPCActivity() : base()
        {
            // Example: "iwa.WIPCActivity" becomes "weldaVo.iwObjects.WIPCActivity"; derived
            // constructors run afterwards and replace it with their own name.
            TypeFullName = GetType().FullName.Replace("iwa.", "weldaVo.iwObjects.");
            ActivityType = WIPCActivityType.Unknown;
        }
    }
}
