/*
 * Holds a static picture's colour choices: whether to use the PNG alpha channel, and whether to
 * use the colour stored as a string in SpecifyColor. False flags and a null colour are not
 * written.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticPictureAlphaColorInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticPictureAlphaColorInfoDto
    {
        [DataMember(Name = "IsUsePngAlphaChannel", EmitDefaultValue = false)]
        public bool IsUsePngAlphaChannel { get; set; }

        [DataMember(Name = "IsUseSpecifyColor", EmitDefaultValue = false)]
        public bool IsUseSpecifyColor { get; set; }

        [DataMember(Name = "SpecifyColor", EmitDefaultValue = false)]
        public string SpecifyColor { get; set; }
    }
}
