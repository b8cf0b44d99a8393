/*
 * Maps a route name to its router, matching case-insensitively: "AutoUpdate" yields
 * AutoUpdateIPCRouter. An unknown name throws ArgumentOutOfRangeException, which
 * IWAHandler.Execute catches and logs, returning -1. A null id throws on ToLowerInvariant.
 */
using System;
using lanvoRix;

namespace iwa
{
    public static class WIPCRouterFactory
    {
        public static WIPCRouterBase Create(string id)
        {
            WIPCRouterBase instance;
            switch (id.ToLowerInvariant())
            {
                case WConstants.IWA.IPC_ROUTE_AUTOUDATE:
                    instance = new AutoUpdateIPCRouter();
                    break;
                case WConstants.IWA.IPC_ROUTE_DISPLAY:
                    instance = new DisplayIPCRouter();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("not supported iwa route: " + id);
            }
            Log.Info("created instance of " + instance.GetType().Name);
            return instance;
        }
    }
}
