using System;
using System.IO;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using TagTexts;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's switch-label text parameters (008 TagTextBuilder): a label's placement, loaded from the
    /// project as the model loads it, compiles into the TxtPrm record of fshmi.bin (written by 053).</summary>
    public class TagTextTests
    {
        private static TagLanguageTextModel Label(TagHorizontalAlignmentTypeDto horizontal, double horizontalMargin,
            TagVerticalAlignmentTypeDto vertical, double verticalMargin)
        {
            return TagLanguageTextModel.Load(new TagLanguageTextInfoDto
            {
                LanguageSN = 1,
                LanguageText = "Start",
                TagHorizontalPosition = new TagHorizontalPositionInfoDto { TagHorizontalAlignmentType = horizontal, Margin = horizontalMargin },
                TagVerticalPosition = new TagVerticalPositionInfoDto { TagVerticalAlignmentType = vertical, Margin = verticalMargin },
            });
        }

        [Fact]
        public void PlacementCompilesIntoTheTextRecordFlagsAndMargins()
        {
            var record = Label(TagHorizontalAlignmentTypeDto.Right, 2.5, TagVerticalAlignmentTypeDto.Bottom, 3.5).BuildTagText();

            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            record.Write(writer, new WriteContext(new StartSeg(), writer));
            var reader = new BinaryReader(new MemoryStream(stream.ToArray()));

            // The base bit 2, right (512) and bottom (8192); margins rounded half to even.
            Assert.Equal(2u | 512u | 8192u, reader.ReadUInt32());
            Assert.Equal((ushort)2, reader.ReadUInt16());
            Assert.Equal((ushort)4, reader.ReadUInt16());
            Assert.Equal(8, stream.Length);
        }

        [Fact]
        public void AMarginTheRecordCannotHoldFailsTheCompile()
        {
            var label = Label(TagHorizontalAlignmentTypeDto.Center, -1, TagVerticalAlignmentTypeDto.Top, 0);

            Assert.Throws<OverflowException>(() => label.BuildTagText());
        }
    }
}
