using System;
using System.Reflection;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// The addresses a single selector (018's SingleSelectorNormalInfo) counts as in use for its data source, as a
    /// screen loads it from its DTO: the checks and the address search only look at these.
    /// </summary>
    [Collection("IDE host")]
    public class SingleSelectorNormalInfoTests
    {
        [Fact]
        public void EachDataSourceUsesOnlyItsOwnAddresses()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());

            var history = Load(DataSourceRootTypeDto.SamplingHistory);
            Assert.True(history.IsPropertyEffective(SingleSelectorNormalInfo.ReadAddressProperty));
            Assert.False(history.IsPropertyEffective(SingleSelectorNormalInfo.WriteAddressProperty));

            var variable = Load(DataSourceRootTypeDto.VariableAddress);
            Assert.True(variable.IsPropertyEffective(SingleSelectorNormalInfo.WriteAddressProperty));
            Assert.False(variable.IsPropertyEffective(SingleSelectorNormalInfo.AuthorizedReadWriteAddressProperty));

            var authorized = Load(DataSourceRootTypeDto.AuthorizedAddress);
            Assert.True(authorized.IsPropertyEffective(SingleSelectorNormalInfo.AuthorizedReadWriteAddressProperty));
            Assert.False(authorized.IsPropertyEffective(SingleSelectorNormalInfo.ReadAddressProperty));

            var recipe = Load(DataSourceRootTypeDto.RecipeGroupName);
            Assert.True(recipe.IsPropertyEffective(SingleSelectorNormalInfo.DataSourceAddressProperty));
            Assert.False(recipe.IsPropertyEffective(SingleSelectorNormalInfo.ReadAddressProperty));
        }

        private static SingleSelectorNormalInfo Load(DataSourceRootTypeDto source)
        {
            return SingleSelectorNormalInfo.FetchAsChild(new SingleSelectorNormalInfoDto
            {
                Version = 2,
                DataSourceRootType = source,
                IsReadAndWriteAddressDifferent = true,
                ReadAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                WriteAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                AuthorizedReadWriteAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                DataSourceAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
            });
        }
    }
}
