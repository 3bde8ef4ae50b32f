namespace FenviDor.Hmi.Components.Parts.CanvasComponentPart
{
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.TimerPart;

    /// <summary>
    ///     表示画布组件的普通设定的接口。
    /// </summary>
    public interface ICanvasComponentNormalModel
    {
        /// <summary>
        ///     获取一个值，该值确定画布的颜色类型是否为单色。
        /// </summary>
        bool IsSingleColor
        {
            // IsSingleColor and IsMixtureColor describe the color type as two flags.
            get;
        }

        /// <summary>
        ///     获取一个值，该值确定画布的颜色类型是否为混合色。
        /// </summary>
        bool IsMixtureColor
        {
            get;
        }

        /// <summary>
        ///     获取画布颜色。
        /// </summary>
        string CanvasColor
        {
            // Colors are stored as strings; the format is set by the implementation.
            get;
        }

        /// <summary>
        ///     获取画笔颜色。
        /// </summary>
        string PenColor
        {
            get;
        }

        /// <summary>
        ///     获取控制画布的起始地址。
        /// </summary>
        IWritableAddress Address
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值确定画布的刷新方式是否为定时刷新。
        /// </summary>
        bool IsTimingRefresh
        {
            // IsTimingRefresh, IsDelay and IsTriggerRefresh each mark a refresh method;
            // RefreshCycle, DelayCycle and TriggerAddress apply to their own method.
            get;
        }

        /// <summary>
        ///     获取画布的刷新周期。
        /// </summary>
        int RefreshCycle
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值确定画布的刷新方式是否为延时刷新。
        /// </summary>
        bool IsDelay
        {
            get;
        }

        /// <summary>
        ///     获取延时周期。
        /// </summary>
        int DelayCycle
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值确定画布的刷新方式是否为触动刷新。
        /// </summary>
        bool IsTriggerRefresh
        {
            get;
        }

        /// <summary>
        ///     获取触动刷新的触发地址。
        /// </summary>
        IWritableAddress TriggerAddress
        {
            get;
        }

        /// <summary>
        ///     获取触发模式。
        /// </summary>
        TriggerMode TriggerMode
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值确定是否为刷新自动复位。
        /// </summary>
        bool IsAutoReset
        {
            // Applies to trigger refresh, together with TriggerMode.
            get;
        }

        /// <summary>
        ///     获取从起始寄存器开始，输出字符串的长度。
        /// </summary>
        int AddressLength
        {
            // The length is counted from Address, the start register.
            get;
        }
    }
}
