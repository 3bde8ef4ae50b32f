using System;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Language;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Hmi.Types;
using FenviDor.Mvvm;

namespace DrawConversion
{
    /// <summary>
    /// Turns a text-type drawing into a static text graphic carrying the drawing's bounds, lock
    /// state and source text as a single label.
    /// </summary>
    internal class DrawToStaticTextConverter : cGcmreFeA1soRtJm3o.ConverterBase
    {

        public FenviDor.GraphicsDesign.GraphicsBaseDto ConvertDraw(FenviDor.Hmi.Transform.Fd2000.Data.Draw o, Fd2000Conversion.HmiProjectConverter t)
        {
            // Only text drawings are accepted; any other type throws rather than producing an
            // empty text item.
            if (o.Type != TextHolderSupport.TextHolder.Text)
            {
                throw new InvalidOperationException("The draw type must be " + TextHolderSupport.TextHolder.Text);
            }

            var result = StaticTextInfoDto.Default();
            var normalInfo = result.NormalInfo;
            normalInfo.Position.X = o.Left;
            normalInfo.Position.Y = o.Top;
            // Width and height come from edge differences, e.g. Left 10 and Right 110 give width
            // 100; a Right smaller than Left gives a negative size.
            normalInfo.Position.Width = o.Right - o.Left;
            normalInfo.Position.Height = o.Bottom - o.Top;
            normalInfo.Position.IsLocked = o.LockStatus;
            var fontSize = StaticTextContentInfoDto.Default();
            // The label is stored under language serial number 1 only.
            fontSize.LanguageSN = 1;
            fontSize.LabelContent =o.Source;
            normalInfo.StaticTextContentInfos.Add(fontSize);
            return result;
        }
    }
}
