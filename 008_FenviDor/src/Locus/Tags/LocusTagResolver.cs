/*
 * Turns a locus chart element's tag property into renderable font texts by passing it with the
 * build context to TagTextHelper.GetTexts.
 */
using System.Collections.Generic;
using System.Windows;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Process;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using FenviDor.Hmi.Models.Components;
using BuildContexts;
using TextRendering;
using TagTextCache;

namespace Locus.Tags
{
    class LocusTagResolver:ChartPartBase
    {
        public override IEnumerable<FontText> ResolveTags(IGraphicModel element, BuildContext context)
        {
            // The element must be a LocusModel; otherwise the as cast gives null and reading
            // TagProperty throws NullReferenceException.
            return TagTextHelper.GetTexts((element as LocusModel).TagProperty, context, null);
        }
    }
}
