/*
 * Serialized group of graphics with a component id and a position. Default gives a fresh Guid and
 * an empty child list, so an adapter can be built over it. It leaves GraphicsPosition null, and
 * GroupGraphicAdapter's position properties dereference that value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "GroupGraphicsInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GroupGraphicsInfoDto : GraphicsContainerBaseDto
    {
        [DataMember(Name = "ComponentId", EmitDefaultValue = false)]
        public int ComponentId { get; set; }

        [DataMember(Name = "GraphicsPosition", EmitDefaultValue = false)]
        public GraphicsPositionDto GraphicsPosition { get; set; }

        [NotNull]
        public static GroupGraphicsInfoDto Default()
        {
            return new GroupGraphicsInfoDto
            {
                UniqueId = Guid.NewGuid(),
                Graphicses = new List<GraphicsBaseDto>()
            };
        }
    }
}
