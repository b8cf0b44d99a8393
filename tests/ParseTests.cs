/*
 * Unit tests that pin how the command-line, query-string, JSON and date helpers parse and format
 * values; each test builds its own instances, so no state carries over between them.
 */
using System;
using Xunit;
using lanvoRix;

namespace iwa.Tests
{
    public class ParseTests
    {
        [Fact]
        public void CommandLineSwitches()
        {
            var args = new WCmdLineArgs();
            // The padded value after /I must come back trimmed.
            Assert.True(args.Parse(new[] { "/Debugger", "/I", " iwa://display " }));
            Assert.True(args.Debugger);
            Assert.Equal("iwa://display", args.IWA);
            // A switch that expects a value fails when none follows, and a bare value with no
            // switch also fails.
            Assert.False(new WCmdLineArgs().Parse(new[] { "/I" }));
            Assert.False(new WCmdLineArgs().Parse(new[] { "iwa://display" }));
        }

        [Fact]
        public void QueryDecodesNamesInAnyCase()
        {
            var query = new IWAQuery();
            // "Text" and a later "text" share one key regardless of case, and the last one wins. A
            // name with no '=' maps to an empty string, and percent-escapes decode as UTF-8.
            query.Parse("?Text=a%26b+c&empty=&flag&sign=%E2%82%AC&text=last");
            Assert.Equal("last", query["TEXT"]);
            Assert.Equal(string.Empty, query["empty"]);
            Assert.Equal(string.Empty, query["flag"]);
            Assert.Equal("\u20ac", query["sign"]);
            Assert.Null(query["missing"]);
            // A fresh query is needed because "text" above was overwritten by "last"; here %26
            // decodes to '&' only after splitting, and '+' becomes a space.
            query = new IWAQuery();
            query.Parse("?text=a%26b+c");
            Assert.Equal("a&b c", query["text"]);
        }

        [Fact]
        public void JsonRoundTrip()
        {
            var prompt = new WIPCPromptRequest { MessageText = "Restart?", Buttons = 2 };
            string json = WJsonConvert.ToJsonString(prompt);
            Assert.Contains("\"type_full_name\":\"weldaVo.iwObjects.WIPCPromptRequest\"", json);
            Assert.DoesNotContain("\0", json);
            var back = (WIPCPromptRequest)WJsonConvert.FromJsonString(typeof(WIPCPromptRequest), json);
            Assert.Equal("Restart?", back.MessageText);
            // ActivityType was never set in the initializer, so it comes from the type itself.
            Assert.Equal(WIPCActivityType.Prompt, back.ActivityType);
            Assert.Equal(prompt.SenderProcId, WJsonConvert.FromJsonString<WIPCPromptRequest>(json).SenderProcId);
            // Whitespace-only input yields null instead of throwing.
            Assert.Null(WJsonConvert.FromJsonString<WIPCPromptRequest>(" "));
            // A result_description that was never set is left out of the JSON.
            Assert.DoesNotContain("result_description", WJsonConvert.ToJsonString(new WIPCActivityEnd()));
        }

        [Fact]
        public void DatesAreWrittenAsUtc()
        {
            var utc = new DateTime(2020, 1, 2, 3, 4, 5, 6, DateTimeKind.Utc);
            Assert.Equal("2020-01-02T03:04:05.006Z", WJsonConvert.SerializeDateTime(utc));
            // Local time is converted to UTC before formatting, so both calls give the same text.
            Assert.Equal("2020-01-02T03:04:05.006Z", WJsonConvert.SerializeDateTime(utc.ToLocalTime()));
            Assert.Null(WJsonConvert.SerializeDateTime(null));
            Assert.Null(WJsonConvert.SerializeDateTime(DateTime.MinValue));
            Assert.Null(WJsonConvert.SerializeDateTime(new DateTime(1753, 1, 1)));
            // An earlier UTC date is still written, so the null cases above are specific values,
            // not a lower bound.
            Assert.Equal("1700-01-02T03:04:05.006Z", WJsonConvert.SerializeDateTime(new DateTime(1700, 1, 2, 3, 4, 5, 6, DateTimeKind.Utc)));
            Assert.Equal(utc, WJsonConvert.DeserializeDateTime("2020-01-02T03:04:05.006Z").ToUniversalTime());
            // A string with no zone is read as UTC, and its missing milliseconds are zero.
            Assert.Equal(utc.AddMilliseconds(-6), WJsonConvert.DeserializeDateTime("2020-01-02 03:04:05").ToUniversalTime());
            Assert.Equal(DateTime.MinValue, WJsonConvert.DeserializeDateTime("not a date"));

            var unspecified = new DateTime(2020, 1, 2, 3, 4, 5);
            // Unspecified kind is taken as already UTC (no shift), and ToZuluTime writes seven
            // fractional digits, not three.
            Assert.Equal("2020-01-02T03:04:05.0000000Z", unspecified.ToSafeUniversalTime().ToZuluTime());
            Assert.Equal(utc, utc.ToLocalTime().ToSafeUniversalTime());
        }
    }
}
