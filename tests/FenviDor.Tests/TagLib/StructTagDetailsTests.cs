using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.DeviceTag;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.TagLib
{
    /// <summary>
    /// A device port's struct tags as the tag library reads them from the project's tag file (one row per array
    /// element), and a comment edited on one element saved back to that file. The device tag page (017's
    /// DeviceTagItemViewModel) keeps one type name for each data type member when a member is renamed.
    /// </summary>
    [Collection("IDE host")]
    public class StructTagDetailsTests : IDisposable
    {
        private const string Header = "Id,Name,DataType,IsArray,Start,End,Index,Maxvalue,Minvalue,StationNo,Comments";
        private readonly string _project = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "structtags-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _tags;

        public StructTagDetailsTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => null));
            IoC.Initialize(new UnityDependencyResolver(container));
            _tags = Directory.CreateDirectory(Path.Combine(_project, @"HMI\System\StructTags")).FullName;
            StructTagCollection.Reload(new global::Torvoto.DirectoryName(_project));
            StructTagCollection.CleanCache(null);
        }

        public void Dispose()
        {
            StructTagCollection.CleanCache(null);
            Directory.Delete(_project, true);
        }

        [Fact]
        public void AnArrayIsOneTagOfItsElementsAndAnElementsCommentIsSavedBack()
        {
            var file = Write(3,
                "1,Speed,INT,0,0,0,0,100,0,1,motor speed",
                "2,Temps,REAL,1,0,2,0,500,-50,1,",
                "2,Temps,REAL,1,0,2,1,500,-50,1,",
                "2,Temps,REAL,1,0,2,2,500,-50,1,");

            var tags = StructTagCollection.LoadStructTags(3);
            Assert.Equal(new[] { "Speed", "Temps" }, tags.Select(t => t.Name));
            Assert.Equal("REAL[0,2]", tags[1].DataType);
            var elements = StructTagCollection.LoadStructTagDetails(3, 2);
            Assert.Equal(new int?[] { 0, 1, 2 }, elements.Select(e => e.Index));

            var before = new DeviceStructTagArrayItemData { Id = 2, Name = "Temps", Index = 1, Comments = elements[1].Comments };
            elements[1].Comments = "outlet";
            Assert.True(StructTagCollection.SaveStructTagDetails(3, new List<DeviceStructTagArrayItemData> { before }));

            StructTagCollection.CleanCache(3);
            Assert.Equal("outlet", StructTagCollection.LoadStructTagDetails(3, 2).Single(e => e.Index == 1).Comments);
            var reloaded = StructTagCollection.LoadStructTags(3);
            Assert.Equal("REAL[0,2]", reloaded.Single(t => t.Name == "Temps").DataType);
            Assert.Equal("motor speed", reloaded.Single(t => t.Name == "Speed").Comments);
            Assert.False(File.Exists(file + ".bak"));
        }

        [Fact]
        public void ASaveForAPortWhoseTagsWereNotLoadedFailsAndLeavesTheFile()
        {
            var file = Write(4,
                "7,Level,INT,0,0,0,0,100,0,1,tank level");
            var original = File.ReadAllText(file);
            var elements = StructTagCollection.LoadStructTagDetails(4, 7);
            var before = new DeviceStructTagArrayItemData { Id = 7, Name = "Level", Index = 0, Comments = elements[0].Comments };
            elements[0].Comments = "changed";

            Assert.False(StructTagCollection.SaveStructTagDetails(4, new List<DeviceStructTagArrayItemData> { before }));
            Assert.Equal(original, File.ReadAllText(file));
            Assert.False(File.Exists(file + ".bak"));
        }

        [Fact]
        public void RenamingAMemberKeepsTheOtherDataTypesOfItsCategoryOnce()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            var resolver = container.Resolve<IDependencyResolver>();
            var tags = Fake.Of<IDeviceTagLibraryService>((name, args) => name == "IsTagDevice" ? (object)true : name == "GetPreDefinedDataTypesByDeviceId" ? new IDataTypeData[0] : null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) => (Type)args[0] == typeof(IDeviceTagLibraryService) ? tags : null));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            Func<string, string, DataTypeDataDto> type = (name, member) => new DataTypeDataDto { Name = name, Members = new List<DataTypeMemberDataDto> { new DataTypeMemberDataDto { Name = member, DataType = "INT" } } };
            var model = resolver.Resolve<DeviceTagInfo>().Load(new DeviceTagData(new DeviceTagDataDto
            {
                TagItems = new List<DeviceTagItemDataDto>(),
                Children = new List<DataTypeCategoryDataDto> { new DataTypeCategoryDataDto { Name = "Motor", DataTypes = new List<DataTypeDataDto> { type("Drive", "Speed"), type("Brake", "Force") } } }
            }));
            var page = new DeviceTagItemViewModel(resolver, Fake.Of<global::Torvoto.Services.IStringParser>(), project, Fake.Of<Caliburn.Micro.IWindowManager>(), Fake.Of<global::Torvoto.Services.IEventAggregator>()) { Model = model };
            ((Caliburn.Micro.IActivate)page).Activate();
            Assert.Equal(new[] { "Motor.Drive.Speed", "Motor.Brake.Force" }, page.DataTypes);

            model.Children[0].DataTypes[0].Members[0].Name = "Rate";

            Assert.Equal(new[] { "Motor.Brake.Force", "Motor.Drive.Rate" }, page.DataTypes);
        }

        private string Write(int port, params string[] rows)
        {
            var file = Path.Combine(_tags, string.Format("drv_{0}_ui.csv", port));
            File.WriteAllLines(file, new[] { Header }.Concat(rows));
            return file;
        }
    }
}
