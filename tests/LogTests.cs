/*
 * Checks the local log by reading back iwa.log, and the cloud path by capturing standard output,
 * where the console telemetry channel prints each trace the Application Insights appender sends.
 * WithFiltering sets or removes the EnableCloudLogFiltering DWORD under HKEY_LOCAL_MACHINE around
 * an action and then restores it. With it at 0 the tests expect WProdCloudLog to print traces;
 * with 1 or no value they expect nothing printed. Fresh GUID markers keep each test's lines apart
 * in the shared log file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using log4net;
using log4net.Core;
using log4net.Layout;
using Microsoft.Win32;
using Xunit;
using lanvoRix;
using weldaVo.Log4NetAppender;

namespace iwa.Tests
{
    /// <summary>
    /// The log configuration is iwa.exe's; the stand-in telemetry channel prints each trace that
    /// the Application Insights appender sends on standard output.
    /// </summary>
    public class LogTests
    {
        // As WProdCloudLog names it: Mono keeps the values of each key name apart in a process.
        private const string ClientKey = @"Software\weldaVo\Work\10.0\Client\";
        private const string FilteringValue = "EnableCloudLogFiltering";

        private static string ReadLog()
        {
            // FileShare.ReadWrite lets the file open while log4net still holds it for writing.
            using (var stream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "iwa.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(stream).ReadToEnd();
            }
        }

        /// <summary>
        /// Runs the action and returns what it printed.
        /// </summary>
        private static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // SetOut affects the whole process; the finally block restores the console even when
            // the action throws.
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Runs the action with the registry value set (null: absent) and returns what it printed.
        /// </summary>
        private static string WithFiltering(int? value, Action action)
        {
            // CreateSubKey opens the key for writing and creates it when it is missing; this needs
            // write rights under HKEY_LOCAL_MACHINE.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ClientKey))
            {
                object old = key.GetValue(FilteringValue);
                try
                {
                    // Deleting first makes null mean absent; false stops DeleteValue from throwing
                    // when there is no value.
                    key.DeleteValue(FilteringValue, false);
                    if (value.HasValue)
                    {
                        key.SetValue(FilteringValue, value.Value, RegistryValueKind.DWord);
                    }
                    return Printed(action);
                }
                finally
                {
                    key.DeleteValue(FilteringValue, false);
                    if (old != null)
                    {
                        key.SetValue(FilteringValue, old, RegistryValueKind.DWord);
                    }
                }
            }
        }

        [Fact]
        public void LocalLogWritesLevelsTracesAndExceptions()
        {
            string marker = Guid.NewGuid().ToString("N");
            // CallerMemberName fills in this test method's name, which the Enter and Exit lines
            // must show.
            Log.TraceEnter();
            Log.Warn("warn " + marker);
            Log.PublishException(ExceptionType.Errors, new InvalidOperationException("boom"), "publish " + marker);
            Log.TraceExit("done " + marker);
            string log = ReadLog();
            Assert.Contains("DEBUG lanvoRix.Log - Enter LocalLogWritesLevelsTracesAndExceptions", log);
            Assert.Contains("WARN  lanvoRix.Log - warn " + marker, log);
            // The logging action type appears in brackets before the message, and the exception
            // follows on the next line.
            Assert.Contains("ERROR lanvoRix.Log - [Errors] publish " + marker + Environment.NewLine + "System.InvalidOperationException: boom", log);
            Assert.Contains("Exit LocalLogWritesLevelsTracesAndExceptions: done " + marker, log);
        }

        [Fact]
        public void CloudLogWhenFilteringIsZero()
        {
            string marker = Guid.NewGuid().ToString("N");
            string printed = WithFiltering(0, () => WProdCloudLog.Warn("cloud " + marker));
            // Exactly one trace is printed, with the process architecture as its only property.
            Assert.Equal("trace Warning: cloud " + marker + " {Architecture=" + RuntimeInformation.ProcessArchitecture + "}", printed.Trim());
            Assert.Contains("WARN  lanvoRix.Log - cloud " + marker, ReadLog());
            // With keepLocalCopy false, the entry reaches the cloud trace only.
            printed = WithFiltering(0, () => WProdCloudLog.Info("cloud only " + marker, false));
            Assert.StartsWith("trace Information: cloud only " + marker + " {", printed);
            Assert.DoesNotContain("cloud only " + marker, ReadLog());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(null)]
        public void LocalLogOtherwise(int? filtering)
        {
            string marker = Guid.NewGuid().ToString("N");
            // Nothing is printed, not even the metric, yet the fatal entry still reaches the local
            // log.
            Assert.Equal("", WithFiltering(filtering, () =>
            {
                WProdCloudLog.Fatal("local " + marker, new InvalidOperationException("boom"));
                WProdCloudLog.TrackPerformance(PerformanceMetric.FileOpenTime, 1);
            }));
            Assert.Contains("FATAL lanvoRix.Log - local " + marker, ReadLog());
        }

        [Fact]
        public void TrackingGoesToCloudLog()
        {
            // The metric name joins the process name to startupTime, and the measurement is keyed
            // by it and printed in invariant form, as 1234.5.
            string metric = Process.GetCurrentProcess().ProcessName + "startupTime";
            string printed = WithFiltering(0, () => WProdCloudLog.TrackPerformance(PerformanceMetric.ApplicationStartupTime, 1234.5));
            Assert.StartsWith("trace Information: startupTime {", printed);
            Assert.Contains("MetricName=" + metric, printed);
            Assert.Contains(metric + "=1234.5", printed);

            // The event becomes a trace named after it, with its UTC time in round-trip form and a
            // count of 1.
            printed = WithFiltering(0, () => WProdCloudLog.TrackEvent(EventType.WorkAgentRestart, new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc)));
            Assert.StartsWith("trace Information: workAgentRestart {", printed);
            Assert.Contains("eventTimeStamp=2020-01-02T03:04:05.0000000Z", printed);
            Assert.Contains("workAgentRestart=1", printed);

            // FileSaveTime prints nothing even at 0, whether given a dictionary of measurements or
            // a single value.
            Assert.Empty(WithFiltering(0, () => WProdCloudLog.TrackPerformance(PerformanceMetric.FileSaveTime, new Dictionary<string, double> { { "saved", 1 } })));
            Assert.Empty(WithFiltering(0, () => WProdCloudLog.TrackPerformance(PerformanceMetric.FileSaveTime, 1)));
        }

        private static string Append(string instrumentationKey, params LoggingEvent[] events)
        {
            var appender = new ApplicationInsightsAppender
            {
                InstrumentationKey = instrumentationKey,
                Layout = new PatternLayout("%message") { IgnoresException = false }
            };
            return Printed(() =>
            {
                // ActivateOptions also runs inside Printed, so its output is captured along with
                // the traces.
                appender.ActivateOptions();
                foreach (LoggingEvent loggingEvent in events)
                {
                    appender.DoAppend(loggingEvent);
                }
            });
        }

        private static LoggingEvent Event(Level level, string message, Exception exception = null)
        {
            // Events carry the CloudLog logger name and the repository of Log's assembly, as
            // CloudLog's own entries do.
            return new LoggingEvent(typeof(LogTests), LogManager.GetRepository(typeof(Log).Assembly), "CloudLog", level, message, exception);
        }

        [Fact]
        public void AppenderSendsTracesBySeverity()
        {
            // One event per level gives one line each: Debug maps to Verbose, Info to Information,
            // Warn to Warning, Error to Error and Fatal to Critical.
            string[] lines = Append("<PROD_INSTRUMENTATION_KEY>", Event(Level.Debug, "d"), Event(Level.Info, "i"), Event(Level.Warn, "w"), Event(Level.Error, "e"), Event(Level.Fatal, "f"))
                .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(5, lines.Length);
            Assert.StartsWith("trace Verbose: d {", lines[0]);
            Assert.StartsWith("trace Information: i {", lines[1]);
            Assert.StartsWith("trace Warning: w {", lines[2]);
            Assert.StartsWith("trace Error: e {", lines[3]);
            Assert.StartsWith("trace Critical: f {", lines[4]);
        }

        [Fact]
        public void AppenderSendsExceptionsAndProperties()
        {
            LoggingEvent withProperties = Event(Level.Info, "props");
            withProperties.Properties["Custom"] = "value";
            withProperties.Properties["log4net:Own"] = "left out";
            string printed = Append("dev key", Event(Level.Error, "it failed", new InvalidOperationException("boom")), withProperties);
            // An event with an exception is sent with the exception's text as its message, and the
            // log message goes into a Message property.
            Assert.Contains("trace Error: System.InvalidOperationException: boom {", printed);
            Assert.Contains("Message=it failed}", printed);
            Assert.Contains("Custom=value", printed);
            // Properties named with the log4net: prefix are left out; custom ones are kept.
            Assert.DoesNotContain("left out", printed);
            Assert.DoesNotContain("log4net", printed);

            // With no instrumentation key, the appender prints nothing.
            Assert.Empty(Append(null, Event(Level.Fatal, "no key")));
        }
    }
}
