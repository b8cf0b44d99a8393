/*
 * Forwards log4net events to Application Insights as trace telemetry. ActivateOptions must run
 * first. It builds a TelemetryClient from InstrumentationKey, choosing one of two
 * connection-string templates. It also stamps the client context with a role instance read from
 * the current user's registry and a domain-derived node name. Append then turns each event into a
 * trace: it copies the event's properties, maps its level to a SeverityLevel and renders its text
 * through the required layout. Errors during setup or sending are written to
 * System.Diagnostics.Trace rather than thrown.
 */
using log4net.Appender;
using log4net.Core;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace weldaVo.Log4NetAppender
{
    public class ApplicationInsightsAppender : AppenderSkeleton
    {
        private const string KEY_LOGGER = @"Software\weldaVo\Work\10.0\Client\Logger";
        private const string VALUE_CLOUD_ROLEINSTANCE = "CloudRoleInstance";
        /// <summary>
        /// Both templates take the instrumentation key as argument {0} and differ only in their
        /// ApplicationId part.
        /// </summary>
        private const string ProdConnectionStringTemplate = "InstrumentationKey={0};IngestionEndpoint=https://northcentralus-0.in.applicationinsights.azure.com/;LiveEndpoint=https://northcentralus.livediagnostics.monitor.azure.com/;ApplicationId=<PROD_APPLICATION_ID>";
        private const string DevConnectionStringTemplate = "InstrumentationKey={0};IngestionEndpoint=https://northcentralus-0.in.applicationinsights.azure.com/;LiveEndpoint=https://northcentralus.livediagnostics.monitor.azure.com/;ApplicationId=<DEV_APPLICATION_ID>";

        /// <summary>
        /// Stays null until ActivateOptions succeeds with a non-empty key; Append and Flush treat
        /// null as logging being off.
        /// </summary>
        private TelemetryClient Client { get; set; }

        public string InstrumentationKey { get; set; }

        /// <summary>
        /// log4net reports an error and skips appending when no layout is configured, because
        /// Append formats its text through RenderLoggingEvent.
        /// </summary>
        protected override bool RequiresLayout => true;

        public override void ActivateOptions()
        {
            base.ActivateOptions();

            try
            {
                // With an empty or missing key no client is built, so every event is dropped.
                if (!string.IsNullOrEmpty(InstrumentationKey))
                {
                    var config = TelemetryConfiguration.CreateDefault();
                    config.ConnectionString = GetConnectionString(InstrumentationKey);

                    Client = new TelemetryClient(config);
                    // An exception after the client is assigned leaves Client set but with part of
                    // its context unfilled.
                    Client.Context.Cloud.RoleInstance = GetRoleInstance();

                    var nodeName = GetDomainName();
                    Client.Context.User.AccountId = nodeName;
                    Client.Context.GetInternalContext().NodeName = nodeName;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public override bool Flush(int millisecondsTimeout)
        {
            Client?.Flush();
            return true;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            if (loggingEvent is null)
            {
                throw new ArgumentNullException(nameof(loggingEvent));
            }

            if (Client is null)
            {
                // No client means activation never produced one, so the event is dropped without
                // error.
                return;
            }

            try
            {
                var properties = new Dictionary<string, string>();

                var logProperties = loggingEvent.GetProperties();

                if (logProperties is not null)
                {
                    foreach (var key in logProperties.GetKeys())
                    {
                        // Keys starting with log4net, in any letter case, are the framework's own
                        // properties and are not sent; null values are skipped too.
                        if (string.IsNullOrEmpty(key) || key.StartsWith("log4net", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        var value = logProperties[key];
                        if (value is not null)
                        {
                            properties.Add(key, value.ToString());
                        }
                    }
                }

                var severityLevel = MapSeverityLevel(loggingEvent.Level);
                var text = string.Empty;

                // An exception takes priority: the trace text becomes its type and message, for
                // example "System.InvalidOperationException: Sequence contains no elements".
                if (loggingEvent.ExceptionObject is not null)
                {
                    text = $"{loggingEvent.ExceptionObject.GetType()}: {loggingEvent.ExceptionObject.Message}";

                    if (loggingEvent.RenderedMessage is not null)
                    {
                        // The rendered message takes the place of a context property named "Message".
                        properties["Message"] = RenderLoggingEvent(loggingEvent);
                    }
                }
                else if (loggingEvent.RenderedMessage is not null)
                {
                    text = RenderLoggingEvent(loggingEvent);
                }

                // A null level yields no severity, so the overload without one is used.
                if (severityLevel.HasValue)
                {
                    Client.TrackTrace(text, severityLevel.Value, properties);
                }
                else
                {
                    Client.TrackTrace(text, properties);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the logger key under the current user read-only. Returns an empty string when the
        /// key is missing or reading fails, and null when the key exists without the value.
        /// </summary>
        private static string GetRoleInstance()
        {
            var keyValue = string.Empty;
            try
            {
                using var baseKey = Registry.CurrentUser.OpenSubKey(KEY_LOGGER, false);
                if (baseKey is not null)
                {
                    keyValue = baseKey.GetValue(VALUE_CLOUD_ROLEINSTANCE, null)?.ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return keyValue;
        }

        /// <summary>
        /// Prefers the machine's IP domain name and falls back to the user's domain name when that
        /// is empty or cannot be read.
        /// </summary>
        private static string GetDomainName()
        {
            var nodeName = string.Empty;
            try
            {
                nodeName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            if (string.IsNullOrEmpty(nodeName))
            {
                nodeName = Environment.UserDomainName;
            }

            return nodeName;
        }

        /// <summary>
        /// Maps log4net level values by range: below Info is Verbose, Info up to Warn is
        /// Information, Warn up to Error is Warning, Error up to Severe is Error, and Severe or
        /// above, including Fatal, is Critical. For example, Notice lies between Info and Warn and
        /// becomes Information.
        /// </summary>
        private static SeverityLevel? MapSeverityLevel(Level loggingEventLevel)
        {
            if (loggingEventLevel is null)
            {
                return null;
            }

            if (loggingEventLevel.Value < Level.Info.Value)
            {
                return SeverityLevel.Verbose;
            }
            else if (loggingEventLevel.Value < Level.Warn.Value)
            {
                return SeverityLevel.Information;
            }
            else if (loggingEventLevel.Value < Level.Error.Value)
            {
                return SeverityLevel.Warning;
            }
            else if (loggingEventLevel.Value < Level.Severe.Value)
            {
                return SeverityLevel.Error;
            }
            else
            {
                return SeverityLevel.Critical;
            }
        }

        /// <summary>
        /// Uses the production template only on an exact, case-sensitive match with the production
        /// key literal; any other key gets the development template.
        /// </summary>
        private static string GetConnectionString(string instrumentationKey)
        {
            if (instrumentationKey.Equals("<PROD_INSTRUMENTATION_KEY>"))
            {
                return string.Format(ProdConnectionStringTemplate, instrumentationKey);
            }
            else
            {
                return string.Format(DevConnectionStringTemplate, instrumentationKey);
            }
        }
    }
}
