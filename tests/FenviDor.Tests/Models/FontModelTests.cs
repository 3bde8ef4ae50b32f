using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>The font of a text element (045), as the models load it from the project file and save it back.</summary>
    public class FontModelTests
    {
        [Fact]
        public void AFontIsSavedAsItWasLoadedAndAnOldLatticeFontKeepsItsName()
        {
            var stored = new FontInfoDto
            {
                Version = 0,
                FontType = FontTypeDto.Lattice,
                FontName = "Microsoft YaHei",
                FontSize = 24,
                Alignment = FontAlignmentDto.Right,
                HorizontalScaling = 80
            };

            var font = FontModel.Load(stored);

            Assert.Equal(FontType.Lattice, font.FontType);
            Assert.Equal(FontAlignment.Right, font.Alignment);
            Assert.Equal("Microsoft YaHei", font.FontName);
            var saved = font.Save();
            Assert.Equal(1, saved.Version);
            Assert.Equal(FontAlignmentDto.Right, saved.Alignment);
            Assert.Equal(FontTypeDto.Lattice, saved.FontType);
            Assert.Equal(80, saved.HorizontalScaling);
        }
    }
}
