/*
 * Converts a text-type draw record into a static text graphics object, copying its position, size
 * and lock state and adding one text content entry built from the draw's source.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;

namespace DrawConversion
{
    internal class DrawToStaticTextConverter : FenviDor.Hmi.Transform.DrawHandler
    {

        public override FenviDor.GraphicsDesign.GraphicsBaseDto Transform(FenviDor.Hmi.Transform.Fd2000.Data.Draw o, Fd2000Conversion.HmiProjectConverter t)
        {
            // Only text draws are accepted and any other type throws, so callers must route draws
            // by type before calling this.
            if (o.Type != Fd2000.Startup.StartupHolder.Text)
            {
                throw new InvalidOperationException("The draw type must be " + Fd2000.Startup.StartupHolder.Text);
            }

            var result = StaticTextInfoDto.Default();
            var normalInfo = result.NormalInfo;
            normalInfo.Position.X = o.Position.Left;
            normalInfo.Position.Y = o.Position.Top;
            normalInfo.Position.Width = o.Position.GetWidth();
            normalInfo.Position.Height = o.Position.GetHeight();
            normalInfo.Position.IsLocked = o.LockStatus;
            var fontSize = StaticTextContentInfoDto.Default();
            // The single content entry is tagged with language 1 and carries the draw's Source
            // unchanged.
            fontSize.LanguageSN = 1;
            fontSize.LabelContent =o.Source;
            normalInfo.StaticTextContentInfos.Add(fontSize);
            return result;
        }
    }
}
