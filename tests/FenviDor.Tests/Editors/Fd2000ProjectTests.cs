using System;
using System.IO;
using System.Linq;
using FenviDor.Hmi.Transform.Fd2000.Data;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>The legacy FD2000 project files as the importer reads them (001 EvProject, HmiProject).</summary>
    public class Fd2000ProjectTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "editors-fd2000-" + Guid.NewGuid().ToString("N"));

        public Fd2000ProjectTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Write(string name, string xml)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void ALegacyProjectIsReadWithItsPanelsAndTextLibrary()
        {
            var project = EvProject.LoadFromFile(Write("Demo.EV",
                "<EVProject Name=\"Demo\">" +
                "<HMIs><HMI SystemID=\"12\" ProjectID=\"1\" /></HMIs>" +
                "<TextObjects><LableText Name=\"Alarm\" StateCount=\"2\">" +
                "<State><Text>Off</Text><Text>Aus</Text></State>" +
                "<State><Text>On</Text><Text>Ein</Text></State>" +
                "</LableText></TextObjects>" +
                "</EVProject>"));

            Assert.Equal("Demo", project.Name);
            Assert.Equal(12, project.Hmis.Single().SystemId);
            var text = project.TextObjects.Single();
            Assert.Equal("Alarm", text.Name);
            Assert.Equal(2, text.StateCount);
            Assert.Equal(new[] { "On", "Ein" }, text.States[1].Texts);
        }

        [Fact]
        public void APanelIsReadWithItsWindowsAndTheirParts()
        {
            var hmi = HmiProject.LoadFromFile(Write("HMI1.xml",
                "<HMI Name=\"Panel\"><Frames>" +
                "<Window ProjectID=\"3\" Name=\"Main\"><Parts>" +
                "<Part Type=\"Button\"><Position><Left>10</Left><Top>20</Top><Right>110</Right><Bottom>60</Bottom></Position></Part>" +
                "<draw Type=\"Text\"><Position><Left>0</Left><Top>0</Top><Right>50</Right><Bottom>10</Bottom><lock_status>true</lock_status></Position><Source>Hello</Source></draw>" +
                "<Group><GParts><Part Type=\"Lamp\" /></GParts></Group>" +
                "</Parts></Window>" +
                "</Frames><Macros><Macro ID=\"7\" Name=\"Init\">x = 1;</Macro></Macros></HMI>"));

            var window = hmi.Windows.Single();
            Assert.Equal("Main", window.Name);
            Assert.Equal(3, window.Parts.Count);
            var button = Assert.IsType<Part>(window.Parts[0]);
            Assert.Equal("Button", button.Type);
            Assert.Equal(100, button.Position.GetWidth());
            var draw = Assert.IsType<Draw>(window.Parts[1]);
            Assert.Equal("Hello", draw.Source);
            Assert.True(draw.LockStatus);
            Assert.Equal("Lamp", Assert.IsType<Part>(Assert.IsType<Group>(window.Parts[2]).GParts.Single()).Type);
            Assert.Equal(7, hmi.Macros.Single().Id);
        }
    }
}
