/*
 * Describes a static picture component on top of the vector component base. It adds normal,
 * display and dynamic-graph settings and a Version counter.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicAdapters;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticPictureInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticPictureInfoDto : VectorComponentBaseDto, IHasNormalInfo
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public StaticPictureNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// Returns the same NormalInfo object as INormalInfo, for code working through
        /// IHasNormalInfo.
        /// </summary>
        INormalInfo IHasNormalInfo.NormalInfo
        {
            get { return NormalInfo; }
        }

        [DataMember(Name = "DisplaySetting", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplaySetting { get; set; }

        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        #region Dtoタイプ追番
        /// <summary>
        /// Order = 1 puts Version after the unordered members when written; a Version of 0 is not
        /// written at all.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
        #endregion
    }
}
