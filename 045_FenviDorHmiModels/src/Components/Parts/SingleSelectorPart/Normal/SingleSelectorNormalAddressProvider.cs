/*
 * Collects and searches the addresses that a normal single selector uses. It picks them from the
 * model according to the data-source root type and the write-control switch. GetAddresses returns
 * the bare addresses. FindAddressesCore runs each address's FindAddress under a location built
 * from a SingleSelectorNormalLocationTable frame, so every search result records which selector
 * property the match came from. ReplaceAddressCore goes the other way:
 * SingleSelectorNormalLocationManager resolves a location back to its address, and the replace
 * options receive that address. The model is read on every call, so results follow its current
 * settings.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal
{
    public class SingleSelectorNormalAddressProvider : AddressProvider
    {
        private readonly ISingleSelectorNormalModel _model;

        public SingleSelectorNormalAddressProvider([NotNull] ISingleSelectorNormalModel model)
        {
            // A null model is rejected at construction, so the address methods can read _model
            // without checking it.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            // The dynamic-variable, sampling-history and sample-column types follow the same
            // branches as FindAddressesCore.
            if (_model.DataSourceRootType == DataSourceRootType.VariableAddress ||
                _model.DataSourceRootType == DataSourceRootType.AliasAddress ||
                _model.DataSourceRootType == DataSourceRootType.DynamicVariableAddress)
            {
                // When the read and write addresses differ, the write address is listed first and
                // the read address second; otherwise only the read address is reported.
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    result.Add(_model.WriteAddress);
                }

                result.Add(_model.ReadAddress);
            }
            else if (_model.DataSourceRootType == DataSourceRootType.SamplingHistory)
            {
                result.Add(_model.ReadAddress);
            }
            else if (_model.DataSourceRootType == DataSourceRootType.ObtainSampleColumn)
            {
                // A sample-column source contributes its data-source address only while
                // IsEnterAddress is set; otherwise this branch adds nothing at all.
                if (_model.IsEnterAddress)
                {
                    result.Add(_model.DataSourceAddress);
                }
            }
            else
            {
                // Every root type not matched above, including the authorized-address type, falls
                // back to the authorized read/write address.
                result.Add(_model.AuthorizedReadWriteAddress);
            }

            // Write control does not depend on the root type and is appended last. For example, a
            // variable source with distinct read and write addresses and write control enabled
            // yields write, read and then write-control.
            if (_model.IsWriteControlEnable)
            {
                result.Add(_model.WriteControlAddress);
            }

            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            if (_model.DataSourceRootType == DataSourceRootType.VariableAddress ||
                _model.DataSourceRootType == DataSourceRootType.AliasAddress ||
                _model.DataSourceRootType == DataSourceRootType.DynamicVariableAddress)
            {
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    // Each address is searched beneath its own frame appended to parentLocation,
                    // so a hit can later be resolved back to this exact property.
                    results.AddRange(
                        _model.WriteAddress.FindAddress(
                            parentLocation.AppendNew(SingleSelectorNormalLocationTable.WriteAddress),
                            filter));
                }

                results.AddRange(
                    _model.ReadAddress.FindAddress(parentLocation.AppendNew(SingleSelectorNormalLocationTable.ReadAddress),
                                                   filter));
            }
            else if (_model.DataSourceRootType == DataSourceRootType.SamplingHistory)
            {
                // The sampling-history read address is tagged with the SamplingHistory frame
                // rather than the ReadAddress frame.
                results.AddRange(
                    _model.ReadAddress.FindAddress(
                        parentLocation.AppendNew(SingleSelectorNormalLocationTable.SamplingHistory),
                        filter));
            }
            else if (_model.DataSourceRootType == DataSourceRootType.ObtainSampleColumn)
            {
                if (_model.IsEnterAddress)
                {
                    // The sample-column data-source address is filed under the ReadAddress frame,
                    // the same frame the variable branch uses.
                    results.AddRange(
                        _model.DataSourceAddress.FindAddress(
                            parentLocation.AppendNew(SingleSelectorNormalLocationTable.ReadAddress),
                            filter));
                }
            }
            else
            {
                results.AddRange(
                    _model.AuthorizedReadWriteAddress.FindAddress(
                        parentLocation.AppendNew(SingleSelectorNormalLocationTable.AuthorizedReadWriteAddress),
                        filter));
            }

            if (_model.IsWriteControlEnable)
            {
                results.AddRange(
                    _model.WriteControlAddress.FindAddress(
                        parentLocation.AppendNew(SingleSelectorNormalLocationTable.WriteControlAddress),
                        filter));
            }

            return results;
        }

        protected override IAddress ReplaceAddressCore(
            FenviDor.Hmi.Locating.LocatingContext locatingContext,
            FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // A fresh location manager walks locatingContext down to the stored address and throws
            // on a frame it does not recognize. The result of options.Replace is returned here and
            // is not assigned back into the model by this method.
            var oldAddress =
                new SingleSelectorNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext);

            return options.Replace(oldAddress);
        }
    }
}
