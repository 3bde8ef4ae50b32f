using System;
using System.IO;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using RotateConversion;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's rotation record (008 RotateConverter, as the component builder calls it for a static
    /// text): a graphic's rotation, loaded from the project as the model loads it, compiles into the TRotate record of
    /// fshmi.bin (written by 053).</summary>
    public class RotateTests
    {
        private static GraphicsRotateModel Rotate(RotatePositionTypeDto position, double angle)
        {
            return GraphicsRotateModel.Load(new GraphicsRotateDto { RotatePosition = position, Angle = angle });
        }

        [Fact]
        public void PivotAndAngleCompileIntoTheRotationRecord()
        {
            TRotate record = Rotate(RotatePositionTypeDto.RightBottom, 600).ToRotate();

            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            record.Write(writer, new WriteContext(new StartSeg(), writer));
            var reader = new BinaryReader(new MemoryStream(stream.ToArray()));

            // Bit 0 always, right (0x200) and bottom (0x2000); the angle keeps its low 9 bits (600 -> 88) at bit 16.
            Assert.Equal(1u | 0x200u | 0x2000u | (88u << 16), reader.ReadUInt32());
            Assert.Equal(4, stream.Length);
        }

        [Fact]
        public void ANegativeAngleOrAnUnknownPivotFailsTheCompile()
        {
            Assert.Throws<OverflowException>(() => Rotate(RotatePositionTypeDto.Center, -90).ToRotate());

            var unknown = Rotate(RotatePositionTypeDto.Center, 0);
            unknown.RotatePosition = (RotatePositionType)99;
            Assert.Throws<InvalidOperationException>(() => unknown.ToRotate());
        }
    }
}
