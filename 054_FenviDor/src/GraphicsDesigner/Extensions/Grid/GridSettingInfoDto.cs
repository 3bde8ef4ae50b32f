/*
 * Data contract holding grid display settings: a show flag, an auto-align flag, a color kind with
 * a color string, and two offsets. Every member has EmitDefaultValue false, so false, zero, null
 * or the zero enum value is left out of the XML and reads back as that default.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.Extensions.Grid
{
    /// <summary>
    /// data contract. 本类型用于持久化保存，发布，转换等
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "GridSettingInfo")]
    public class GridSettingInfoDto : XmlFileModelBaseDto
    {
        [DataMember(EmitDefaultValue = false)]
        public Boolean IsShow { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Boolean AutoAlign { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public GridColorTypeDto GridColorType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String GridColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Double HorizontalOffset { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Double VerticalOffset { get; set; }
    }
}
