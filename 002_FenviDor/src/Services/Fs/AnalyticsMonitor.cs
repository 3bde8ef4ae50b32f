using System;
using Torvoto.Infrastructure;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's analytics monitor (the registered IAnalyticsMonitor).
    /// </summary>
    public static class AnalyticsMonitor
    {
        public static IAnalyticsMonitorTrackedFeature TrackFeature(string featureName, string activationMethod)
        {
            return IoC.Resolve<IAnalyticsMonitor>().TrackFeature(featureName, activationMethod);
        }

        public static void TrackException(Exception exception)
        {
            IoC.Resolve<IAnalyticsMonitor>().TrackException(exception);
        }
    }
}
