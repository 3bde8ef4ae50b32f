using System.Collections.Generic;
using System.IO;
using System.Text;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using StringTables;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's string table (008 StringTables.StringTableBuilder, as the studio's service container hands
    /// it out): the names the part builders ask for get their numbers, and the table built at the end of the build,
    /// written by 053, finds every name at its offset.</summary>
    [Collection("IDE host")]
    public class StringTableTests
    {
        [Fact]
        public void NamesGetTheirNumbersAndAreFoundAtTheirOffsetsInTheImage()
        {
            var table = new StringTableBuilder();
            table.Reset();
            StrTab closed = null;
            table.SetCompletedCallback(t => closed = t);

            Assert.Equal(2u, table.GetOrAddStringIndex("Pump"));
            Assert.Equal(3u, table.GetOrAddStringIndex("启动"));
            Assert.Equal(2u, table.GetOrAddStringIndex("Pump"));
            Assert.Equal(4u, table.GetOrAddStringIndex("é"));
            table.Build();

            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            closed.Write(writer, new WriteContext(new StartSeg(), writer));
            var reader = new BinaryReader(new MemoryStream(stream.ToArray()));
            reader.ReadUInt32();
            Assert.Equal(4u, reader.ReadUInt32());
            int bytes = (int)reader.ReadUInt32();
            Assert.Equal(0, bytes % 4);
            byte[] buffer = reader.ReadBytes(bytes);
            var names = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                int offset = (int)reader.ReadUInt32();
                int end = System.Array.IndexOf(buffer, (byte)0, offset);
                names.Add(Encoding.UTF8.GetString(buffer, offset, end - offset));
            }
            Assert.Equal(new[] { "", "Pump", "启动", "é" }, names);
        }
    }
}
