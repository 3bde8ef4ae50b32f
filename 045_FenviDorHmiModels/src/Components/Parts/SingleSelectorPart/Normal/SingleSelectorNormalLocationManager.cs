/*
 * Resolves a location path, one frame at a time, to the address object stored in a normal single
 * selector model. GetDataCore dequeues the next identity frame and matches it against
 * SingleSelectorNormalLocationTable. It also checks that the model's current settings use that
 * address. When no frames remain, the address itself goes to the getData callback; otherwise
 * resolution continues inside the address through AddressLocationManager. A frame that matches no
 * address active in the model ends in NotRecognizedLocationFrameException.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal
{
    public class SingleSelectorNormalLocationManager : LocationManager
    {
        private readonly ISingleSelectorNormalModel _model;
        public SingleSelectorNormalLocationManager([NotNull] ISingleSelectorNormalModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the later HasFrame tests see only the frames below
            // this level.
            IdentityLocationFrame identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityLocationFrame == SingleSelectorNormalLocationTable.ReadAddress)
            {
                // A ReadAddress frame resolves only for variable, alias or dynamic-variable
                // sources. For any other root type, control falls through the remaining tests and,
                // matching none, reaches the exception.
                if (_model.DataSourceRootType == DataSourceRootType.VariableAddress ||
                    _model.DataSourceRootType == DataSourceRootType.AliasAddress ||
                    _model.DataSourceRootType == DataSourceRootType.DynamicVariableAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // getData is optional, so a caller can test whether a path resolves
                        // without receiving the address.
                        if (getData != null)
                        {
                            getData(_model.ReadAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(_model.ReadAddress).TryGetData(locatingContext, getData);
                }
            }

            // The write address is reachable only while it differs from the read address;
            // otherwise this frame falls through to the exception.
            if (identityLocationFrame == SingleSelectorNormalLocationTable.WriteAddress
                && _model.IsReadAndWriteAddressDifferent)
            {
                if (_model.DataSourceRootType == DataSourceRootType.VariableAddress ||
                    _model.DataSourceRootType == DataSourceRootType.AliasAddress ||
                    _model.DataSourceRootType == DataSourceRootType.DynamicVariableAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.WriteAddress);
                        }

                        return true;
                    }

                    return new AddressLocationManager(_model.WriteAddress).TryGetData(locatingContext, getData);
                }
            }

            // AuthorizedReadWriteAddress resolves only for the authorized-address root type.
            if (identityLocationFrame == SingleSelectorNormalLocationTable.AuthorizedReadWriteAddress &&
                _model.DataSourceRootType == DataSourceRootType.AuthorizedAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.AuthorizedReadWriteAddress);
                    }

                    return true;
                }

                return new AddressLocationManager(_model.AuthorizedReadWriteAddress).TryGetData(locatingContext, getData);
            }

            if (identityLocationFrame == SingleSelectorNormalLocationTable.SamplingHistory)
            {
                // A sampling-history frame hands over the read address without looking at any
                // remaining frames. When the root type differs, it returns false instead of
                // throwing.
                if (_model.DataSourceRootType == DataSourceRootType.SamplingHistory)
                {
                    if (getData != null)
                    {
                        getData(_model.ReadAddress);
                    }

                    return true;
                }

                return false;
            }

            // WriteControlAddress resolves only while write control is enabled, whatever the
            // data-source root type is.
            if (identityLocationFrame == SingleSelectorNormalLocationTable.WriteControlAddress
                && _model.IsWriteControlEnable)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WriteControlAddress);
                    }

                    return true;
                }

                return new AddressLocationManager(_model.WriteControlAddress).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
