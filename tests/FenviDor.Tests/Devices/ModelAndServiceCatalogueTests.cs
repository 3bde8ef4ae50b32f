using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Tests.Configs;
using FenviDor.Utility;
using Xunit;

namespace FenviDor.Tests.Devices
{
    /// <summary>
    /// What the device package shipped beside the program (..\Device, ..\Link) opens to a project: the model's product id
    /// in the sets of PIDUtils (002 PIDUtils.xml) that gate its jobs.
    /// </summary>
    [Collection("IDE host")]
    public class ModelAndServiceCatalogueTests
    {
        private static readonly string Home = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void The_shipped_model_stands_in_the_set_that_builds_and_shows_mqtt()
        {
            var model = HMIConfig.Load(XElement.Load(Path.Combine(Home, "..", "Device", "HMI", "HMI_index.cfg"))
                .Elements("HMITypes").Elements("HMIType").Single(), new HmiConfigSetTests.AllPanels());

            // 008 LibSegBuilder builds the MQTT output, and 060 LibraryNode shows its library, for HMI63Series or HMI73Series.
            Assert.Contains(model.ID, PIDUtils.HMI63Series);
        }
    }
}
