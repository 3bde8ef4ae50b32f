using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Progress;
using FenviDor.Tests.Configs;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>
    /// 058's LanguageConfigurationService over the open project's language settings (as 030's HmiInitializationTask
    /// makes it): its Configurations are what TextLibService hands the text library, which adds each new language's
    /// texts to its items when they grow and lists the valid ones.
    /// </summary>
    [Collection("IDE host")]
    public class LanguageConfigurationServiceTests
    {
        [Fact]
        public void ALanguageAddedThroughTheServiceReachesTheTextLibrarysListAndIsSaved()
        {
            using (var set = new HmiConfigSetTests())
            {
                var config = HMIConfigInfo.Load(set._project, new ProgressMonitor());
                var service = new LanguageConfigurationService(config.LanguageConfigInfo);
                var added = new List<ILanguageConfigItem>();
                service.Configurations.CollectionChanged += (sender, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                        added.AddRange(e.NewItems.Cast<ILanguageConfigItem>());
                };

                var id = service.AddItem(new CultureInfo("de-DE"));

                Assert.Equal(new[] { 1, id }, service.Configurations.Select(c => c.Id));
                Assert.Equal("de-DE", added.Single().Culture.Name);
                Assert.True(config.LanguageConfigInfo.LanguageInfos.Single(l => l.SN == id).IsValid);
                var saved = HMIConfigInfo.Load(set._project, new ProgressMonitor()).LanguageConfigInfo.LanguageInfos;
                Assert.Equal("de-DE", saved.Single(l => l.SN == id).CultureInfo.Name);
            }
        }

        [Fact]
        public void ALanguageAddedAfterOneWasRemovedGetsANumberNoOtherLanguageHas()
        {
            using (var set = new HmiConfigSetTests())
            {
                var config = HMIConfigInfo.Load(set._project, new ProgressMonitor());
                var service = new LanguageConfigurationService(config.LanguageConfigInfo);
                var removed = service.AddItem(new CultureInfo("de-DE"));
                service.AddItem(new CultureInfo("fr-FR"));
                config.LanguageConfigInfo.LanguageInfos.Remove(config.LanguageConfigInfo.LanguageInfos.Single(l => l.SN == removed));

                var id = service.AddItem(new CultureInfo("it-IT"));

                Assert.Equal(new[] { 1, 3, 4 }, service.Configurations.Select(c => c.Id));
                Assert.Equal("it-IT", service.Languages.GetValue(id).Culture.Name);
            }
        }
    }
}
