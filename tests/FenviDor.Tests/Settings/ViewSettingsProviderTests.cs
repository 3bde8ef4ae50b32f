using System.Xml.Linq;
using ICSharpCode.Core;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>
    /// The dialogs' window settings (044 DefaultViewSettingsProvider) come from viewSettings/ViewSettings.xml in the host's
    /// data folder, which the library ships; without it the provider, and every dialog that asks it, throws. The provider
    /// itself reads the work area of WPF's SystemParameters, so under Mono only the file it reads is checked.
    /// </summary>
    public class ViewSettingsProviderTests
    {
        [Fact]
        public void TheViewSettingsFileShipsInTheDataFolderThatTheProviderReads()
        {
            var file = PathManager.DataDirectory.CombineDirectory("viewSettings").CombineFile("ViewSettings.xml");

            var settings = XElement.Load((string)file);

            Assert.Equal("ViewSettings", settings.Name.LocalName);
        }
    }
}
