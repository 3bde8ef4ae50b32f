/*
 * Lists the font and character-set pairs that a bar graphic's text labels need, one entry for each
 * label kind that is switched on. The model is cast to BarModel, then the percentage label and the
 * scale label are checked in turn, so the sequence holds zero, one or two entries, with percentage
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Core;
using Torvoto.Core.Exceptions;
using FenviDor.Factories;
using FenviDor.Graphic;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.CompoundEllipsePart;
using FenviDor.Hmi.Components.Parts.CurveFormPart;
using Glyphs;
using FenviDor.Hmi.Components.Parts.ImagePart;
using FenviDor.Hmi.Components.Parts.MacroPart;
using FenviDor.Hmi.Components.Parts.PolylinePart;
using FenviDor.Hmi.Components.Parts.SubTitlePart;
using FenviDor.Hmi.Components.Parts.VectorGraph;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.CompoundEllipsePart;
using FenviDor.Hmi.Models.Components.Parts.CurveFormPart;
using FenviDor.Hmi.Models.Components.Parts.ImagePart;
using FenviDor.Hmi.Models.Components.Parts.MacroPart;
using FenviDor.Hmi.Models.Components.Parts.PolylinePart;
using FenviDor.Hmi.Models.Components.Parts.SubTitlePart;
using FenviDor.Hmi.Models.Components.Parts.VectorGraph;
using FenviDor.Hmi.Presenters.ExtentionsMethod.GraphicsDesigner;
using Locators;
using ContinuousLinq;
using FenviDor.Hmi.Components;
using InvalidOperationException=System.InvalidOperationException;
using ISubTitleModel=FenviDor.Hmi.Models.Components.Parts.SubTitlePart.ISubTitleModel;
using Options;
using FenviDor.Hmi.Models.Components.Parts.BackgroundPart;

namespace GraphicData
{
    internal class BarGraphicDataProvider : GraphicDataProvider
    {
        /// <summary>
        /// The method is an iterator, so the flags are read only when the result is enumerated, and
        /// the context parameter is never used.
        /// </summary>
        public override IEnumerable<FontEntry> EnumerateBarLabels(IGraphicModel graphicModel, BuildContext context)
        {
            var graphic = graphicModel;
            var bar = graphic.CastTo<BarModel>();

            if (bar.BarScaleAndMarkInfo.IsShowPercentage)
            {
                // Both entries carry the same fixed character set of decimal and hex digits, signs
                // and punctuation, and only the font differs: the percentage font here and the
                // scale font below.
                yield return new FontEntry(bar.BarScaleAndMarkInfo.FontInfo,
                    "0123456789ABCDEFabcdef+.-:/*%");
            }
            // The scale entry needs both DisplayScale and IsUseFlag to be true; for example,
            // DisplayScale true with IsUseFlag false yields only the percentage entry, if that one
            // is on.
            if (bar.BarScaleAndMarkInfo.ScalePropertyInfo.DisplayScale
                && bar.BarScaleAndMarkInfo.ScalePropertyInfo.IsUseFlag)
            {
                yield return new FontEntry(bar.BarScaleAndMarkInfo.ScalePropertyInfo.FontInfo,
                    "0123456789ABCDEFabcdef+.-:/*%");
            }
        }
    }
}
