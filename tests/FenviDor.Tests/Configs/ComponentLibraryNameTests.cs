using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FenviDor.ComponentLibrary;
using FenviDor.Tests.Programs;
using Torvoto.Core;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Configs
{
    /// <summary>
    /// 005's category name rule: a name another category of the open project's library holds is refused. The rule asks
    /// AppService for "HMI.GetComponentLib" (046's CombinationService in the program, which reads the open project);
    /// here the key serves the library the test loaded.
    /// </summary>
    [Collection("IDE host")]
    public class ComponentLibraryNameTests : IDisposable
    {
        private static ComponentLibCategoryCollection _open;
        private readonly string _project = MonoProcess.NewFolder();

        public static ComponentLibCategoryCollection OpenLibrary()
        {
            return _open;
        }

        public ComponentLibraryNameTests()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var table = (Dictionary<string, ServiceConfig>)typeof(AppService).GetField("_serviceConfigs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            table["HMI.GetComponentLib"] = new ServiceConfig { ServiceName = "HMI.GetComponentLib", ServiceTypeName = "FenviDor.Tests.Configs.ComponentLibraryNameTests, FenviDor.Tests", MethodName = "OpenLibrary" };
        }

        public void Dispose()
        {
            _open = null;
        }

        [Fact]
        public void ACategoryTakingAnotherCategorysNameIsRefused()
        {
            var library = Path.Combine(_project, ComponentLibInfo.RelativeFileName);
            foreach (var name in new[] { "Valves", "Pumps" })
            {
                var category = ComponentLibCategoryInfo.CreateAsChild();
                category.Name = name;
                Directory.CreateDirectory(Path.Combine(library, name));
                category.SaveToFile(Path.Combine(library, name, ComponentLibCategoryInfo.RelativeFileName));
            }
            _open = ComponentLibInfo.Load(_project).Category;
            var pumps = _open[0].Name == "Pumps" ? _open[0] : _open[1];

            pumps.Name = "Valves";
            Assert.Contains(pumps.BrokenRulesCollection, r => r.Property == ComponentLibCategoryInfo.NameProperty.Name && r.Description.Contains("组件库名称已存在"));

            pumps.Name = "Motors";
            Assert.True(pumps.IsValid);
        }
    }
}
