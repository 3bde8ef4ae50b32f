using FenviDor.Hmi;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The address dialog's data-type box (017 AddressViewModel) offers the list 004's DataTypeCollection
    /// fetches for the address's case: the designer's default case, and LocalString for folder and file names.
    /// </summary>
    public class AddressDataTypeListTests
    {
        [Fact]
        public void TheStandardCaseOffersTheBuildsTypesAndTheDesignersWordAndLocalStringOffersString()
        {
            var standard = DataTypeCollection.Fetch(DataTypeCase.StandardDataType);
            Assert.True(standard.ContainsKey(DataType.UInt16) && standard.ContainsKey(DataType.Single) && standard.ContainsKey(DataType.Binary16));
            Assert.True(standard.ContainsKey(DataType.Word));
            Assert.NotEqual("", standard.Value(DataType.UInt16));
            Assert.True(DataTypeCollection.Fetch(DataTypeCase.LocalString).ContainsKey(DataType.String));
            Assert.True(DataTypeCollection.Fetch(DataTypeCase.UShortTable).ContainsKey(DataType.UShort));
        }
    }
}
