using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 文本器件项位置对照表。
    /// </summary>
    public static class NumericCharLocationTable
    {
        /// <summary>
        /// Location frame for 通用。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharCommon => new TabItemLocationFrame(nameof(NumericCharCommon));

        /// <summary>
        /// Location frame for 数值型式设置。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharNumberFormatSetting => new TabItemLocationFrame(nameof(NumericCharNumberFormatSetting));

        /// <summary>
        /// Location frame for 字体。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharFont => new TabItemLocationFrame(nameof(NumericCharFont));

        /// <summary>
        /// Location frame for 控制设置。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharControlSetting => new TabItemLocationFrame(nameof(NumericCharControlSetting));

        /// <summary>
        /// Location frame for 显示设置。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharDisplaySetting => new TabItemLocationFrame(nameof(NumericCharDisplaySetting));

        /// <summary>
        /// Location frame for 字符设置。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharCharSet => new TabItemLocationFrame(nameof(NumericCharCharSet));

        /// <summary>
        /// Location frame for 键盘设置。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharKeyboardSetting => new TabItemLocationFrame(nameof(NumericCharKeyboardSetting));

        /// <summary>
        /// Location frame for 图形属性。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame Graph => new TabItemLocationFrame(nameof(Graph));

        /// <summary>
        /// Location frame for 动态图形信息。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo => new TabItemLocationFrame(nameof(DynamicGraphInfo));

        /// <summary>
        /// Location frame for 通信设定。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NumericCharCommunicationSetting => new TabItemLocationFrame(nameof(NumericCharCommunicationSetting));
    }
}
