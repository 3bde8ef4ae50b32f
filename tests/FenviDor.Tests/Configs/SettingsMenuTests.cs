using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenviDor.AddIn.Commands.StudioSetup;
using FenviDor.HMI;
using ICSharpCode.Core;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Configs
{
    /// <summary>
    /// The settings menus open the settings dialog through AppService's "OpenHMIConfigurationView" with a page id;
    /// the dialog (HMIConfigurationViewModel) keys its pages by the ids of HMIConfigFactory's configs, each config's
    /// Identity (the configs name their WPF view models, which Mono can't load, so the list itself is not made here).
    /// </summary>
    [Collection("IDE host")]
    public class SettingsMenuTests
    {
        private static readonly List<Guid> Opened = new List<Guid>();

        public static void Open(Guid id)
        {
            Opened.Add(id);
        }

        [Fact]
        public void EachSettingsMenuOpensAPageOfTheDialog()
        {
            var table = (Dictionary<string, ServiceConfig>)typeof(AppService).GetField("_serviceConfigs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            table["OpenHMIConfigurationView"] = new ServiceConfig { ServiceName = "OpenHMIConfigurationView", ServiceTypeName = "FenviDor.Tests.Configs.SettingsMenuTests, FenviDor.Tests", MethodName = "Open" };
            var menus = new Dictionary<AbstractMenuCommand, Guid>
            {
                { new UserLevelCommand(), UserLevelConfig.Identity },
                { new UserRuleCommand(), UserPermissionConfig.Identity },
                { new NormalFontTemplateCommand(), FontTemplateConfig.Identity },
                { new LanguageSettingsCommand(), FenviDor.HMI.LanguageConfig.Identity },
            };

            foreach (var menu in menus)
            {
                Opened.Clear();
                menu.Key.Run();
                Assert.Equal(menu.Value, Opened.Single());
            }
        }
    }
}
