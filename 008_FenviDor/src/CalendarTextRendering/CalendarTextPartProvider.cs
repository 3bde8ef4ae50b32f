/*
 * Yields one font and text pair, matching the numeric character font of the calendar-and-time
 * model's normal info with a fixed set of display characters.
 */
using System.Collections.Generic;

using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;

namespace CalendarTextRendering
{
    internal class CalendarTextPartProvider : CalendarPartProviderBase
    {
        public override IEnumerable<FontTextItem> EnumerateParts(FenviDor.Hmi.Components.IGraphicModel graphicModel, ServiceContext context)
        {
            var graphic = GraphicModelExtensions.W8NNlurw8d<CalendarAndTimeModel>(graphicModel);

            // Every character a calendar/time display may show.
            const string sampleText = "0123456789MonTurWedhFiSatnPMA+.-:/ ";

            CalendarAndTimeNormalModel model = graphic.CalendarAndTimeNormalInfo;
            IReadonlyFont font = model.NumericCharFont;

            // The method yields only this one item, and because it is an iterator, the model and
            // font lookups above run only when a caller starts enumerating.
            yield return new FontTextItem(font, sampleText);
        }
    }
}
