using System;
using System.IO;
using System.Linq;
using FenviDor.ComponentLibrary;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Configs
{
    /// <summary>
    /// The user component library of a project (005's ComponentLibInfo): one folder a category under HMI\Lib\Components.
    /// </summary>
    [Collection("IDE host")]
    public class ComponentLibraryTests : IDisposable
    {
        private readonly string _project = Path.Combine(Path.GetTempPath(), "configs-lib-" + Guid.NewGuid().ToString("N"));
        private readonly string _library;

        public ComponentLibraryTests()
        {
            _library = Path.Combine(_project, ComponentLibInfo.RelativeFileName);
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        public void Dispose()
        {
            Directory.Delete(_project, true);
        }

        [Fact]
        public void CategoriesLoadFromTheirFoldersAndARenameOrRemovalReachesTheFolders()
        {
            Category("Valves");
            Category("Pumps");

            var library = ComponentLibInfo.Load(_project);
            Assert.Equal(new[] { "Valves", "Pumps" }, library.Category.Select(c => c.Name).ToArray());

            library.Category[1].Name = "Motors";
            library.Category.RemoveAt(0);
            library.Save();

            Assert.Equal(new[] { "Motors" }, Directory.GetDirectories(_library).Select(Path.GetFileName).ToArray());
            var loaded = ComponentLibInfo.Load(_project);
            Assert.Equal("Motors", loaded.Category.Single().Name);
        }

        private void Category(string name)
        {
            var dir = Path.Combine(_library, name);
            Directory.CreateDirectory(dir);
            var category = ComponentLibCategoryInfo.CreateAsChild();
            category.Name = name;
            category.SaveToFile(Path.Combine(dir, ComponentLibCategoryInfo.RelativeFileName));
            // Categories come in the order their folders were made.
            Directory.SetCreationTime(dir, DateTime.Now.AddMinutes(Directory.GetDirectories(_library).Length));
        }
    }
}
