/*
 * Turns the iwa URI from the command line into a call on a router. Execute resets the Route, Path
 * and Query state, and Parse fills them from the URI. The router that WIPCRouterFactory picks for
 * Route then receives Path and Query. Any exception from parsing or routing is logged and gives
 * -1, as does a URI with no route.
 */
using System;
using lanvoRix;

namespace iwa
{
    public class IWAHandler
    {
        protected string Route { get; set; }
        protected string Path { get; set; }
        protected IWAQuery Query { get; set; }

        public long Execute(WCmdLineArgs cmdArgs)
        {
            Log.TraceEnter();
            // Stays -1 unless a router is created and returns its own value.
            long result = -1;
            try
            {
                // State is reset on each call so that a reused handler never keeps values from an
                // earlier parse.
                Route = string.Empty;
                Path = string.Empty;
                Query = new IWAQuery();
                if (Parse(cmdArgs.IWA))
                {
                    WIPCRouterBase router = WIPCRouterFactory.Create(Route);
                    if (router != null)
                    {
                        result = router.Execute(Path, Query);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.PublishException(ExceptionType.Unexpected, ex, "IWAHandler.Execute", LogSource.IWA_AUTOUPDATE);
            }
            Log.TraceExit(string.Format("{0}", result));
            return result;
        }

        protected bool Parse(string input)
        {
            input = input.Trim();
            // Relative or malformed input throws here; Execute catches it, logs it and returns -1.
            if (!Uri.IsWellFormedUriString(input, UriKind.Absolute))
            {
                throw new ArgumentOutOfRangeException("bad formatted uri string: " + input);
            }

            Uri uri = new Uri(input, UriKind.Absolute);
            // The scheme is compared case-insensitively, so "IWA:" is accepted as well.
            if (string.Compare(uri.Scheme, "iwa", true) != 0)
            {
                throw new ArgumentOutOfRangeException("not an IWA input: " + input);
            }

            if (string.IsNullOrEmpty(uri.Host))
            {
                // With no host, the first path segment, without its trailing slash, becomes Route,
                // and the rest of the local path becomes Path.
                if (!string.IsNullOrEmpty(uri.LocalPath))
                {
                    Route = uri.Segments[0].TrimEnd(new char[] { '/' });
                    Path = uri.LocalPath.Substring(uri.Segments[0].Length).Trim(new char[] { '/' });
                }
            }
            else
            {
                Route = uri.Host;
                Path = uri.LocalPath.Trim(new char[] { '/' });
            }

            // The query is parsed even when Route turns out empty.
            Query.Parse(uri.Query);
            if (string.IsNullOrEmpty(Route))
            {
                Log.Error(string.Format("category part is missing in iwa {0}", input));
                return false;
            }

            return true;
        }
    }
}
