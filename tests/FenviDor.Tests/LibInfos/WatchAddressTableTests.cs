using System;
using System.IO;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.LibInfos
{
    /// <summary>004's watch-address table as the project loads it from HMI\System\WatchAddressTable.cfg.</summary>
    [Collection("IDE host")]
    public class WatchAddressTableTests
    {
        public WatchAddressTableTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new FormulaLibraryTests.NoProject());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void AWatchedStringAndNumberAreSavedAndLoadedBackWithTheirRegisterCounts()
        {
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "WatchAddressTable.cfg");
            var table = XmlFileModelBase<WatchAddressTableInfo>.TryLoadAsChild(file);
            var text = WatchAddressItemInfo.CreateAsChild();
            text.Name = "Batch";
            text.NewDataType = WatchAddressDataType.String;
            text.WordCount = 5;
            var number = WatchAddressItemInfo.CreateAsChild();
            number.Name = "Count";
            number.NewDataType = WatchAddressDataType.Int32;
            table.WatchAddressItems.Add(text);
            table.WatchAddressItems.Add(number);

            // Two characters share a register unless the text is Unicode.
            Assert.Equal(3, text.AddressInfo.WordCount);
            Assert.Equal(DataType.String, text.AddressInfo.DataType);
            Assert.Equal(2, number.AddressInfo.WordCount);
            table.Save();

            var loaded = XmlFileModelBase<WatchAddressTableInfo>.TryLoadAsChild(file);
            Assert.Equal(2, loaded.WatchAddressItems.Count);
            Assert.Equal(WatchAddressDataType.String, loaded.WatchAddressItems[0].NewDataType);
            Assert.Equal(5, loaded.WatchAddressItems[0].WordCount);
            Assert.Equal(WatchAddressDataType.Int32, loaded.WatchAddressItems[1].NewDataType);
            Assert.Equal(DataType.Int32, loaded.WatchAddressItems[1].AddressInfo.DataType);
        }
    }
}
