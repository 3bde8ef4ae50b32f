using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.QRCodePart
{
    /// <summary>
    /// 条码元件数据模型接口
    /// </summary>
    public interface IQRCodeNormalModel
    {
        /// <summary>
        /// 触发模式地址
        /// </summary>
        /// <value>触发模式地址</value>
        [NotNull]
        IWritableAddress TriggerAddress { get; }

        /// <summary>
        /// 触发模式类型
        /// </summary>
        /// <value>触发模式类型</value>
        TriggerMode TriggerMode { get; }

        /// <summary>
        /// 是否自动清空
        /// </summary>
        /// <value>是否自动清空</value>
        bool IsAutoReset { get; }

        /// <summary>
        /// 显示字符数
        /// </summary>
        /// <value>显示字符数</value>
        int CharacterCount { get; }

        /// <summary>
        /// 使用Unicode
        /// </summary>
        /// <value>使用Unicode</value>
        bool UseUnicode { get; }

        /// <summary>
        /// 使用字节交换编码
        /// </summary>
        /// <value>使用字节交换编码</value>
        bool UseByteExchange { get; }

        /// <summary>
        /// 使用GB交换字节编码
        /// </summary>
        /// <value>使用GB交换字节编码</value>
        bool UseGbByteExchanged { get; }

        /// <summary>
        /// 条码地址
        /// </summary>
        /// <value>条码地址</value>
        [NotNull]
        IWritableAddress Address { get; }
    }
}
