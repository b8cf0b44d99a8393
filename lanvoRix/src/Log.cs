// log4net reads its configuration (the <log4net> section of the application's .config file)
// when this assembly first asks for a logger.
[assembly: log4net.Config.XmlConfigurator]

namespace lanvoRix
{
    using System;
    using System.Runtime.CompilerServices;
    using log4net;

    /// <summary>
    /// Local log: a static wrapper of log4net, writing to the appenders of the root logger.
    /// </summary>
    public static class Log
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Log));

        public static void Debug(string message, Exception exception)
        {
            Logger.Debug(message, exception);
        }

        public static void Info(string message)
        {
            Logger.Info(message);
        }

        public static void Info(string message, Exception exception)
        {
            Logger.Info(message, exception);
        }

        public static void Warn(string message)
        {
            Logger.Warn(message);
        }

        public static void Warn(string message, Exception exception)
        {
            Logger.Warn(message, exception);
        }

        public static void Error(string message)
        {
            Logger.Error(message);
        }

        public static void Error(string message, Exception exception)
        {
            Logger.Error(message, exception);
        }

        public static void Fatal(string message)
        {
            Logger.Fatal(message);
        }

        public static void Fatal(string message, Exception exception)
        {
            Logger.Fatal(message, exception);
        }

        /// <summary>
        /// Reports an exception as an error, with its type of logging action in front of the message.
        /// </summary>
        public static void PublishException(ExceptionType logType, Exception exception, object message)
        {
            Logger.Error(string.Format("[{0}] {1}", logType, message), exception);
        }

        /// <summary>
        /// Reports an exception as an error, with its type of logging action and its source in front of the message.
        /// </summary>
        public static void PublishException(ExceptionType logType, Exception exception, object message, LogSource source)
        {
            Logger.Error(string.Format("[{0}] [{1}] {2}", logType, source, message), exception);
        }

        /// <summary>
        /// Marks the entry of the calling method.
        /// </summary>
        public static void TraceEnter([CallerMemberName] string caller = "")
        {
            Logger.Debug("Enter " + caller);
        }

        /// <summary>
        /// Marks the exit of the calling method, with its result.
        /// </summary>
        public static void TraceExit(string result, [CallerMemberName] string caller = "")
        {
            Logger.Debug(string.Format("Exit {0}: {1}", caller, result));
        }
    }

    /// <summary>
    /// Type of logging action of a published exception.
    /// </summary>
    public enum ExceptionType
    {
        Unexpected,
        Errors
    }

    /// <summary>
    /// Part of the product that publishes an exception.
    /// </summary>
    public enum LogSource
    {
        IWA_AUTOUPDATE
    }
}
