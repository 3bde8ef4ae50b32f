/*
 * Reports the characters an XY chart's axis labels need. Each axis whose scale and marks are both
 * enabled yields one entry with its own font and a fixed character set, so zero to two entries
 * result.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using Glyphs;
using Locators;
using Options;
using uJPdKexgZDVOZGC1jEd;

namespace Chart.Scales.XYChart
{
	internal class XYChartScaleTextProvider : GraphicDataProvider
	{
        public override IEnumerable<FontEntry> Enumerate(IGraphicModel graphic, BuildContext context)
        {
            var f = ComponentLocator.UfZw8STKqr<XYChartModel>(graphic);

            // Both flags must be set; an axis whose marks are off needs no glyphs.
            if (f.ScaleInfo.UseXAxisScale)
            {
                if (f.ScaleInfo.XAxisSetting.UseMark)
                {
                    yield return new FontEntry(f.ScaleInfo.XAxisSetting.Font, @"0123456789ABCDEFabcdef+.-:/*%");
                }
            }

            if (f.ScaleInfo.UseYAxisScale)
            {
                if (f.ScaleInfo.YAxisSetting.UseMark)
                {
                    yield return new FontEntry(f.ScaleInfo.YAxisSetting.Font, @"0123456789ABCDEFabcdef+.-:/*%");
                }
            }
		}
	}
}
