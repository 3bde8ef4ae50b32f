using System;
using System.Reflection;
using System.Runtime.Serialization;
using FenviDor.HMI.Window.CrossProjectCopy;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.CrossProjectCopy
{
    /// <summary>
    /// Copying screens from another project (039's CrossProjectCopyConverter): a source screen's new-style address is
    /// turned into the address record of the copy, with an id of its own and its device, register and index address.
    /// </summary>
    [Collection("IDE host")]
    public class CrossProjectCopyAddressTests
    {
        [Fact]
        public void ACopiedAddressGetsItsOwnIdAndKeepsItsDeviceRegisterAndIndexAddress()
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            container.RegisterInstance(Fake.Of<IAddressDeviceManager>(null));
            container.RegisterInstance(Fake.Of<IHmiProjectService>(null));
            IoC.Initialize(new UnityDependencyResolver(container));
            // The converter reads the source project's files when it is made; the address copy needs none of them.
            var converter = (CrossProjectCopyConverter)FormatterServices.GetUninitializedObject(typeof(CrossProjectCopyConverter));
            var device = Guid.NewGuid();
            var source = new AddressDto
            {
                AddressType = AddressTypeDto.Word,
                OccupiedWord = 2,
                UseIndex = true,
                Raw = new AddressRawDto { DeviceId = device, StationNo = 3, RegisterId = 7, MainAddress = 100 },
                IndexAddress = new AddressDto
                {
                    AddressType = AddressTypeDto.Word,
                    Raw = new AddressRawDto { DeviceId = device, RegisterId = 7, MainAddress = 5 },
                },
            };

            var copy = converter.AddressToAddressInfoDto(source);

            Assert.NotEqual(Guid.Empty, copy.Id);
            Assert.Equal(device, copy.DeviceId);
            Assert.Equal(3, copy.StationNO);
            Assert.Equal(7u, copy.RegisterId);
            Assert.Equal(100u, copy.MainAddress);
            Assert.Equal(2, copy.WordCount);
            Assert.True(copy.UseAddressReference);
            Assert.Equal(5u, copy.AddressReference.MainAddress);
            Assert.Equal(device, copy.AddressReference.DeviceId);
            Assert.NotEqual(copy.Id, copy.AddressReference.Id);
            Assert.Equal(FormulaRegisterTypeDto.FormulaData, copy.FormulaRegisterType);
        }
    }
}
