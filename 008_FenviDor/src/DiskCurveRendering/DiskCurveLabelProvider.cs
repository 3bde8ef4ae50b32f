/*
 * Yields, for a disk-curve graphic, zero to three FontText entries, each pairing one of the
 * model's scale fonts with the same fixed string of digits, hex letters and signs. Which entries
 * appear depends on flags in the model's scale info.
 */
namespace DiskCurveRendering
{
    using BuildContexts;
    using ComponentRendering;
    using Torvoto.Core;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
    using FontItems;
    using GraphicExtensions;
    using Reversible;
    using System.Collections.Generic;

    internal class DiskCurveLabelProvider : GraphicBuildStrategy
    {
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
        {
            // The cast runs only once enumeration starts, because this is an iterator.
            var model = GraphicModelExtensions.CastTo<DiskCurveModel>(graphic);

            // Both flags must be true; UseTimeScale alone yields nothing for the time font.
            if (model.DiskCurveScaleInfo.UseTimeScale && model.DiskCurveScaleInfo.IsUseFlagX)
            {
                yield return new FontText(model.DiskCurveScaleInfo.FontInfoTime, "0123456789ABCDEFabcdef+.-:/*%");
            }

            if (model.DiskCurveScaleInfo.IsScaleY && model.DiskCurveScaleInfo.IsUseFlagY)
            {
                yield return new FontText(model.DiskCurveScaleInfo.FontInfoY, "0123456789ABCDEFabcdef+.-:/*%");
            }

            // The live font needs just this one flag; with every flag set, the order is time, Y,
            // live.
            if (model.DiskCurveScaleInfo.IsLive)
            {
                yield return new FontText(model.DiskCurveScaleInfo.LiveFontInfo, "0123456789ABCDEFabcdef+.-:/*%");
            }
        }
    }
}
