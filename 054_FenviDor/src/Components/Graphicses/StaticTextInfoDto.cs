/*
 * Describes a static text component on ComponentBaseDto, grouping normal, text appearance, lamp
 * and display settings. Default creates a ready instance.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticTextInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticTextInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public StaticTextNormalInfoDto NormalInfo { get; set; }


        [DataMember(Name = "TextAppearanceInfo", EmitDefaultValue = false)]
        public StaticTextAppearanceInfoDto TextAppearanceInfo { get; set; }

        [DataMember(Name = "LampInfo", EmitDefaultValue = false)]
        public LampForClosedGraphInfoDto LampInfo { get; set; }

        [DataMember(Name = "DisplaySettingInfo", EmitDefaultValue = false)]
        public DisplaySettingInfoDto DisplaySettingInfo { get; set; }

        [NotNull]
        public static StaticTextInfoDto Default()
        {
            // Each call gets a new Guid, so two defaults differ in UniqueId. NormalInfo starts at
            // Version 3 with an empty content list. TextAppearanceInfo and LampInfo stay null and
            // are not written until set.
            return new StaticTextInfoDto
            {
                UniqueId = Guid.NewGuid(),
                NormalInfo = StaticTextNormalInfoDto.Default(),
                DisplaySettingInfo = DisplaySettingInfoDto.Default()
            };
        }
    }
}
