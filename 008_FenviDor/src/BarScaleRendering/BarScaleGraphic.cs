/*
 * Yields the fonts a bar model's text needs, each paired with one fixed string of digits, hex
 * letters and symbols: the percentage font when percentages show, then the scale font when
 * allowed.
 */
using System.Collections.Generic;

using Csla;

using BuildContexts;
using Torvoto.Core.ComponentModel;
using FenviDor.GraphicsDesign.Graphics;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Models;
using TextRendering;

namespace BarScaleRendering
{
	internal class BarScaleGraphic : ChartPartBase
	{
		public override IEnumerable<FontText> CreateVisuals(IGraphicModel graphic, BuildContext context)
		{
			var model = graphic.As<BarModel>();
			var scaleAndMarkInfo = model.BarScaleAndMarkInfo;
			if (scaleAndMarkInfo.IsShowPercentage)
				yield return new FontText(scaleAndMarkInfo.FontInfo as IReadonlyFont, "0123456789ABCDEFabcdef+.-:/*%");

			var scalePropertyInfo = model.BarScaleAndMarkInfo.ScalePropertyInfo;

			// Both flags must be set, or the sequence ends here; with percentages also hidden, it
			// yields nothing at all.
			if (!scalePropertyInfo.DisplayScale || !scalePropertyInfo.IsUseFlag)
				yield break;

			yield return new FontText(scalePropertyInfo.FontInfo as IReadonlyFont, "0123456789ABCDEFabcdef+.-:/*%");
		}
	}
}
