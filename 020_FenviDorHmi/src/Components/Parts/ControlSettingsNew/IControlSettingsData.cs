namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    using FenviDor.Hmi.Components.Common.NotificationSettings;
    using FenviDor.Hmi.Components.Common.Sound;

    /// <summary>
    ///     表示组件的控制设定的接口。
    /// </summary>
    public interface IControlSettingsData
    {
        /// <summary>
        /// 获取可操作性控制
        /// </summary>
        IEnableControlSettingsData EnableControlSettings { get; }

        /// <summary>
        /// 获取控制写入前通知设定。
        /// </summary>
        INotificationSettingsData WrittenBeforeAction { get; }

        /// <summary>
        /// 获取控制写入后通知设定。
        /// </summary>
        INotificationSettingsData WrittenAfterAction { get; }

        /// <summary>
        /// 获取声音播放设定。
        /// </summary>
        ISoundSettingsData SoundSettings { get; }

        /// <summary>
        /// 获取安全设定。
        /// </summary>
        ISafetySettingsData SafetySettings { get; }

        /// <summary>
        ///   使用键盘输入
        /// </summary>
        bool UseKeyboard { get; }

        /// <summary>
        ///   DesktopKey 资源编号
        /// </summary>
        int KeyId { get; }
    }
}
