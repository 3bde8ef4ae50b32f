using FenviDor.Hmi.Components.Parts;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    /// <summary>
    /// The bit written when a notification fires: how it is set, and for a pulse its length in
    /// tenths of a second.
    /// </summary>
    public interface IBitNotificationData : INotificationAddress
    {
        BitNotifyActionType NotifyAction { get; }
        int PulseInterval { get; }
    }
}
