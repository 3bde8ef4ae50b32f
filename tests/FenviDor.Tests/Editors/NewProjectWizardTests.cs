using System.ComponentModel;
using System.IO;
using FenviDor.Wizard;
using ICSharpCode.Core;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>The new-project wizard's model (006 MainWizardModel): the project's name is checked against the folder it
    /// goes in before the project is created.</summary>
    [Collection("IDE host")]
    public class NewProjectWizardTests
    {
        [Fact]
        public void AProjectNameIsCheckedAgainstItsFolder()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var model = MainWizardModel.NewProjectCreateResult();
            IDataErrorInfo errors = model;
            string folder = Path.Combine(Path.GetTempPath(), "projects");
            int longest = (193 - folder.Length) / 2;

            model.Location = folder;
            model.Name = new string('a', longest);
            Assert.Equal(string.Empty, errors["Name"]);
            Assert.Equal(string.Empty, errors["Location"]);

            model.Name = new string('a', longest + 1);
            Assert.StartsWith(StringParser.Parse("${res:FenviDor.Wizard.LocationLength}") + folder.Length, errors["Name"]);

            model.Name = "....";
            Assert.Equal(StringParser.Parse("${res:工程名称不能全部是“．”！}"), errors["Name"]);

            model.Name = "Line1";
            model.Location = "projects";
            Assert.Equal(StringParser.Parse("${res:FenviDor.Wizard.NotValidLocation}"), errors["Location"]);
        }
    }
}
