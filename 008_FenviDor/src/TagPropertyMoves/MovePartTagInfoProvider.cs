/*
 * Builds graphic element infos for a move part's new tag through the tag runtime and turns any
 * failure into a location exception that points at the part.
 */
namespace TagPropertyMoves
{
    using System;
    using System.Collections.Generic;
    using BuildContextModels;
    using Torvoto.Core;
    using FenviDor.Build;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.MovePart;
    using LocationErrors;
    using Lr64C3A4lhgkFMPHpdK;
    using mdvwNGinOxjvEx6QOjh;
    using MFTmYxXsNehSev9rGxP;
    using dN71IGl62aFNecgpsC;
    using TagPropertyInfoBuildAdapter = FenviDor.Build.Adapter.TagPropertyInfoBuildAdapter;

    internal class MovePartTagInfoProvider : BrowserPartBase
    {
        public override IEnumerable<GraphicElementInfo> GetTagPropertyInfos(IGraphicModel model,
            BuildContext context)
        {
            // The cast runs before the try block, so an exception it throws passes to the caller
            // unchanged instead of becoming a location error.
            var move = ModelFactory.Cast<MoveModel>(model);

            try
            {
                return TagRuntime.GetInfos(new TagPropertyInfoBuildAdapter(move.NewTag), context);
            }
            catch (Exception)
            {
                // The caught exception is dropped; the thrown error carries only the part's
                // location frame and the tag property table as its location.
                var err = new LocationException();
                err.SetLocationFrame(move.GetLocationFrame());
                err.SetTableName(MoveLocationTable.TagProperty);
                throw err;
            }
        }
    }
}
