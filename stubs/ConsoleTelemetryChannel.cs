// Stand-in for the Application Insights service: a telemetry channel that sends nothing over the
// network and writes each item it is given as one line on standard output instead. The
// ApplicationInsights.config beside it names it, so that TelemetryConfiguration.CreateDefault()
// of a program that has both beside it uses this channel.
using System;
using System.Linq;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;

namespace iwa.Stubs
{
    public class ConsoleTelemetryChannel : ITelemetryChannel
    {
        public bool? DeveloperMode { get; set; }

        /// <summary>
        /// Set from the connection string; never contacted.
        /// </summary>
        public string EndpointAddress { get; set; }

        /// <summary>
        /// A trace is written as "trace <severity>: <message> {name=value, ...}"; any other item
        /// by its type name.
        /// </summary>
        public void Send(ITelemetry item)
        {
            if (item is TraceTelemetry trace)
            {
                string properties = string.Join(", ", trace.Properties.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
                Console.WriteLine("trace {0}: {1} {{{2}}}", trace.SeverityLevel, trace.Message, properties);
            }
            else
            {
                Console.WriteLine(item.GetType().Name);
            }
        }

        public void Flush()
        {
        }

        public void Dispose()
        {
        }
    }
}
