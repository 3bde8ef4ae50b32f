/*
 * Converts a static-text Draw into a StaticTextInfoDto: it copies the rectangle and lock state
 * into the default DTO's position, then adds one content entry holding the draw's source text.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;
using Graphics.Transform;

namespace GraphicsConversion
{
    internal class StaticTextDrawTransform : IGraphicsBuilder
    {
        public GraphicsBaseDto ToDto(Draw o, ConversionContext t)
        {
            if (o.Type != DrawTypeNames.StaticText)
            {
                throw new InvalidOperationException("The draw type must be " + DrawTypeNames.StaticText);
            }

            var result = StaticTextInfoDto.Default();

            // The cast assumes StaticTextInfoDto.Default() supplies a StaticTextNormalInfoDto as
            // its NormalInfo.
            var info = (StaticTextNormalInfoDto)result.NormalInfo;

            info.Position.X = o.Left;
            info.Position.Y = o.Top;

            // The size comes from the edges, so Left 10 and Right 110 give Width 100.
            info.Position.Width = o.Right - o.Left;
            info.Position.Height = o.Bottom - o.Top;

            info.Position.IsLocked = o.LockStatus;


            //将默认值当作配置文件将以下的字符串插入到languageinfo的content中
            var staticText = StaticTextContentInfoDto.Default();
            // The text is attached only to language serial number 1.
            staticText.LanguageSN = 1;
            staticText.LabelContent = o.Source;

            info.StaticTextContentInfos.Add(staticText);
            return result;
        }
    }
}
