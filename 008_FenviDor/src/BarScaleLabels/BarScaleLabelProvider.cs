/*
 * Yields font runs for a bar graphic, one for each enabled text part. Each run pairs that part's
 * font with the same fixed set of digits, ASCII letters and a few signs.
 */
using System.Collections.Generic;

using DuEe1cJQOGA7EwgDLRX;
using FtvxOI99gObSeaKTJtu;
using iHXbPQ1UWtUfeYq465;
using JdmqH03vFlnXJV8SXN;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.BarPart;

namespace BarScaleLabels
{
    internal class BarScaleLabelProvider : ComponentPartRenderer
    {
        #region Overrides of ComponentPartRenderer


        /// <summary>
        /// As an iterator, the cast and the checks run only when the result is enumerated. It
        /// yields zero, one or two runs.
        /// </summary>
        public override IEnumerable<FontRun> CreateLabels(IGraphicModel graphic, ServiceHost serviceHost)
        {
            var barModel = GraphicCast.Cast<BarModel>(graphic);

            if (barModel.BarScaleAndMarkInfo.IsShowPercentage)
            {
                yield return new FontRun(barModel.BarScaleAndMarkInfo.FontInfo,
                    "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+.-:/*%");
            }

            // Both flags must be true; if either is false, the scale font gets no run.
            if (barModel.BarScaleAndMarkInfo.ScalePropertyInfo.DisplayScale && barModel.BarScaleAndMarkInfo.ScalePropertyInfo.IsUseFlag)
            {
                yield return new FontRun(barModel.BarScaleAndMarkInfo.ScalePropertyInfo.FontInfo,
                    "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+.-:/*%");
            }
        }

        #endregion
    }
}
