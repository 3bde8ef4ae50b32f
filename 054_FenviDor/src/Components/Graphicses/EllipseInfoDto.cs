using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 円グラフィックスの詳細情報
    /// Detail info about the Ellipse graphics.
    /// </summary>
    [DataContract(Name = "EllipseInfo", Namespace = DataContractConstants.Namespace)]
    public class EllipseInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        /// <summary>
        /// 円の基本情報
        /// Ellipse's Normal info
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public EllipseNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// 图形の表示設定
        /// Display setting info.
        /// </summary>
        [DataMember(Name = "DisplaySetting", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplaySetting { get; set; }

        /// <summary>
        /// 描画図形の動的詳細情報
        /// Dynamic detail info.
        /// </summary>
        [DataMember(Name = "DynamicGraph", EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraph { get; set; }

        /// <summary>
        /// ランプ詳細情報
        /// Lamp info.
        /// </summary>
        [DataMember(Name = "LampInfo", EmitDefaultValue = false)]
        public LampForClosedGraphInfoDto LampInfo { get; set; }

        /// <summary>
        /// Explicit implementation, matching ArcInfoDto, so shape records can be handled alike
        /// through IHasNormalInfo; returns null when no normal info was loaded.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            // A null DisplaySetting, DynamicGraph or LampInfo on this record is omitted when saved
            // and loads back as null.
            get { return NormalInfo; }
        }
    }
}
