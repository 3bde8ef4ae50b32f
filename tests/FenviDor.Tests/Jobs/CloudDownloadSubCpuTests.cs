using System.Xml.Linq;
using FenviDor.Build.Views.CloudDownLoad;
using FenviDor.HMIWizard.Configurations;
using Xunit;

namespace FenviDor.Tests.Jobs
{
    /// <summary>
    /// The cloud download dialog (008 CloudDownloadViewModel, opened by the cloud download operation) marks the panel's
    /// sub-processors: it counts and reads the sub-CPUs of the panel's model as the device index loads them.
    /// </summary>
    public class CloudDownloadSubCpuTests
    {
        [Fact]
        public void TheDialogCountsAndReadsThePanelsSubCpus()
        {
            var config = HMIConfig.Load(XElement.Parse(
                "<HMIType ID=\"7\" Name=\"P7\"><SubCPUs><SubCPU SubID=\"31\" Runtime=\"c31\" /><SubCPU SubID=\"32\" /></SubCPUs></HMIType>"),
                Fake.Of<IHmiConfigStrategy>());

            Assert.Equal(2, CloudDownloadViewModel.GetSubCpuCount(config.SubCPUs));
            Assert.Equal(32, CloudDownloadViewModel.GetSubCpuId(config.SubCPUs[1]));
        }
    }
}
