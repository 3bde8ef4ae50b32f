/*
 * Exposes process-wide HMI limits as static properties that the static constructor fills before
 * their first use. Each limit has a public setter, so any caller can replace it for the rest of
 * the process.
 */
using Csla;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 提供HMI级的一些常量
    /// </summary>
    public class HMIConstants
    {
        /// <summary>
        /// 屏幕最大宽度(像素)
        /// </summary>
        public static int MaxScreenWidthInPixel { get; set; }
        /// <summary>
        /// 屏幕最大高度(像素)
        /// </summary>
        public static int MaxScreenHeightInPixel { get; set; }

        /// <summary>
        /// 设备名的最大长度
        /// </summary>
        public static int DeviceAliasMaxLength { get; set; }

        /// <summary>
        /// FlexLine设置参数范围等最小值
        /// </summary>
        public static int FlexLinkMinValue { get; set; }
        /// <summary>
        /// FlexLine设置参数范围等最大值
        /// </summary>
        public static int FlexLinkMaxValue { get; set; }
        /// <summary>
        /// FlexLine设置参数范围等默认值
        /// </summary>
        public static int FlexLinkDefaultValue { get; set; }
        
        /// <summary>
        /// Runs once, before the first access to any member of the class.
        /// </summary>
        static HMIConstants()
        {
            HMIConstants.DeviceAliasMaxLength = 128;
            HMIConstants.MaxScreenHeightInPixel = 2048;
            HMIConstants.MaxScreenWidthInPixel = 2048;
            HMIConstants.FlexLinkMinValue = 100000;
            HMIConstants.FlexLinkMaxValue = 99999999;
            // The default copies FlexLinkMinValue at this moment, giving 100000; changing
            // FlexLinkMinValue later does not change it.
            HMIConstants.FlexLinkDefaultValue = HMIConstants.FlexLinkMinValue;
        }
    }
}
