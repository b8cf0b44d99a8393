namespace lanvoRix
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using log4net;
    using log4net.Core;

    /// <summary>
    /// Cloud log: writes through the log4net logger named CloudLog, whose appenders send the
    /// entries to the cloud.
    /// </summary>
    public static class CloudLog
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CloudLog).Assembly, "CloudLog");

        /// <param name="keepLocalCopy">If true the message is also written to the local log.</param>
        public static void Info(string message, bool keepLocalCopy)
        {
            Logger.Info(message);
            if (keepLocalCopy)
            {
                Log.Info(message);
            }
        }

        public static void Info(string message, Exception exception)
        {
            Logger.Info(message, exception);
        }

        /// <param name="keepLocalCopy">If true the message is also written to the local log.</param>
        public static void Warn(string message, bool keepLocalCopy)
        {
            Logger.Warn(message);
            if (keepLocalCopy)
            {
                Log.Warn(message);
            }
        }

        public static void Warn(string message, Exception exception)
        {
            Logger.Warn(message, exception);
        }

        /// <param name="keepLocalCopy">If true the message is also written to the local log.</param>
        public static void Error(string message, bool keepLocalCopy)
        {
            Logger.Error(message);
            if (keepLocalCopy)
            {
                Log.Error(message);
            }
        }

        public static void Error(string message, Exception exception)
        {
            Logger.Error(message, exception);
        }

        /// <param name="keepLocalCopy">If true the message is also written to the local log.</param>
        public static void Fatal(string message, bool keepLocalCopy)
        {
            Logger.Fatal(message);
            if (keepLocalCopy)
            {
                Log.Fatal(message);
            }
        }

        public static void Fatal(string message, Exception exception)
        {
            Logger.Fatal(message, exception);
        }

        /// <summary>
        /// Writes an Info event whose message is the event name and whose properties are the
        /// metric name, each measurement and each of the given properties.
        /// </summary>
        public static void TrackEvent(string eventName, string metricName, IDictionary<string, double> measurements, IReadOnlyDictionary<string, string> properties)
        {
            var loggingEvent = new LoggingEvent(typeof(CloudLog), Logger.Logger.Repository, Logger.Logger.Name, Level.Info, eventName, null);
            loggingEvent.Properties["MetricName"] = metricName;
            foreach (var measurement in measurements)
            {
                loggingEvent.Properties[measurement.Key] = measurement.Value.ToString(CultureInfo.InvariantCulture);
            }
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    loggingEvent.Properties[property.Key] = property.Value;
                }
            }
            Logger.Logger.Log(loggingEvent);
        }
    }
}
