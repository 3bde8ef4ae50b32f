using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Descriptor;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Tests.Address;
using Torvoto.Infrastructure;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// Copy (044 CopyGraphicsCommand's clipboard additions) and multi-copy (the address shifts MultiCopyInfo, the
    /// multi-copy dialog's model, takes from MultiCopyOperation) of placed components, which describe a component's
    /// properties through its models' ICheckProperties; charts keep their addresses on a multi-copy.
    /// The components are made without their data-portal defaults, which need WPF; their parts are made as usual.
    /// </summary>
    [Collection("IDE host")]
    public class ComponentCopyAdditionTests
    {
        private readonly Guid _panelId = Guid.NewGuid();

        public ComponentCopyAdditionTests()
        {
            new AddressProject(_panelId, null);
        }

        private static T Component<T>() { return (T)Activator.CreateInstance(typeof(T), true); }

        private static AddressShiftDescriptorCollection[] MultiCopyShifts(IGraphic graphic)
        {
            return MultiCopyOperations.MultiCopyOperation.LoadMuiltiAddressInfo(new[] { graphic });
        }

        private static StaticPictureInfo LibraryPicture(Guid graphId)
        {
            var picture = Component<StaticPictureInfo>();
            var normal = StaticPictureNormalInfo.CreateAsChild();
            normal.LoadFromGraphLib(graphId, 0);
            typeof(StaticPictureInfo).GetProperty("NormalInfo").SetValue(picture, normal);
            return picture;
        }

        [Fact]
        public void ACopiedLibraryPictureTakesItsLibraryGraphToTheClipboard()
        {
            var graphId = Guid.NewGuid();
            var graph = Fake.Of<IVectorGraphic>((name, args) => name == "get_Id" ? (object)graphId : null);
            var library = Fake.Of<IProjectGraphLibraryService>((name, args) => name == "GetVectorGraphic" && args[0] is Guid && (Guid)args[0] == graphId ? graph : null);
            var services = new FsServiceContainerProvider(new ServiceMap(library));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);

            var addition = new GraphLibraryAddition(new IGraphic[] { LibraryPicture(graphId) }, project);

            Assert.Same(graph, addition.GetGraph(graphId));
        }

        [Fact]
        public void AMultiCopiedPictureIsSearchedForAddressesToShift()
        {
            var shifts = MultiCopyShifts(LibraryPicture(Guid.NewGuid()));

            Assert.Empty(Assert.Single(shifts));
        }

        [Fact]
        public void AMultiCopiedTrendChartKeepsItsAddresses()
        {
            IoC.Resolve<IUnityContainer>().RegisterInstance<IAddressDeviceManager>(Fake.Of<IAddressDeviceManager>((name, args) =>
                name == "GetLocalDeviceInfo" ? new AddressDeviceInfo { Registers = { new RegisterInfo { Name = "LW", Id = 3 } } } : null));
            var chart = Component<TrendChartInfo>();
            var normal = TrendChartNormalInfo.CreateAsChild();
            normal.PauseAddress.DeviceId = _panelId;
            typeof(TrendChartInfo).GetProperty("TrendChartNormalInfo").SetValue(chart, normal);

            var shifts = MultiCopyShifts(chart);

            Assert.Empty(Assert.Single(shifts));
        }

        /// <summary>The project's services: the descriptor providers and graph library given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IProjectGraphLibraryService _library;
            public ServiceMap(IProjectGraphLibraryService library) { _library = library; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(PropertiesDescriptorProviderFactory) ? new PropertiesDescriptorProviderFactoryImpl()
                    : serviceType == typeof(IProjectGraphLibraryService) ? _library
                    : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
