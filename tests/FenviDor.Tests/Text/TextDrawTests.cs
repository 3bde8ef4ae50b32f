using System;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using Xunit;

namespace FenviDor.Tests.Text
{
    /// <summary>
    /// A shape's text drawn into its display buffer (009's TextUtils.DrawText, behind TextHelper): the lines take the
    /// place the font's alignment gives them in the rectangle. TextHelper's own overloads read the font from WPF
    /// objects (FontParameter), which Mono can't load, and return nothing; FGL's stand-in loads no glyphs, so the
    /// lines are as wide as nothing and as high as the font.
    /// </summary>
    public class TextDrawTests
    {
        private static TRect Draw(uint alignment)
        {
            var font = new TFont { _flag = alignment | 2u, _size = 12, _rowSpace = 2 };
            var dsp = new DspBuf { _rt = new TRect(0, 0, 200, 100), _colorBits = 32 };
            return TextUtils.DrawText(new TRect(10, 20, 100, 40), "ab\ncd", font, dsp, 0);
        }

        [Fact]
        public void TheLinesLandWhereTheFontsAlignmentPutsThemInTheRectangle()
        {
            var left = Draw(0u);
            var centre = Draw(16u);
            var right = Draw(32u);

            // two lines of 12 with 2 between: 26 high, centred in the 40 from 20
            Assert.Equal(27, centre._y1);
            Assert.Equal(26, centre.Height);
            Assert.Equal(10, left._x1);
            Assert.Equal(60, centre._x1);
            Assert.Equal(109, right._x2);
        }

        [Fact]
        public void TextHelperRefusesAMissingFont()
        {
            Assert.Throws<ArgumentNullException>(() => TextHelper.DrawText("ab", (FenviDor.Hmi.Font.IReadonlyFont)null, default(DspBuf)));
        }
    }
}
