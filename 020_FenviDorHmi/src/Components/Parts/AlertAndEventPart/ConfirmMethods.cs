namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Torvoto.Obdetor.Commons.Windows;

    /// <summary>
    ///     表示警报组件在什么情况下警报才被确认的枚举。
    /// </summary>
    public enum ConfirmMethods
    {
        /// <summary>
        /// 点击警告状态项即确认该条警报。
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.ConfirmMethods.SingleClick")]
        SingleClick = 0,

        /// <summary>
        /// 双击警告项确认警报。
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.ConfirmMethods.DoubleClick")]
        DoubleClick,

        /// <summary>
        /// 长按警告状态项数秒确认警报。
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.ConfirmMethods.PressAndHold")]
        PressAndHold
    }
}
