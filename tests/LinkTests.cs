/*
 * End-to-end tests of link routing: each test runs MyProgram.Execute in process with "/I" and a
 * link while a named pipe server listens under the name the link should reach, then decodes the
 * JSON that arrived. Run starts listening before Execute and gives the connection one second to
 * appear, so json is null when nothing was sent. Receive also checks that the result was 0 and
 * that the message names its own type. The cases cover display phases, autoupdate news and
 * requests, links that must send nothing, and the -1 result when no server listens.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Xunit;
using iwa;

// The tests share fixed pipe names, the registry, the log file and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iwa.Tests
{
    public class LinkTests
    {
        private const string StatusReport = WConstants.WorkAgent.PIPENAME_STATUSREPORT;
        private const string AutoUpdate = WConstants.WorkAgent.PIPENAME_AUTOUPDATE;
        private const string UpdateManager = WConstants.AutoUpdate.PIPENAME_UPDATEMANAGER;

        /// <summary>
        /// Runs iwa with the arguments while a server listens on the pipe; json is what it
        /// received, or null.
        /// </summary>
        private static long Run(string pipeName, out string json, params string[] args)
        {
            // A single server instance opened for asynchronous use, so the wait for a client is
            // already pending while Execute runs on this thread and connects.
            using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                Task connected = server.WaitForConnectionAsync();
                long result = MyProgram.Execute(args);
                // ReadToEnd returns once the client has closed its end. No connection within a
                // second means nothing was sent.
                json = connected.Wait(1000) ? new StreamReader(server).ReadToEnd() : null;
                return result;
            }
        }

        private static T Receive<T>(string pipeName, string link) where T : WIPCMessageBase
        {
            Assert.Equal(0, Run(pipeName, out string json, "/I", link));
            var message = WJsonConvert.FromJsonString<T>(json);
            // The JSON names its message type, so a message of another type that happens to
            // deserialize still fails here.
            Assert.Equal("weldaVo.iwObjects." + typeof(T).Name, message.TypeFullName);
            return message;
        }

        [Fact]
        public void StartTakesTheLastLinkWithSwitchesInAnyCase()
        {
            // Switches match in any case and /extra is passed over. The last link after /I wins,
            // even with blanks around it and an upper-case host, so the second text arrives.
            Assert.Equal(0, Run(StatusReport, out string json, "/i", "iwa://display?text=first", "/extra", "/I", " iwa://DISPLAY?text=second "));
            Assert.Equal("second", WJsonConvert.FromJsonString<WIPCActivityBegin>(json).Description);
            // A switch with no link sends nothing and returns -1.
            Assert.Equal(-1, Run(StatusReport, out json, "/DEBUGGER"));
            Assert.Null(json);
        }

        [Fact]
        public void DisplayBeginSendsTextAndDetails()
        {
            // Both %20 and + decode to a space, and the details follow the text on a new line.
            var message = Receive<WIPCActivityBegin>(StatusReport, "iwa://display?text=Hello%20there&details=line+two");
            Assert.Equal("Hello there" + Environment.NewLine + "line two", message.Description);
        }

        [Fact]
        public void DisplayCountingEndAndError()
        {
            var counting = Receive<WIPCActivityCounting>(StatusReport, "iwa://display?current_count=3&total_count=10&phase=counting");
            Assert.Equal(3, counting.CurrentCount);
            Assert.Equal(10, counting.TotalCount);
            Assert.Equal("Done", Receive<WIPCActivityEnd>(StatusReport, "iwa://display?phase=END&text=Done").ResultDescription);
            // With an error, the end phase sends an error message built from error and details,
            // and the text is dropped.
            var error = Receive<WIPCActivityError>(StatusReport, "iwa://display?phase=end&text=ignored&error=Failed&details=disk");
            Assert.Equal("Failed" + Environment.NewLine + "disk", error.ErrorDescription);
        }

        [Fact]
        public void AutoUpdateNewsGoToTheWorkAgent()
        {
            // TRUE counts as true; with no file parameter Data is null.
            var installed = Receive<WIPCUpdateInstalled>(AutoUpdate, "iwa://autoupdate/update_installed?restart_machine=TRUE");
            Assert.True(installed.RestartMachine);
            Assert.Null(installed.Data);
            Assert.Equal(WIPCActivityType.UpdateInstalled, installed.ActivityType);
            // Only "true" sets a flag, so yes leaves RestartMachine false.
            var unattended = Receive<WIPCUnattendedUpdateInstalled>(AutoUpdate, "iwa://autoupdate/unattended_update_installed?restart_machine=yes&user_requested=true");
            Assert.False(unattended.RestartMachine);
            Assert.True(unattended.UserRequested);
            Assert.Equal(WIPCActivityType.Download, Receive<WIPCDownloadingUpdate>(AutoUpdate, "iwa://autoupdate/downloading_update").ActivityType);
            Assert.Equal(WIPCActivityType.InstallingUpdate, Receive<WIPCInstallingUpdate>(AutoUpdate, "iwa://autoupdate/installing_update").ActivityType);
        }

        [Fact]
        public void UpdateCheckedAndDownloadedCarryTheError()
        {
            // The action form of a link with no path, and the path form.
            var failed = Receive<WIPCUpdateChecked>(AutoUpdate, "iwa://autoupdate?action=check_for_update&phase=end&error=offline").Data;
            Assert.False(failed.Result);
            Assert.Equal("offline", failed.Error);
            // Without an error, the same end phase reports success.
            Assert.True(Receive<WIPCUpdateChecked>(AutoUpdate, "iwa://autoupdate/check_for_update?phase=end").Data.Result);
            // update_downloaded needs no phase, and %20 in the error is decoded.
            var downloaded = Receive<WIPCUpdateDownloaded>(AutoUpdate, "iwa://autoupdate/update_downloaded?error=disk%20full").Data;
            Assert.False(downloaded.Result);
            Assert.Equal("disk full", downloaded.Error);
        }

        [Fact]
        public void UpdateAvailableIsReadFromTheFile()
        {
            // GetTempFileName creates an empty file, which is filled with channel JSON here; the
            // finally block deletes it even when an assert fails.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"update_channels\":{\"selected_channel\":\"beta\",\"channels\":[{\"id\":\"beta\",\"description\":\"Beta\",\"what_is_new\":\"fixes\"}],\"autodownload\":true}}");
            try
            {
                // The path is escaped so it reaches the router as one query value.
                var channels = Receive<WIPCUpdateAvailable>(AutoUpdate, "iwa://autoupdate/update_available?file=" + Uri.EscapeDataString(file)).Data.UpdateChannels;
                Assert.Equal("beta", channels.SelectedChannel);
                Assert.Equal("fixes", channels.Channels[0].WhatIsNew);
                Assert.True(channels.AutoDownload);
                Assert.Equal("Beta", Receive<WIPCUpdateInstalled>(AutoUpdate, "iwa://autoupdate/update_installed?file=" + file).Data.UpdateChannels.Channels[0].Description);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PromptCarriesMessageLinkAndButtons()
        {
            // The action link is itself an iwa link, percent-encoded so its :// and / stay inside
            // one value; it arrives decoded in IWLOnOK.
            var prompt = Receive<WIPCPromptRequest>(AutoUpdate, "iwa://autoupdate/prompt?message=Restart%3F&action_link=iwa%3A%2F%2Fautoupdate%2Finstall_update&buttons=2");
            Assert.Equal("Restart?", prompt.MessageText);
            Assert.Equal("iwa://autoupdate/install_update", prompt.IWLOnOK);
            Assert.Equal(2, prompt.Buttons);
            Assert.Equal(0, Receive<WIPCPromptRequest>(AutoUpdate, "iwa://autoupdate/prompt?message=M").Buttons);
        }

        [Fact]
        public void RequestsGoToTheUpdateManager()
        {
            // Requests arrive on the Update Manager's pipe, not the Work Agent's, and their type
            // names carry the lanvoRix namespace.
            Assert.Equal(0, Run(UpdateManager, out string json, "/I", "iwa://autoupdate/install_update?update_channel=beta"));
            var install = WJsonConvert.FromJsonString<WIPCInstallUpdateMessage>(json);
            Assert.Equal("lanvoRix.WIPCInstallUpdateMessage", install.TypeFullName);
            Assert.Equal("beta", install.ChannelId);

            // The link has no // after the scheme and still routes; True counts as true.
            Assert.Equal(0, Run(UpdateManager, out json, "/I", "iwa:autoupdate/settings_changed?update_channel=stable&auto_download=True"));
            var settings = WJsonConvert.FromJsonString<WIPCUpdateManagerSettingsChangedMessage>(json);
            Assert.Equal("stable", settings.UpdateChannelId);
            Assert.True(settings.AutoDownloadUpdate);

            // check_for_update without phase=end is a request, and user_requested=true turns it
            // into the manual one. Only the type name is checked, as a substring of the JSON.
            Assert.Equal(0, Run(UpdateManager, out json, "/I", "iwa://autoupdate/check_for_update"));
            Assert.Contains("\"lanvoRix.WIPCCheckForUpdateMessage\"", json);
            Assert.Equal(0, Run(UpdateManager, out json, "/I", "iwa://autoupdate/check_for_update?user_requested=true"));
            Assert.Contains("\"lanvoRix.WIPCCheckForUpdateManualMessage\"", json);
        }

        /// <summary>
        /// Each link must fail before a message goes out: an unknown or missing action,
        /// update_available with no file, another host, another scheme or none, an unknown phase,
        /// or a count that is not a number or is missing.
        /// </summary>
        [Theory]
        [InlineData(AutoUpdate, "iwa://autoupdate/no_such_action")]
        [InlineData(AutoUpdate, "iwa://autoupdate")]
        [InlineData(AutoUpdate, "iwa://autoupdate/update_available")]
        [InlineData(StatusReport, "iwa://elsewhere?text=x")]
        [InlineData(StatusReport, "http://display?text=x")]
        [InlineData(StatusReport, "display?text=x")]
        [InlineData(StatusReport, "iwa://display?phase=later")]
        [InlineData(StatusReport, "iwa://display?phase=counting&current_count=x&total_count=2")]
        [InlineData(StatusReport, "iwa://display?phase=counting&total_count=2")]
        public void BadLinkSendsNothing(string pipeName, string link)
        {
            Assert.Equal(-1, Run(pipeName, out string json, "/I", link));
            Assert.Null(json);
        }

        [Fact]
        public void NoServiceListening()
        {
            // With no server listening, both a Work Agent send and an Update Manager request
            // return -1.
            Assert.Equal(-1, MyProgram.Execute(new[] { "/I", "iwa://display?text=x" }));
            Assert.Equal(-1, MyProgram.Execute(new[] { "/I", "iwa://autoupdate/install_update?update_channel=beta" }));
        }
    }
}
