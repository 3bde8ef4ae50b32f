/*
 * Yields the fonts and characters a data block's scale labels need, one entry per axis whose scale
 * and marks are both on.
 */
using System.Collections.Generic;
using BuildContexts;
using ComponentRendering;
using FontItems;
using GraphicExtensions;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;

namespace DataBlockScaleHelpers
{
    internal class ScaleLabelProvider : GraphicBuildStrategy
    {
        /// <summary>
        /// The same fixed character set goes with each axis font, whatever values the scale shows.
        /// </summary>
        private const string ScaleValueChars = "0123456789ABCDEFabcdef+.-:/*%";

        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
        {
            var dataBlock = graphic.CastTo<DataBlockModel>();
            var scaleInfo = dataBlock.DataBlockScaleInfo;

            // With both axes enabled two items result; with neither, the sequence is empty.
            if (scaleInfo.IsXAxisScale && scaleInfo.IsXMark)
                yield return new FontText(scaleInfo.XFontInfo, ScaleValueChars);

            if (scaleInfo.IsYAxisScale && scaleInfo.IsYMark)
                yield return new FontText(scaleInfo.YFontInfo, ScaleValueChars);
        }
    }
}
