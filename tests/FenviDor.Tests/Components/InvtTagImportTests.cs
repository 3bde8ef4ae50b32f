using System.IO;
using System.Linq;
using FenviDor.Hmi.DeviceTag.INVTTagImport;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>The INVT tag import (017): the exported symbol file read into tags with arrays and structure members.</summary>
    public class InvtTagImportTests
    {
        [Fact]
        public void AStructureVariableAndAnArrayOfStructuresComeWithTheirMembers()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file,
                "<Vars>" +
                "<TypeList><TypeSimple Name=\"INT\" Size=\"2\" /></TypeList>" +
                "<UserDefineStruct><Struct Name=\"Motor\" Size=\"6\">" +
                "<StructItem Name=\"Speed\" Type=\"INT\" ByteOffset=\"0\" />" +
                "<StructItem Name=\"Limits\" Type=\"INT[2]\" ByteOffset=\"2\" />" +
                "</Struct></UserDefineStruct>" +
                "<UserDefineVars>" +
                "<VarItem Name=\"Pump\" Type=\"Motor\" ByteOffset=\"0\" />" +
                "<VarItem Name=\"Fans\" Type=\"Motor[3]\" ByteOffset=\"6\" />" +
                "</UserDefineVars>" +
                "<SoftWareElems />" +
                "</Vars>");
            try
            {
                var converter = new INVTCompactVarConverter();
                var tags = converter.GetStructVariableTagsFromFile(converter.DeserializeFromXml<INVTTagXmlInfo>(file), null);

                var pump = tags.Single(t => t.Name == "Pump");
                Assert.Equal("Motor", pump.DataType);
                Assert.Empty(pump.ArrayDims);
                Assert.Equal(new[] { "Speed", "Limits" }, pump.SubVariableTags.Select(m => m.Name));
                var limits = pump.SubVariableTags[1];
                Assert.Equal("INT", limits.DataType);
                Assert.Equal("2", limits.Offset);
                Assert.Equal(1, limits.ArrayDims.Single().ArrEnd);

                var fans = tags.Single(t => t.Name == "Fans");
                Assert.Equal("Motor", fans.DataType);
                Assert.Equal(0, fans.ArrayDims.Single().ArrStart);
                Assert.Equal(2, fans.ArrayDims.Single().ArrEnd);
                Assert.Equal(2, fans.SubVariableTags.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
