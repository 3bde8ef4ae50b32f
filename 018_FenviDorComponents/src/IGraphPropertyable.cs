/*
 * GetGraphs is annotated never to return null, so callers may iterate without a null check.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using System.Collections.Generic;

namespace FenviDor.Components
{
    public interface IGraphPropertyable
    {
        [NotNull]
        IEnumerable<GraphPropertyInfo> GetGraphs();
    }
}
