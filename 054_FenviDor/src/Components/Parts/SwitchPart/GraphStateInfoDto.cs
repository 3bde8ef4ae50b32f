/*
 * Data contract for one visual state of a switch graphic: the entry of a graphic list it points
 * to, its border color and fill, flags for changing border and fill, and optional shadow settings.
 * Members holding their defaults are left out when serialized.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "GraphStateInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class GraphStateInfoDto
    {
        /// <summary>
        /// 图形列表的角标
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Index { get; set; }

        /// <summary>
        /// 边框颜色 
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// 填充方式
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public GraphicsFillDto Fill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool CanChangeBorder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool CanChangeFill { get; set; }

        /// <summary>
        /// 启用阴影效果
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UseShadowEffects { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ShadowColor { get; set; }

        /// <summary>
        /// Shadow offsets are kept as strings rather than numbers, so they travel as the text
        /// given. An empty string is still written; only null is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ShadowOffsetX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ShadowOffsetY { get; set; }
    }
}
