using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// 文件浏览器组件通用信息
    /// </summary>
    [DataContract(Name = "FileBrowserNormalInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FileBrowserNormalInfoDto
    {
        #region property

        /// <summary>
        /// 字体类型
        /// </summary>
        [DataMember(Name = "FontType", EmitDefaultValue = false)]
        public FileBrowserFontTypeDto FontType { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        [DataMember(Name = "FontSize", EmitDefaultValue = false)]
        public int FontSize { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [DataMember(Name = "FontColor", EmitDefaultValue = false)]
        public string FontColor { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        [DataMember(Name = "DateFormat", EmitDefaultValue = false)]
        public DateFormatDto DateFormat { get; set; }

        /// <summary>
        /// 日期分割符
        /// </summary>
        [DataMember(Name = "DateSeparator", EmitDefaultValue = false)]
        public DateSeparatorDto DateSeparator { get; set; }

        /// <summary>
        /// 扩展名称集合
        /// </summary>
        [DataMember(Name = "ExtensionNameCollection", EmitDefaultValue = false)]
        public List<FileExtensionNameItemDto> ExtensionNameCollection { get; set; }

        #endregion property

        #region Extends

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 2, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// 是否输出路径
        /// </summary>
        [DataMember(Name = "IsOutputAddress", EmitDefaultValue = false)]
        public bool IsOutputAddress { get; set; }

        /// <summary>
        /// 输出地址
        /// </summary>
        [DataMember(Name = "OutputAddress", EmitDefaultValue = false)]
        public AddressDto OutputAddress { get; set; }

        /// <summary>
        /// 是否文件操作地址
        /// </summary>
        [DataMember(Name = "IsFileOperationAddress", EmitDefaultValue = false)]
        public bool IsFileOperationAddress { get; set; }

        /// <summary>
        /// 文件操作地址
        /// </summary>
        [DataMember(Name = "FileOperationAddress", EmitDefaultValue = false)]
        public AddressInfoDto FileOperationAddress { get; set; }

        /// <summary>
        /// 是否选中操作监控路径
        /// </summary>
        [DataMember(Name = "IsSelectedHMIPath", EmitDefaultValue = false)]
        public bool IsSelectedHMIPath { get; set; }

        #endregion Extends

    }
}
