using System;
using System.Globalization;

namespace iwa
{
    /// <summary>
    /// Routes iwa://display links to the Work Agent's status report pipe, one activity message
    /// for each phase.
    /// </summary>
    public class DisplayIPCRouter : WIPCRouterBase
    {
        protected override long Execute()
        {
            // A link with no phase begins an activity.
            string phase = Query[WConstants.IWA.QUERY_NAME_PHASE] ?? WConstants.IWA.QUERY_VALUE_BEGIN;
            switch (phase.ToLowerInvariant())
            {
                case WConstants.IWA.QUERY_VALUE_BEGIN:
                    return Send(WConstants.WorkAgent.PIPENAME_STATUSREPORT, new WIPCActivityBegin
                    {
                        Description = Describe(Query[WConstants.IWA.QUERY_NAME_TEXT])
                    });
                case WConstants.IWA.QUERY_VALUE_COUNTING:
                    // A missing or bad number throws, which IWAHandler turns into a -1 result.
                    return Send(WConstants.WorkAgent.PIPENAME_STATUSREPORT, new WIPCActivityCounting
                    {
                        CurrentCount = int.Parse(Query[WConstants.IWA.QUERY_NAME_CURRENT_COUNT], CultureInfo.InvariantCulture),
                        TotalCount = int.Parse(Query[WConstants.IWA.QUERY_NAME_TOTAL_COUNT], CultureInfo.InvariantCulture)
                    });
                case WConstants.IWA.QUERY_VALUE_END:
                    string error = Query[WConstants.IWA.QUERY_NAME_ERROR];
                    if (error != null)
                    {
                        return Send(WConstants.WorkAgent.PIPENAME_STATUSREPORT, new WIPCActivityError { ErrorDescription = Describe(error) });
                    }
                    return Send(WConstants.WorkAgent.PIPENAME_STATUSREPORT, new WIPCActivityEnd
                    {
                        ResultDescription = Describe(Query[WConstants.IWA.QUERY_NAME_TEXT])
                    });
                default:
                    throw new ArgumentOutOfRangeException("not supported display phase: " + phase);
            }
        }

        /// <summary>
        /// The text, followed by a line break and the details when the link gives them.
        /// </summary>
        private string Describe(string text)
        {
            string details = Query[WConstants.IWA.QUERY_NAME_DETAILS];
            return details == null ? text : text + Environment.NewLine + details;
        }
    }
}
