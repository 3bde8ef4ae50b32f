using System;
using System.Reflection;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A switch's data-transfer action (018's SwitchDataTransferInfo) as a screen loads it from its record: a record
    /// older than the transport data types transfers word to word, and a constant count must be even only when each
    /// item takes more than one word.
    /// </summary>
    [Collection("IDE host")]
    public class SwitchDataTransferInfoTests
    {
        [Fact]
        public void AnOldRecordTransfersWordToWordAndAnOddCountIsRefusedOnlyForWiderItems()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var transfer = SwitchDataTransferInfo.FetchAsChild(new SwitchDataTransferInfoDto
            {
                Version = 1,
                SwitchDataTransferDataType = SwitchDataTransferDataTypeDto.Word,
                SwitchDataTransferRegisterCountType = SwitchDataTransferRegisterCountTypeDto.Const,
                RegisterCountConstant = 4,
                IsUseTransportDatatype = true,
                TransportDataType = TransferDataTypeDto.Float,
                RegisterCountVariableWord = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                SourceAddressWord = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                AimAddressWord = new AddressInfoDto { AddressType = AddressTypeDto.Word },
            });

            Assert.Equal(TransferDataType.Int, transfer.TransportDataType);
            Assert.False(transfer.IsUseTransportDatatype);

            transfer.IsUseTransportDatatype = true;
            transfer.TransportDataType = TransferDataType.LongInt;
            transfer.RegisterCountConstant = 3;
            Assert.Contains(transfer.BrokenRulesCollection, r => r.Property == SwitchDataTransferInfo.RegisterCountConstantProperty.Name);

            transfer.TransportDataType = TransferDataType.Int;
            transfer.RegisterCountConstant = 5;
            Assert.DoesNotContain(transfer.BrokenRulesCollection, r => r.Property == SwitchDataTransferInfo.RegisterCountConstantProperty.Name);

            var saved = new SwitchDataTransferInfoDto();
            transfer.Save(saved);
            Assert.Equal(TransferDataTypeDto.Int, saved.TransportDataType);
            Assert.Equal(5, saved.RegisterCountConstant);
        }
    }
}
