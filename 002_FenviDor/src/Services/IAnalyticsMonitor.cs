using System;

namespace FenviDor.Services
{
    /// <summary>
    /// Records which features are used (and for how long) and the exceptions that were handled.
    /// </summary>
    public interface IAnalyticsMonitor
    {
        /// <summary>
        /// Starts timing a use of the feature; activationMethod tells how it was started (for example "Toolbar").
        /// </summary>
        IAnalyticsMonitorTrackedFeature TrackFeature(string featureName, string activationMethod);

        void TrackException(Exception exception);
    }

    /// <summary>
    /// One use of a feature that is being timed.
    /// </summary>
    public interface IAnalyticsMonitorTrackedFeature
    {
        void EndTracking();
    }
}
