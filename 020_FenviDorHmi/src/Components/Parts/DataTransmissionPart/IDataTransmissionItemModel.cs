namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    using Components.Parts.TimerPart;

    /// <summary>
    ///     表示数据传送组件中一个传送的设定信息的接口。
    /// </summary>
    public interface IDataTransmissionItemModel
    {
        /// <summary>
        /// 获取一个传送的触发及中止的相关设定信息。
        /// </summary>
        ITimerTriggerAndBreakModel TriggerAndBreakInfo { get; }

        /// <summary>
        /// 获取一个传送的基本的信息。
        /// </summary>
        IDataTransmissionSetModel DataTransmissionSetInfo { get; }

        /// <summary>
        /// 获取一个传送的通知操作设定的信息。
        /// </summary>
        IDataTransmissionNoticeModel DataTransmissionNoticeInfo { get; }
    }
}
