using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// 素材库中，显示、导航字体模板列表文件
    /// </summary>
    [DataContract( Name = "FontTemplateConfigInfo", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class FontTemplateConfigInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 素材库中，显示终端字模板列表
        /// </summary>
        [DataMember( Name = "FontTemplateInfos", EmitDefaultValue = false )]
        public List<FontTemplateInfoDto> FontTemplateInfos { get; set; }
    }

    /// <summary>
    /// 素材库中，显示终端字模板信息的集合
    /// </summary>
    [DataContract( Name = "FontTemplateInfoCollection", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class FontTemplateInfoCollectionDto
    {       

    }


    /// <summary>
    /// 素材库中，显示终端字模板信息
    /// HMI System Character Template
    /// </summary>
    [DataContract( Name = "FontTemplateInfo", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class FontTemplateInfoDto
    {
        /// <summary>
        /// 显示终端字模板编号
        /// </summary>
        [DataMember(Name = "SN", EmitDefaultValue = false)]
        public int SN { get; set; }

        /// <summary>
        /// 素材库呈现显示描述
        /// 必填项
        /// </summary>
        [DataMember(Name = "DisplayFontDescription", EmitDefaultValue = false)]
        public string DisplayFontDescription { get; set; }

        /// <summary>
        /// 选择时显示的描述
        /// </summary>
        [DataMember(Name = "FontDescription", EmitDefaultValue = false)]
        public string FontDescription { get; set; }

        /// <summary>
        /// 字库类型
        /// Font Type Dto
        /// </summary>
        [DataMember(Name = "FontType", EmitDefaultValue = false)]
        public FontTypeDto FontType { get; set; }

        /// <summary>
        /// 字符显示名称
        /// </summary>
        [DataMember(Name = "FontName", EmitDefaultValue = false)]
        public string FontName { get; set; }

        /// <summary>
        /// 字符显示尺寸
        /// </summary>
        [DataMember(Name = "FontSize", EmitDefaultValue = false)]
        public double FontSize { get; set; }

        /// <summary>
        /// 打开时默认粗体
        /// </summary>
        [DataMember(Name = "IsBold", EmitDefaultValue = false)]
        public bool IsBold { get; set; }

        /// <summary>
        /// 打开时默认斜体
        /// </summary>
        [DataMember(Name = "IsItalic", EmitDefaultValue = false)]
        public bool IsItalic { get; set; }

        /// <summary>
        /// 打开时默认下划线
        /// </summary>
        [DataMember(Name = "IsUnderline", EmitDefaultValue = false)]
        public bool IsUnderline { get; set; }

        /// <summary>
        /// 系统字库颜色值
        /// </summary>
        [DataMember(Name = "FontColor", EmitDefaultValue = false)]
        public string FontColor { get; set; }
    }
}
