// Stand-in for the Work Agent and the Update Manager service, which are other programs: it
// listens on their three named pipes and prints each message it receives as
// "<pipe name>: <json>" on standard output, until it is stopped.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using iwa;

namespace iwa.Stubs
{
    public static class WorkAgentStandIn
    {
        public static void Main()
        {
            foreach (string pipeName in new[] { WConstants.WorkAgent.PIPENAME_STATUSREPORT, WConstants.WorkAgent.PIPENAME_AUTOUPDATE, WConstants.AutoUpdate.PIPENAME_UPDATEMANAGER })
            {
                new Thread(() => Listen(pipeName)).Start();
                Console.WriteLine("listening on: " + pipeName);
            }
        }

        private static void Listen(string pipeName)
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In))
                {
                    server.WaitForConnection();
                    using (var reader = new StreamReader(server, Encoding.UTF8))
                    {
                        Console.WriteLine(pipeName + ": " + reader.ReadToEnd());
                    }
                }
            }
        }
    }
}
