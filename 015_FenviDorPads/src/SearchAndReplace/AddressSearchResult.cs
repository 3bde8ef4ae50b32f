// An address found by the pad's address search (SearchAndReplaceViewModel), in the form of the pad's text
// result (TextLabelSearchResult).
using System;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// 地址搜索结果
    /// </summary>
    public class AddressSearchResult : ISearchResult
    {
        public Int32 Index { get; private set; }

        /// <summary>
        /// Where the address is used, from the object and property that use it.
        /// </summary>
        public String Location
        {
            get { return LocationService.GetCombinedLocationDescriptor(TargetForLocating, PropertyNameForLocating, OwnerForLocating).Location; }
        }

        /// <summary>
        /// Where the project's address providers found the address (SearchAndReplaceViewModel.SearchAddress).
        /// </summary>
        public Locating.Location NewLocation { get; set; }

        public String Content
        {
            get { return Address == null ? string.Empty : Address.ToString(); }
        }

        /// <summary>
        /// The address found; replacing it replaces this address.
        /// </summary>
        public AddressInfo Address { get; set; }

        public Object TargetForLocating
        {
            get { return Address; }
        }

        public Object OwnerForLocating { get; set; }

        public String PropertyNameForLocating { get; set; }
    }
}
