/*
 * Yields up to three font labels for a disk curve graphic, each pairing the font of an enabled
 * scale text with the same fixed character set.
 */
using BuildContexts;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FontLabels;
using jCtZ7YbZGPXvjIqW8ee;
using omXZnIN6jKIevvGBvo;
using System.Collections.Generic;

namespace DiskCurveLabels;

internal class DiskCurveLabelProvider : LabelProviderBase
{
    public override IEnumerable<FontLabel> EnumerateDiskCurveLabels(
      IGraphicModel graphic,
      ServiceContainer serviceContainer)
    {
        DiskCurveModel model = ComponentHelper.aUK9qMSCYP<DiskCurveModel>(graphic);
        // The time-axis label needs both the time scale and its X flag; either one alone yields
        // nothing.
        if (model.DiskCurveScaleInfo.UseTimeScale && model.DiskCurveScaleInfo.IsUseFlagX)
        {
            yield return new FontLabel(model.DiskCurveScaleInfo.FontInfoTime, "0123456789ABCDEFabcdef+.-:/*%");
        }
        if (model.DiskCurveScaleInfo.IsScaleY && model.DiskCurveScaleInfo.IsUseFlagY)
        {
            yield return new FontLabel(model.DiskCurveScaleInfo.FontInfoY, "0123456789ABCDEFabcdef+.-:/*%");
        }
        // The live font is checked on its own flag, so any mix of the three labels can come out,
        // including none.
        if (model.DiskCurveScaleInfo.IsLive)
        {
            yield return new FontLabel(model.DiskCurveScaleInfo.LiveFontInfo, "0123456789ABCDEFabcdef+.-:/*%");
        }
    }
}
