/*
 * Holds two sizing flags for a static picture, IsFixLatitudeScale and IsUseOriginalSize; a false
 * flag is not written and reads back false.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticPictureSizeZoomInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticPictureSizeZoomInfoDto
    {
        [DataMember(Name = "IsFixLatitudeScale", EmitDefaultValue = false)]
        public bool IsFixLatitudeScale { get; set; }

        [DataMember(Name = "IsUseOriginalSize", EmitDefaultValue = false)]
        public bool IsUseOriginalSize { get; set; }
    }
}
