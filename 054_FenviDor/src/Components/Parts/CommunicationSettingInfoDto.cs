/*
 * Pairs a visibility type with detailed visibility constraint information. Default() builds the
 * constraint part from GraphicsVisibilityInfoDto.Default(), so any change to that method also
 * changes this default.
 */
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 通信配置信息。
    /// </summary>
    [DataContract(Name = "CommunicationSettingInfo", Namespace = DataContractConstants.Namespace)]
    public class CommunicationSettingInfoDto
    {
        /// <summary>
        /// 可见性类型。
        /// </summary>
        [DataMember(Name = "VisibilityType", EmitDefaultValue = false)]
        public VisibilityTypeDto VisibilityType { get; set; }

        /// <summary>
        /// 可见性约束信息。
        /// </summary>
        [DataMember(Name = "VisibilityInfo", EmitDefaultValue = false)]
        public GraphicsVisibilityInfoDto VisibilityInfo { get; set; }

        /// <summary>
        /// 返回默认值。
        /// </summary>
        [NotNull]
        public static CommunicationSettingInfoDto Default()
        {
            // VisibilityInfo becomes a new enabled object with an empty condition list.
            // VisibilityType keeps its enum default, which is omitted when the object is
            // serialized.
            return new CommunicationSettingInfoDto
                {
                    VisibilityInfo = GraphicsVisibilityInfoDto.Default()
                };
        }



    }
}
