using System;
using FenviDor.Hmi;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// The address of the plain model layer (045), as the build and the address search load it from the project
    /// file and compare it.
    /// </summary>
    public class AddressModelTests
    {
        private static AddressInfoDto WordAddress(uint main, Guid device)
        {
            var dto = AddressInfoDto.GetWordAddress();
            dto.DeviceId = device;
            dto.RegisterId = 3;
            dto.MainAddress = main;
            return dto;
        }

        [Fact]
        public void AnAddressOfAnOlderFileGetsAConstantSubIndexAndIsSavedInTheCurrentForm()
        {
            var stored = WordAddress(100, Guid.NewGuid());
            stored.Version = 3;
            stored.NewSubAddressIndexType = NumberTypeDto.Variable;
            stored.SubAddressIndex = 2;

            var address = AddressModel.Load(stored);

            Assert.Equal(NumberType.Constant, address.NewSubAddressIndexType);
            Assert.Equal(100u, address.MainAddress);
            var saved = address.Save(new AddressInfoDto());
            Assert.Equal(4, saved.Version);
            Assert.Equal(NumberTypeDto.Constant, saved.NewSubAddressIndexType);
            Assert.Equal(2u, saved.SubAddressIndex);
        }

        [Fact]
        public void TheSearchFindsAnAddressByItsRegisterNotByItsRecord()
        {
            var device = Guid.NewGuid();
            var one = AddressModel.Load(WordAddress(100, device));
            var same = AddressModel.Load(WordAddress(100, device));
            var other = AddressModel.Load(WordAddress(101, device));

            Assert.NotEqual(one.Id, same.Id);
            Assert.True(AddressModel.EqualityComparer.Equals(one, same));
            Assert.Equal(AddressModel.EqualityComparer.GetHashCode(one), AddressModel.EqualityComparer.GetHashCode(same));
            Assert.False(AddressModel.EqualityComparer.Equals(one, other));
        }

        [Fact]
        public void ARecipeAddressIsComparedByItsRecipeRegister()
        {
            var recipe = WordAddress(0, AddressModel.RecipeDeviceId);
            recipe.FomulaId = Guid.NewGuid();
            recipe.FormulaRegisterType = FormulaRegisterTypeDto.Word;
            var a = AddressModel.Load(recipe);
            var b = AddressModel.Load(recipe);
            b.FormulaRegisterId = new FormulaRegisterKey(recipe.FomulaId, FormulaRegisterType.Bit);

            Assert.True(a.IsRecipeDevice);
            Assert.Equal(FormulaRegisterType.Word, a.FormulaRegisterId.RegisterType);
            Assert.True(AddressModel.EqualityComparer.Equals(a, AddressModel.Load(recipe)));
            Assert.False(AddressModel.EqualityComparer.Equals(a, b));
        }
    }
}
