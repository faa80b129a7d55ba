using Core.Interface;

namespace Modules.Analytics
{
    /// <summary>
    /// Sends analytics events.
    /// </summary>
    public interface IAnalyticsModule : IBaseModule
    {
        void TrackEvent(AnalyticEvent analyticEvent);
    }
}
