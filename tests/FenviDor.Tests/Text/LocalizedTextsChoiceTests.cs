using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Project;
using FenviDor.Services;
using FenviDor.Tests.Programs;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Text
{
    /// <summary>The operation message's texts (017 LocalizedTextsView over LocalizedTextsInfo): once the text library
    /// was chosen, the view's other choice gives the typed texts back, one per language of the open project.</summary>
    [Collection("IDE host")]
    public class LocalizedTextsChoiceTests
    {
        [Fact]
        public void TheTypedTextChoiceBringsBackOneTextPerLanguage()
        {
            var resolver = OpenProject(1, 2);
            var texts = resolver.Resolve<LocalizedTextsInfo>().Load(new LocalizedTextsData(new LocalizedTextsDto { UsingType = TextUsingTypeDto.TextLib }));
            var xaml = File.ReadAllText(Path.Combine(MonoProcess.RepoRoot, "017_FenviDorHMI/src/Components/Common/LocalizedLanguage/LocalizedTextsView.xaml"));
            var parameter = Regex.Match(xaml, "x:Name=\"RdUseTag\"[^>]*ConverterParameter=(\\w+)").Groups[1].Value;

            // What the radio's EnumBooleanConverter gives back when it is checked.
            texts.UsingType = (TextUsingType)Enum.Parse(typeof(TextUsingType), parameter);

            Assert.Equal(TextUsingType.LocalizedLanguageList, texts.UsingType);
            Assert.Equal(new[] { 1, 2 }, System.Linq.Enumerable.Select(texts.LocalizedLanguageList, t => t.LanguageId));
        }

        /// <summary>An open project whose language configuration has the given language ids.</summary>
        private static IDependencyResolver OpenProject(params int[] languageIds)
        {
            var languages = new List<IReadonlyLanguageConfigItem>();
            foreach (var id in languageIds)
                languages.Add(Fake.Of<IReadonlyLanguageConfigItem>((name, args) => name == "get_Id" ? (object)id : null));
            var collection = Fake.Of<IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem>>((name, args) => name == "GetEnumerator" ? languages.GetEnumerator() : null);
            var languageConfig = Fake.Of<ILanguageConfigurationService>((name, args) => name == "get_Languages" ? collection : null);
            var services = new FsServiceContainerProvider(new ServiceMap(languageConfig));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            return container.Resolve<IDependencyResolver>();
        }

        private class ServiceMap : IServiceProvider
        {
            private readonly ILanguageConfigurationService _languages;
            public ServiceMap(ILanguageConfigurationService languages) { _languages = languages; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(ILanguageConfigurationService) ? _languages : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
