/*
 * Common graphic data: a Guid id, a name, a graphic type and a NotNull position.
 */
using System;
using FenviDor.Hmi.Components.Graphicses;

namespace FenviDor.Hmi.Components
{
    public interface IGraphicModel
    {
        Guid UniqueId { get; }
        string GraphicName { get; }
        GraphicType GraphicType { get; }
        [Torvoto.Annotations.NotNull]
        IGraphicPosition Position { get; }
    }
}
