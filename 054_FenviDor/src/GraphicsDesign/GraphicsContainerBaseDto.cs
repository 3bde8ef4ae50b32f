/*
 * Abstract serialized container whose Graphicses list holds child graphics of any known subtype.
 * GraphicContainerAdapter builds one child adapter per entry, so the list must not be null there.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "GraphicsContainerBase", Namespace = "http://schemas.vendor.example/fs/model/1")]
    [KnownType(typeof(GroupGraphicsInfoDto))]
    [KnownType(typeof(RootGraphicsContainerBaseDto))]
    public abstract class GraphicsContainerBaseDto : GraphicsBaseDto
    {
        [DataMember(Name = "Graphicses", EmitDefaultValue = false)]
        public List<GraphicsBaseDto> Graphicses { get; set; }
    }
}
