/*
 * Serialized graphics container that adds a GraphicsPosition to the inherited child list; a null
 * position is left out of the written output.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;

namespace FenviDor.ComponentLibrary
{
    [DataContract(Name = "ComponentGraphicsInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ComponentGraphicsInfoDto : GraphicsContainerBaseDto
    {
        [DataMember(Name = "GraphicsPosition", EmitDefaultValue = false)]
        public GraphicsPositionDto GraphicsPosition { get; set; }
    }
}
