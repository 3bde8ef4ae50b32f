using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 用于指示灯显示方式更改的消息体
    /// </summary>
    public class IndicatorDisplayTypeChangedMessage
    {
        /// <summary>
        /// 指示灯显示方式
        /// </summary>
        public IndicatorDisplayType Type;
    }
}
