namespace lanvoRix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net.Mail;

    /// <summary>
    /// WProd wrapper for log4cloud
    /// Each team can create their own cloudlog wrapper and add their standards/conventions to ensure that call sites are getting standardization end to end.
    /// </summary>
    public static class WProdCloudLog
    {      
        #region Log methods

        /// <summary>
        /// Sends information to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Info(string url, string message, bool keepLocalCopy = true)
        {
            // Cloud logging is on only when the registry value is exactly 0; the url argument is
            // not consulted by the check, so every overload follows the same machine-wide setting.
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                // The keepLocalCopy flag reaches only the cloud path; when cloud logging is off,
                // Log.Info receives just the message and the flag has no effect.
                CloudLog.Info(message, keepLocalCopy);
            }
            else
            {
                // This path never calls SetupProperties, so the Architecture property is absent
                // from entries written while cloud logging is off.
                Log.Info(message);
            }
        }

        /// <summary>
        /// Sends information to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Info(string url, string message, Exception exception)
        {
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Info(message, exception);
            }
            else
            {
                Log.Info(message, exception);
            }
        }

        /// <summary>
        /// Sends information to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Info(string message, bool keepLocalCopy = true)
        {
            // PreferredServerUrl is initialised to an empty string and no shown code assigns it,
            // so these overloads pass an empty url to the check.
            Info(PreferredServerUrl, message, keepLocalCopy);
        }

        /// <summary>
        /// Sends information to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Info(string message, Exception exception)
        {
            Info(PreferredServerUrl, message, exception);
        }

        /// <summary>
        /// Sends warnings to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Warn(string url, string message, bool keepLocalCopy = true)
        {
            // Same routing rule as Info: a registry value of 0 selects CloudLog, and any other
            // value or a missing value selects Log.
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Warn(message, keepLocalCopy);
            }
            else
            {
                // keepLocalCopy is dropped on this path; only the message is passed on.
                Log.Warn(message);
            }
        }

        /// <summary>
        /// Sends warnings to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Warn(string url, string message, Exception exception)
        {
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Warn(message, exception);
            }
            else
            {
                Log.Warn(message, exception);
            }
        }

        /// <summary>
        /// Sends warnings to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Warn(string message, bool keepLocalCopy = true)
        {
            Warn(PreferredServerUrl, message, keepLocalCopy);
        }

        /// <summary>
        /// Sends warnings to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Warn(string message, Exception exception)
        {
            Warn(PreferredServerUrl, message, exception);
        }

        /// <summary>
        /// Sends error info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Error(string url, string message, bool keepLocalCopy = true)
        {
            // Same routing rule as Info and Warn; errors follow the registry value like every
            // other level.
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Error(message, keepLocalCopy);
            }
            else
            {
                Log.Error(message);
            }
        }

        /// <summary>
        /// Sends error info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Error(string url, string message, Exception exception)
        {
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Error(message, exception);
            }
            else
            {
                Log.Error(message, exception);
            }
        }

        /// <summary>
        /// Sends error info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Error(string message, bool keepLocalCopy = true)
        {
            Error(PreferredServerUrl, message, keepLocalCopy);
        }

        /// <summary>
        /// Sends error info to to onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to Log.</param>
        public static void Error(string message, Exception exception)
        {
            Error(PreferredServerUrl, message, exception);
        }

        /// <summary>
        /// Sends fatal info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Fatal(string url, string message, bool keepLocalCopy = true)
        {
            // Fatal entries are routed by the same registry value as the other levels.
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Fatal(message, keepLocalCopy);
            }
            else
            {
                Log.Fatal(message);
            }
        }

        /// <summary>
        /// Sends fatal info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Fatal(string url, string message, Exception exception)
        {
            if (IsCloudLoggingAllowed(url))
            {
                //We need to apply the cloud properties before the first log message because log4net does not dynamically check for a change in log properties after configuration
                SetupProperties();
                CloudLog.Fatal(message, exception);
            }
            else
            {
                Log.Fatal(message, exception);
            }
        }

        /// <summary>
        /// Sends fatal info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="keepLocalCopy">If true a local copy of log is maintained.</param>
        public static void Fatal(string message, bool keepLocalCopy = true)
        {
            Fatal(PreferredServerUrl, message, keepLocalCopy);
        }

        /// <summary>
        /// Sends fatal info to cloudlog/onsite.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
        public static void Fatal(string message, Exception exception)
        {
            Fatal(PreferredServerUrl, message, exception);
        }

        /// <summary>
        /// Reports an exception that has occured in cloudlog/onsite.
        /// </summary>
        /// <param name="logType">Type of Logging action (Appears like directory)</param>
        /// <param name="exception">Exception object</param>
        /// <param name="message">Message related to exception</param>
        public static void PublishException(string url, ExceptionType logType, Exception exception, object message)
        {
            // Both paths go to Log; url is never read, so exceptions are published locally
            // whatever the registry says.
            try
            {
                Log.PublishException(logType, exception, message);
            }
            catch
            {
                // If publishing under the requested logType throws, the exception is retried under
                // ExceptionType.Errors. A throw from this second call is not caught here.
                Log.PublishException(ExceptionType.Errors, exception, message);
            }
        }

        /// <summary>
        /// Reports an exception that has occured in cloudlog/onsite.
        /// </summary>
        /// <param name="logType">Type of Logging action (Appears like directory)</param>
        /// <param name="exception">Exception object</param>
        /// <param name="message">Message related to exception</param>
        public static void PublishException(ExceptionType logType, Exception exception, object message)
        {
            try
            {
                // The catch below repeats the Errors fallback, so a failure of the inner fallback
                // gets one more attempt. A throw from that attempt still reaches the caller.
                PublishException(PreferredServerUrl, logType, exception, message);
            }
            catch (Exception)
            {
                Log.PublishException(ExceptionType.Errors, exception, message);
            }
        }
        #endregion

        #region Track methods

        /// <summary>
        /// This is read once, when the class is first initialised. Its value replaces the %APPNAME%
        /// prefix, so metric names depend on the host executable's name.
        /// </summary>
        private static string ProcessName { get; set; } = Process.GetCurrentProcess().ProcessName;

        /// <summary>
        /// Tracks UX counters
        /// </summary>
        /// <param name="nType">Event Type</param>
        public static void TrackEvent(EventType nType)
        {
            TrackEventInternal(nType);
        }

        /// <summary>
        /// Tracks UX counters
        /// </summary>
        /// <param name="nType">Event Type</param>
        /// <param name="dtEventDateTime">Event Date Time</param>
        public static void TrackEvent(EventType nType, DateTime dtEventDateTime)
        {
            TrackEventInternal(nType, dtEventDateTime);
        }

        /// <summary>
        /// Tracks performance
        /// </summary>
        /// <param name="nType">Performance metric type</param>
        /// <param name="dblMeasurement">Performance value</param>
        public static void TrackPerformance(PerformanceMetric nType, double dblMeasurement)
        {
            // For ApplicationStartupTime the event name is "startupTime" and the metric name is
            // "%APPNAME%startupTime". Types with no mapping, such as FileSaveTime and
            // PluginLoadTime, give null for both, and are skipped.
            string sEventName = GetEventNameFromType(nType);
            string sMetricName = GetMetricNameFromType(nType);
            // Only the dictionary key is expanded here. A process named "client" gives the key
            // "clientstartupTime", while sMetricName keeps the raw prefix.
            string sCustomMetricName = GetCustomMetricNameFromMetricName(sMetricName);
            TrackPerformance(PreferredServerUrl,
                             sEventName,
                             sMetricName,
                             new Dictionary<string, double>() { { sCustomMetricName ?? string.Empty, dblMeasurement } },
                             null);
        }

        /// <summary>
        /// Tracks performance
        /// </summary>
        /// <param name="nType">Performance metric type</param>
        /// <param name="dblMeasurement">Performance value</param>
        public static void TrackPerformance(PerformanceMetric nType, Dictionary<string, double> dblMeasurement)
        {
            string sEventName = GetEventNameFromType(nType);
            string sMetricName = GetMetricNameFromType(nType);
            // The caller's dictionary keys are passed through unchanged, with no %APPNAME%
            // expansion.
            TrackPerformance(PreferredServerUrl, sEventName, sMetricName, dblMeasurement, null);
        }

        #endregion

        #region private methods
        /// <summary>
        /// Tracks UX counters
        /// </summary>
        /// <param name="value">Event Type</param>
        /// <param name="dtEventDateTime">Event Date Time</param>
        private static void TrackEventInternal(EventType nType, DateTime? dtEventDateTime = null)
        {
            try
            {
                // A null dictionary means no timestamp property. When a time is supplied, it is
                // normalised to UTC and written in round-trip "o" format.
                Dictionary<string, string> dictProperties = (dtEventDateTime == null) ? null : new Dictionary<string, string>()
                {
                    { "eventTimeStamp", dtEventDateTime.Value.ToSafeUniversalTime().ToZuluTime() }
                };

                // Every event is recorded as a single measurement with the value 1, keyed by its
                // unexpanded metric name.
                TrackPerformance(PreferredServerUrl,
                                 GetEventNameFromType(nType),
                                 GetMetricNameFromType(nType),
                                 1,
                                 dictProperties);
            }
            catch
            {
                //Ignore tracking exceptions
            }
        }

        /// <summary>
        /// Tracks UX counters
        /// </summary>
        /// <param name="value">Event Type</param>
        /// <param name="dblMeasurement">Measurement value</param>
        private static void TrackPerformance(string sServerUrl, string sEventName, string sMetricName, double dblMeasurement, IReadOnlyDictionary<string, string> dictProperties)
        {
            // Wraps a single value in a dictionary keyed by the metric name, so both
            // TrackPerformance overloads share one body.
            TrackPerformance(sServerUrl, sEventName, sMetricName, new Dictionary<string, double>() { { sMetricName, dblMeasurement } }, dictProperties);
        }

        /// <summary>
        /// Tracks UX counters
        /// </summary>
        /// <param name="value">Event Type</param>
        /// <param name="dblMeasurement">Measurement value</param>
        private static void TrackPerformance(string sServerUrl, string sEventName, string sMetricName, Dictionary<string, double> dblMeasurement, IReadOnlyDictionary<string, string> dictProperties)
        {
            try
            {
                // Tracking is gated by the same registry check as logging. Exceptions are
                // swallowed so that metrics can never break the caller.
                if (IsCloudLoggingAllowed(sServerUrl))
                {
                    if (!string.IsNullOrEmpty(sEventName) && !string.IsNullOrEmpty(sMetricName))
                    {
                        // The metric name is expanded before it is sent; the measurement
                        // dictionary keeps the keys its caller gave.
                        if (sMetricName.StartsWith("%APPNAME%"))
                        {
                            sMetricName = sMetricName.Replace("%APPNAME%", ProcessName);
                        }
                        CloudLog.TrackEvent(sEventName, sMetricName, dblMeasurement, dictProperties);
                    }
                }
            }
            catch
            {
                //Ignore tracking exceptions
            }
        }

        /// <summary>
        /// Get event name based on the Performance metric type
        /// </summary>
        /// <param name="nMetricType">Metric Type</param>
        /// <returns>Event Name</returns>
        private static string GetEventNameFromType(PerformanceMetric nMetricType)
        {
            // Only ApplicationStartupTime has its own event name; every other type reuses its
            // metric name, which may be null.
            switch (nMetricType)
            {
                case PerformanceMetric.ApplicationStartupTime:
                    return "startupTime";
                default:
                    return GetMetricNameFromType(nMetricType);
            }
        }

        /// <summary>
        /// Get event name based on the event type
        /// </summary>
        /// <param name="nEventType">Event Type</param>
        /// <returns>Event Name</returns>
        private static string GetEventNameFromType(EventType nEventType)
        {
            // ApplicationShutdown maps to "appShutdown"; every other event reuses its metric name.
            switch (nEventType)
            {
                case EventType.ApplicationShutdown:
                    return "appShutdown";
                default:
                    return GetMetricNameFromType(nEventType);
            }
        }

        /// <summary>
        /// Get metric name based on the metric type
        /// </summary>
        /// <param name="nMetricType">Metric Type</param>
        /// <returns>Metric name</returns>
        private static string GetMetricNameFromType(PerformanceMetric nMetricType)
        {
            switch (nMetricType)
            {
                case PerformanceMetric.ApplicationStartupTime:
                    return "%APPNAME%startupTime";
                case PerformanceMetric.FileOpenTime:
                    return "webFileOpenTime";
                case PerformanceMetric.WorkPaneLoadTime:
                    return "workPaneLoadTime";
                case PerformanceMetric.MBS:
                    return "MBSshutDown";
                default:
                    // A null return makes TrackPerformance skip the type, because both names must
                    // be non-empty.
                    return null;
            }
        }

        /// <summary>
        /// Get metric name based on the metric type
        /// </summary>
        /// <param name="nMetricType">Metric Type</param>
        /// <returns>Metric name</returns>
        private static string GetCustomMetricNameFromMetricName(string sMetricName)
        {
            // A null check is needed because unmapped metric types give null; null is returned
            // unchanged.
            if (sMetricName != null && sMetricName.StartsWith("%APPNAME%"))
            {
                return sMetricName.Replace("%APPNAME%", ProcessName);
            }

            return sMetricName;
        }

        /// <summary>
        /// Get metric name based on the event type
        /// </summary>
        /// <param name="nEventType">Event Type</param>
        /// <returns>Metric Name</returns>
        private static string GetMetricNameFromType(EventType nEventType)
        {
            switch (nEventType)
            {
                case EventType.WorkAgentRestart:
                    return "workAgentRestart";
                case EventType.ApplicationShutdown:
                    return "%APPNAME%shutdown";
                default:
                    break;
            }

            // Unmapped event types give null, so TrackPerformance skips them.
            return null;
        }

        /// <summary>
        /// Queries the registry to check whether cloud logging is enabled
        /// </summary>
        /// <param name="url">endpoint the message is meant for</param>
        /// <returns>true if cloud logging is enabled in the registry else false</returns>
        private static bool IsCloudLoggingAllowed(string url)
        {
            // Note: 0 means there is a registry key found and "EnableCloudLogFiltering" exists and has been set to 0
            return RegistryHandler.GetDWORDValue("Software\\weldaVo\\Work\\10.0\\Client\\", "EnableCloudLogFiltering", 1) == 0;
        }

        /// <summary>
        /// Extracts the host information from the email
        /// </summary>
        /// <param name="email">Email string</param>
        /// <returns>Email domain</returns>
        private static string GetDomainFromEmail(string email)
        {
            try
            {
                // The MailAddress constructor throws on null, empty or badly formed input; those
                // cases return an empty string instead.
                return new System.Net.Mail.MailAddress(email).Host;
            }
            catch (Exception innerException)
            {
                Log.Debug("Catched and ignored an exception", innerException);
                return string.Empty;
            }
        }

        const string CUSTOM_PROPERTY_CUSTOMER_ID = "CustomerId";
        const string CUSTOM_PROPERTY_EMAIL_DOMAIN = "EmailDomain";
        const string CUSTOM_PROPERTY_ARCHITECTURE = "Architecture";

        /// <summary>
        /// Sets up WProd specific properties in cloudlog
        /// </summary>
        private static void SetupProperties()
        {
            // This sets a process-wide log4net global property, so every later log event carries
            // it, not only those from this class.
            log4net.GlobalContext.Properties[CUSTOM_PROPERTY_ARCHITECTURE] = NativeMethods.GetProcessArchitecture();
        }

        /// <summary>
        /// This field is never reassigned in this class, so all default-url overloads pass an empty
        /// string.
        /// </summary>
        static string PreferredServerUrl = string.Empty;

        #endregion
    }

    /// <summary>
    /// Event type enumeration for usage with client UX counters
    /// </summary>
    public enum EventType
    {
        WorkAgentRestart,
        ApplicationShutdown
    }

    /// <summary>
    /// Performance metric type for usage with performance counters
    /// </summary>
    public enum PerformanceMetric
    {
        ApplicationStartupTime,
        FileOpenTime,
        FileSaveTime,
        PluginLoadTime,
        WorkPaneLoadTime,
        MBS
    }
}
