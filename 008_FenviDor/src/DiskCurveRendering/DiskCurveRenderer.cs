/*
 * Yields up to three ScaleText entries for a disk curve model, one per enabled text element (time
 * scale, Y scale, live value), in that order, each pairing that element's font with the same fixed
 * character string.
 */
using B85kT3e2P5HHbxGmAu;
using bbsK8l326UT1q01Ejhv;
using ckqtcwmCtFPGmjaUsMP;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using ServiceHosting;
using System.Collections.Generic;

namespace DiskCurveRendering
{
    /// <summary>
    /// 円グラフのコアレンダラー
    /// </summary>
    internal class DiskCurveRenderer : GraphicPartRenderer
    {
        /// <summary>
        /// As an iterator, nothing here runs until the caller enumerates, so the model lookup is
        /// deferred too.
        /// </summary>
        public override IEnumerable<ScaleText> Render(IGraphicModel graphic, ServiceHost context)
        {
            var model = ComponentLookup.QbWFYofvxe<DiskCurveModel>(graphic);
            // Both flags must be true; if either is false, no time-scale entry is yielded.
            if (model.DiskCurveScaleInfo.UseTimeScale && model.DiskCurveScaleInfo.IsUseFlagX)
            {
                yield return new ScaleText(model.DiskCurveScaleInfo.FontInfoTime, "0123456789ABCDEFabcdef+.-:/*%");
            }
            if (model.DiskCurveScaleInfo.IsScaleY && model.DiskCurveScaleInfo.IsUseFlagY)
            {
                yield return new ScaleText(model.DiskCurveScaleInfo.FontInfoY, "0123456789ABCDEFabcdef+.-:/*%");
            }
            // Live text depends on this single flag, so a model with every flag set yields three
            // entries.
            if (model.DiskCurveScaleInfo.IsLive)
            {
                yield return new ScaleText(model.DiskCurveScaleInfo.LiveFontInfo, "0123456789ABCDEFabcdef+.-:/*%");
            }
            yield break;
        }
    }
}
