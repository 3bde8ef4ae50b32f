/*
 * Reports which characters a normal scale's labels need, so glyphs for them can be gathered per
 * font.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using Glyphs;
using Locators;
using Options;
using uJPdKexgZDVOZGC1jEd;

// ReSharper disable once CheckNamespace
namespace Chart.Scales.Normal
{
    internal class NormalScaleTextProvider : GraphicDataProvider
    {
        public override IEnumerable<FontEntry> Enumerate(IGraphicModel graphic, BuildContext context)
        {
            var scale = ComponentLocator.UfZw8STKqr<ScaleModel>(graphic);

            // A disabled scale yields an empty sequence, so no glyphs are requested for its font.
            if (scale.NormalInfo.IsUseFlag)
                yield return new FontEntry(scale.NormalInfo.FontInfo, @"0123456789ABCDEFabcdef+.-:/*%");
        }
    }
}
