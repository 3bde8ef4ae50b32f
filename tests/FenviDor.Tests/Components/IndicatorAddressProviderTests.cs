using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A switch's indicator follows the address of the switch's first bit action (027's IndicatorAddressProvider):
    /// none while the switch function is off, that address (announced once) when it is switched on.
    /// </summary>
    [Collection("IDE host")]
    public class IndicatorAddressProviderTests
    {
        [Fact]
        public void TheIndicatorTakesTheFirstBitActionsAddressOnlyWhileTheSwitchFunctionIsOn()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var property = SwitchPropertyInfo.FetchAsChild(new SwitchPropertyInfoDto
            {
                SwitchFunctionIsEnabled = false,
                ActionList = new List<SwitchActionListItemBaseDto>
                {
                    new SwitchBitFuncInfoDto { Address = new AddressInfoDto { AddressType = AddressTypeDto.Bit } },
                    new SwitchBitFuncInfoDto { Address = new AddressInfoDto { AddressType = AddressTypeDto.Bit } },
                },
            });

            using (var provider = new IndicatorAddressProvider(property))
            {
                Assert.Null(provider.Address);
                var changes = 0;
                provider.AddressChanged += (s, e) => changes++;

                property.SwitchFunctionIsEnabled = true;

                Assert.Equal(1, changes);
                Assert.Same(property.ActionList.OfType<SwitchBitFuncInfo>().First().Address, provider.Address);

                property.SwitchFunctionIsEnabled = false;
                Assert.Null(provider.Address);
                Assert.Equal(2, changes);
            }
        }
    }
}
