namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    /// <summary>
    /// The value written to the word address when a notification fires.
    /// </summary>
    public interface IWordNotificationData : INotificationAddress
    {
        object WordValue { get; }
    }
}
