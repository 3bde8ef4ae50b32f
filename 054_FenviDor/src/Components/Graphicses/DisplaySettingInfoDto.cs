using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 図形の表示設定の情報
    /// Display setting info.
    /// </summary>
    [DataContract(Name = "DisplaySettingInfo", Namespace = DataContractConstants.Namespace)]
    public class DisplaySettingInfoDto
    {
        /// <summary>
        /// 表示制御閾値の条件タイプ
        /// Visibility type.
        /// </summary>
        [DataMember(Name = "VisibilityType", EmitDefaultValue = false)]
        public VisibilityTypeDto VisibilityType { get; set; }

        /// <summary>
        /// 表示制御閾値の情報
        /// Display visibility info.
        /// </summary>
        [DataMember(Name = "VisibilityInfo", EmitDefaultValue = false)]
        public GraphicsVisibilityInfoDto VisibilityInfo { get; set; }

        /// <summary>
        /// デフォルトの設定の情報
        /// Get default info.
        /// </summary>
        /// <returns>Default info.</returns>
        [NotNull]
        public static DisplaySettingInfoDto Default()
        {
            // Only VisibilityInfo is filled; VisibilityType stays at the enum's zero value, which
            // is also what a file without it loads as.
            return new DisplaySettingInfoDto
            {
                VisibilityInfo = GraphicsVisibilityInfoDto.Default()
            };
        }
    }
}
