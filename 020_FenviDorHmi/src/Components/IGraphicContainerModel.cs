/*
 * Graphic that holds other graphics; Graphics is NotNull, so an empty container yields an empty
 * sequence.
 */
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components
{
    public interface IGraphicContainerModel:IGraphicModel
    {
        [NotNull]
        IEnumerable<IGraphicModel> Graphics { get; }
    }
}
