using System.IO;
using System.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The Codesys tag import (013's VariableTagManagerV2 path): the PLC project's symbol file read
    /// through the parser that VariableTagHelper picks for a Codesys driver.
    /// </summary>
    public class CodesysTagImportTests
    {
        private const string SymbolFile =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<Symbolconfiguration xmlns=\"http://www.3s-software.com/schemas/Symbolconfiguration.xsd\">" +
            "<Header />" +
            "<TypeList>" +
            "<TypeSimple name=\"T_INT\" typeclass=\"Int\" iecname=\"INT\" />" +
            "<TypeSimple name=\"T_BOOL\" typeclass=\"Bool\" iecname=\"BOOL\" />" +
            "<TypeSimple name=\"T_STRING_20\" typeclass=\"String\" iecname=\"STRING(20)\" />" +
            "<TypeUserDef name=\"T_Motor\" typeclass=\"Userdef\" iecname=\"Motor\">" +
            "<UserDefElement iecname=\"Speed\" type=\"T_INT\" />" +
            "<UserDefElement iecname=\"Running\" type=\"T_BOOL\" />" +
            "<UserDefElement iecname=\"Handle\" type=\"T_POINTER\" />" +
            "</TypeUserDef>" +
            "<TypeArray name=\"T_ARRAY_Motor\" typeclass=\"Array\" iecname=\"ARRAY [1..3] OF Motor\" basetype=\"T_Motor\">" +
            "<ArrayDim minrange=\"1\" maxrange=\"3\" />" +
            "</TypeArray>" +
            "</TypeList>" +
            "<NodeList><Node name=\"Application\">" +
            "<Node name=\"GVL\">" +
            "<Node name=\"Count\" type=\"T_INT\" access=\"ReadWrite\" />" +
            "<Node name=\"Label\" type=\"T_STRING_20\" access=\"ReadWrite\" />" +
            "<Node name=\"Pumps\" type=\"T_ARRAY_Motor\" access=\"ReadWrite\" />" +
            "</Node>" +
            "<Node name=\"PLC_PRG\"><Node name=\"Start\" type=\"T_BOOL\" /></Node>" +
            "<Node name=\"Empty\" />" +
            "</Node></NodeList>" +
            "</Symbolconfiguration>";

        [Fact]
        public void EveryListComesUnderTheOneApplicationNodeWithTypesArraysAndStructureMembers()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, SymbolFile);
            try
            {
                int codesysDriver = VariableTagUtil.CodeSysDriverIds.First();
                var tags = new VariableTagHelper(codesysDriver).StructVariableTagParser.GetStructVariableTagsFromFile(file);

                // The import dialog takes one application node and lists its lists as rows.
                var application = tags.Single();
                Assert.Equal("Application", application.Name);
                Assert.Equal(new[] { "GVL", "PLC_PRG" }, application.SubVariableTags.Select(t => t.Name));
                Assert.Equal("Start", application.SubVariableTags[1].SubVariableTags.Single().Name);
                var gvl = application.SubVariableTags[0];
                Assert.Equal(new[] { "Count", "Label", "Pumps" }, gvl.SubVariableTags.Select(t => t.Name));
                Assert.Equal("INT", gvl.SubVariableTags[0].DataType);
                Assert.Equal("STRING", gvl.SubVariableTags[1].DataType);
                Assert.Equal(20, gvl.SubVariableTags[1].StringLength);

                var pumps = gvl.SubVariableTags[2];
                var dim = pumps.ArrayDims.Single();
                Assert.Equal(1, dim.ArrStart);
                Assert.Equal(3, dim.ArrEnd);
                // A member of a type the file doesn't describe is left out.
                Assert.Equal(new[] { "Speed", "Running" }, pumps.SubVariableTags.Select(t => t.Name));
                Assert.Equal("BOOL", pumps.SubVariableTags[1].DataType);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileThatIsNoSymbolConfigurationGivesNoTags()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Vars><TypeList /></Vars>");
            try
            {
                Assert.Null(new CodesysTagParser().GetStructVariableTagsFromFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
