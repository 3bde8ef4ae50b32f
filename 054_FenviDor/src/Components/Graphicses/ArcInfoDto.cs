using FenviDor.GraphicsDesign;
using System;
using FenviDor.Hmi.Address;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 円弧グラフィックスの詳細情報
    /// Detail info about the Arc graphics.
    /// </summary>
    [DataContract(Name = "ArcInfo", Namespace = DataContractConstants.Namespace)]
    public class ArcInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        /// <summary>
        /// 円弧の基本情報
        /// Arc's Normal info
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public ArcNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// ランプ詳細情報
        /// Lamp info.
        /// </summary>
        [DataMember(Name = "LampInfo", EmitDefaultValue = false)]
        public LampForUnClosedGraphInfoDto LampInfo { get; set; }

        /// <summary>
        /// 描画図形の動的詳細情報
        /// Dynamic detail info.
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        #region Version 21 Extension

        /// <summary>
        /// 図形の表示設定
        /// Arc display setting info.
        /// </summary>
        [DataMember(Name = "DisplayInfo", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplayInfo { get; set; }
        #endregion

        /// <summary>
        /// Explicit implementation so callers can read the arc's normal info through the shared
        /// interface while the public property keeps its own type.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            // Returns null when no normal info was loaded.
            get { return NormalInfo; }
        }
    }
}
