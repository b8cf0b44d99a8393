/*
 * Reads the process arguments into the iwa URI given after /I and a debugger flag. Options are
 * matched case-insensitively, and unknown ones are logged and skipped.
 */
using System;
using lanvoRix;

namespace iwa
{
    public class WCmdLineArgs
    {
        public WCmdLineArgs()
        {
            Debugger = false;
        }

        /// <returns>
        /// true if success; otherwise false.
        /// </returns>
        public virtual bool Parse(string[] args)
        {
            for (int i = 0; i < args.Length; ++i)
            {
                // Upper-casing makes "/i" equal to "/I", while values and log text still use the
                // original args[i].
                string arg = args[i].ToUpperInvariant();
                // examine iwa protocol argument first
                if (arg == "/I")
                {
                    // Moves on to take the next argument as the value; if /I is the last argument,
                    // parsing fails.
                    ++i;
                    if (i == args.Length)
                    {
                        Log.Error("missing iwa input in command line arguments, abort");
                        return false;
                    }
                    // A repeated /I overwrites the earlier value, so the last one wins.
                    IWA = args[i].Trim();
                }
                else if (arg == "/DEBUGGER")
                {
                    Debugger = true;
                }
                else
                {
                    Log.Info(string.Format("unsupported iwa command line argument ({0}), ignored.", args[i]));
                }
            }
            // Success needs a non-empty IWA. For example, "/debugger" alone returns false even
            // though Debugger is already true.
            if (string.IsNullOrEmpty(IWA))
            {
                Log.Error("command line arguments does not contain iwa input");
                return false;
            }
            return true;
        }

        /// <summary>
        /// IWA input like /I iwa://autoupdate?action=check_for_update&phase=end&result=up_to_date
        /// </summary>
        public virtual string IWA { get; protected set; }

        public virtual bool Debugger { get; set; }

    }
}
