/*
 * Carries the browse-mode property-panel settings as a data contract: scroll bar use and width,
 * sliding screen, optional page and hidden registers with their addresses, and a checkbox flag.
 * Every member has EmitDefaultValue = false, so false, 0 and null are left out of serialized
 * output and come back as those same defaults when read. The two Order = 1 members are written
 * after the unordered ones. Default() gives a starting instance.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Common.BrowseMode
{
    /// <summary>
    /// 浏览方式 属性面板
    /// </summary>
    [DataContract(Name = "BrowseMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class BrowseModeDto
    {
        /// <summary>
        /// 使用浏览滚动条
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UseScrollBar")]
        public bool UseScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ScrollBarWidth")]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 使用滑动屏
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UseSlidingScreen")]
        public bool UseSlidingScreen { get; set; }

        /// <summary>
        /// 使用页寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UsePageReg")]
        public bool UsePageReg { get; set; }


        /// <summary>
        /// 页寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "PageAddress")]
        public Hmi.Address.AddressDto PageAddress { get; set; }


        /// <summary>
        /// 使用隐藏寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "UseHiddenReg")]
        public bool UseHiddenReg { get; set; }


        /// <summary>
        /// 隐藏寄存器
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "HiddenAddress")]
        public Hmi.Address.AddressDto HiddenAddress { get; set; }


        /// <summary>
        /// 显示复选框
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ShowCheckBox")]
        public bool ShowCheckBox { get; set; }

        /// <summary>
        /// 忽略滚动条高度
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsIgnoreScrollBarHeight", Order = 1)]
        public bool IsIgnoreScrollBarHeight { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 默认数据
        /// </summary>
        public static BrowseModeDto Default()
        {
            // Each call builds a new instance, so callers can change it without affecting others.
            // Only three members are set; every other member keeps false, 0 or null. A serialized
            // default therefore holds just UseScrollBar, UseSlidingScreen and ScrollBarWidth = 20.
            return new BrowseModeDto
            {
                UseScrollBar = true,
                UseSlidingScreen = true,
                ScrollBarWidth = 20
            };
        }
    }
}
