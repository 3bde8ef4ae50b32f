/*
 * Resolves a location inside a pie chart graph property to the text library id it points at. The
 * next frame must name either the title id or the channel id, and the lookup succeeds only when
 * that frame is the last one. The id is then passed to getData if one was given.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartGraphPropertyLocationManager : LocationManager
    {
        private readonly IPieChartGraphPropertyModel _model;

        public PieChartGraphPropertyLocationManager([NotNull] IPieChartGraphPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // An unknown frame, or extra frames after a known id, falls through to false rather
            // than throwing.
            if (frame == PieChartLocationTable.TitleLibId)
            {
                if (!locatingContext.HasFrame)
                {
                    // With getData null the call still returns true, so it also works as a plain
                    // test of whether the location resolves.
                    if (getData != null) getData(_model.TitleTextLibId);
                    return true;
                }
            }
            else if (frame == PieChartLocationTable.ChannelLibId)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.ChannelTextLibId);
                    return true;
                }
            }
            return false;
        }
    }
}
