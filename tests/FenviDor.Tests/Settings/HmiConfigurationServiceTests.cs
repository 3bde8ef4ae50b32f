using FenviDor.HMI;
using FenviDor.Progress;
using FenviDor.Tests.Configs;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>058's HmiConfigurationService over a project's settings set (the files HmiConfigSetTests writes).</summary>
    [Collection("IDE host")]
    public class HmiConfigurationServiceTests
    {
        [Fact]
        public void SettingsSavedThroughTheServiceAreReadBackByTheirNamesFromTheFiles()
        {
            using (var set = new HmiConfigSetTests())
            {
                var service = new HmiConfigurationService();
                Assert.Null(service.GetConfigurationPropertyValue("GlobalConfigInfo", "BuzzerTime"));
                var config = HMIConfigInfo.Load(set._project, new ProgressMonitor());
                service.Initialize(config);
                config.GlobalConfigInfo.BuzzerTime = 75;
                config.ExtendedPropertyInfo.IsVectorFont = true;
                service.Save();

                var reread = new HmiConfigurationService();
                reread.Initialize(HMIConfigInfo.Load(set._project, new ProgressMonitor()));
                Assert.Equal(75d, reread.GetConfigurationPropertyValue("GlobalConfigInfo", "BuzzerTime"));
                Assert.Equal(true, reread.GetConfigurationPropertyValue("ExtendedPropertyInfo", "IsVectorFont"));
                Assert.Null(reread.GetConfigurationPropertyValue("GlobalConfigInfo", "NoSuchSetting"));
                Assert.Null(reread.GetConfigurationPropertyValue("NoSuchConfig", "BuzzerTime"));
            }
        }
    }
}
