/*
 * Pairs an address and its description with a chain of getters that, applied one after another,
 * walk from a starting object to an AddressData.
 */
using System.Collections.Generic;
using System.Linq;
using AddressExtractorProviders;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.GraphicsDesigner.Operations.AddressExtractors
{
    public class ComponentNewAddressDescriptor
    {
        internal ComponentNewAddressDescriptor(AddressData address, string description, IList<SpecialService.IAddressGetter> getters)
        {
            Address = address;
            Description = description;
            this.AddressGetterObjectCollection = getters;
        }

        public AddressData Address { get; set; }

        private IList<SpecialService.IAddressGetter> AddressGetterObjectCollection { get; set; }

        public AddressData GetAddress(object o)
        {
            // Starts from o and calls each getter's Accessor with the previous result and that
            // getter's Argument. If the final result is not an AddressData, the as-cast gives
            // null. With no getters, o itself is cast.
            return AddressGetterObjectCollection.Aggregate(o, (current, getterObject) => getterObject.Accessor.Invoke(current, getterObject.Argument)) as AddressData;
        }

        public string Description { get; set; }
    }
}
