/*
 * Yields one font-and-text pair for a calendar-and-time model, joining its numeric character font
 * with a fixed string of digits, letters, symbols and a space.
 */
using System.Collections.Generic;

using Csla;

using BuildContexts;
using Torvoto.Core.ComponentModel;
using FenviDor.GraphicsDesign.Graphics;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Models;
using TextRendering;

namespace CalendarTimeRendering
{
    internal class CalendarTimeGraphic : ChartPartBase
    {
        public override IEnumerable<FontText> CreateVisuals(IGraphicModel graphic, BuildContext context)
        {
            var model = graphic.As<CalendarAndTimeModel>();
			var text = "0123456789MonTurWedhFiSatnPMA+.-:/ ";

			// The "as" cast passes null when the font does not implement IReadonlyFont.
			yield return new FontText(model.CalendarAndTimeNormalInfo.NumericCharFont as IReadonlyFont, text);
        }
    }
}
