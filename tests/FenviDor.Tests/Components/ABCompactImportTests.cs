using System.IO;
using FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>The AB compact import (017): the exported .L5X file read into its controller content.</summary>
    public class ABCompactImportTests
    {
        [Fact]
        public void AnArrayOfStructuresIsReadWithItsElements()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file,
                "<RSLogix5000Content><Controller><Tags>" +
                "<Tag Name=\"Motors\" TagType=\"Base\" DataType=\"Motor\"><Data Format=\"Decorated\">" +
                "<Array DataType=\"Motor\"><Element Index=\"[0]\"><Structure DataType=\"Motor\" /></Element>" +
                "<Element Index=\"[1]\"><Structure DataType=\"Motor\" /></Element></Array>" +
                "</Data></Tag>" +
                "</Tags></Controller></RSLogix5000Content>");
            try
            {
                var content = new ABCompactVarConver().DeserializeFromXml<ABCompactConverInfo>(file);

                Assert.NotNull(content);
                Assert.Equal(2, content.Controller.Tag[0].Data[0].array.Element.Length);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
