using System;
using DynamicGraphMapping;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A picture's dynamic graph widens its control address for the register lookup (008
    /// DynaGraphControlMapper); when the lookup throws, the model keeps its own address length.
    /// </summary>
    [Collection("IDE host")]
    public class DynaGraphAddressLengthTests
    {
        [Fact]
        public void AControlAddressOnADeviceTheProjectDoesNotHoldKeepsItsLengthWhenItsBuildFails()
        {
            var context = BuildProject.OpenPanel(out var panelId);
            var graph = new DynamicGraphData(new DynamicGraphDto
            {
                UseDynamicGraph = true, IsControlPostion = true, IsControlSize = true, IsControlRotate = true,
                ControlAddress = new AddressDto
                {
                    AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1, DataType = DataTypeDto.UInt16,
                    Raw = new AddressRawDto { DeviceId = Guid.NewGuid(), RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word), AddressWidth = AddressWidthTypeDto.Word, MainAddress = 7, Version = 4, Length = 1 },
                },
            });

            Assert.ThrowsAny<Exception>(() => graph.BuildDynaGraphCtrl(context));

            Assert.Equal(1, graph.ControlAddress.AddressLength);
        }
    }
}
