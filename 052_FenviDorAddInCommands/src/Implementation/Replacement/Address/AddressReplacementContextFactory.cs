// 052's UnityRegistry registers this for 015's IAddressReplacementContextFactory; 015's SearchAndReplaceViewModel
// creates one context per replace run.
// The picked address is put into 020's AddressReplaceOptions, as 030's address replace model does, and the
// options rewrite the address.
using System;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Models.HMI;
using FenviDor.Pads.SearchAndReplace;
using FenviDor.Project;
using Torvoto.Annotations;

namespace FenviDor.AddIn.Implementation.Replacement.Address
{
    public class AddressReplacementContextFactory : IAddressReplacementContextFactory
    {
        public IAddressReplacementContext Create([NotNull] FsProject fsProject)
        {
            if (fsProject == null)
            {
                throw new ArgumentNullException(nameof(fsProject));
            }

            return new AddressReplacementContext(fsProject);
        }

        private sealed class AddressReplacementContext : IAddressReplacementContext
        {
            private readonly FsProject _fsProject;

            public AddressReplacementContext(FsProject fsProject)
            {
                _fsProject = fsProject;
            }

            // Each replacement writes straight to its address: nothing is opened or closed around a run.
            public void StartReplacement()
            {
            }

            public void EndReplacement()
            {
            }

            public bool DoAddressReplacement(AddressInfo addressInfo, SearchAddressModel searchAddressModel)
            {
                // The options refuse an address of another kind; such an address stays as it is.
                if (addressInfo.AddressType != searchAddressModel.AddressType)
                {
                    return false;
                }

                var options = new AddressReplaceOptions
                {
                    MainAddress = searchAddressModel.MainAddressOfLower,
                    SubAddress = searchAddressModel.SubAddressOfLower,
                };
                AddressSearchReplaceHelper.SetSelection(options, searchAddressModel, _fsProject.ProjectContext.Services);
                var before = addressInfo.Clone();
                options.Replace(addressInfo);
                return !AddressInfo.ValueEquals(before, addressInfo);
            }
        }
    }
}
