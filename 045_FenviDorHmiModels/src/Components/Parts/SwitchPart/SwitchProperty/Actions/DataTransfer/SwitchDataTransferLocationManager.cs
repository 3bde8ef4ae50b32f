/*
 * Resolves one step of a location path for a switch data-transfer action into the address field it
 * names. GetDataCore takes the next frame from the context and matches it against the five
 * SwitchDataTransferLocationTable frames. If the path ends there, it hands the address to the
 * getData callback; otherwise it passes the rest of the path to an AddressLocationManager for that
 * address. A frame for an address that the current settings leave unused yields false. A frame
 * outside the table throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    /// <summary>
    /// 交换地址的定位规则
    /// 1. 计数器变量 
    /// 2. 源目标地址
    /// </summary>
    public class SwitchDataTransferLocationManager : LocationManager
    {
        private readonly ISwitchDataTransferModel _model;

        public SwitchDataTransferLocationManager([NotNull] ISwitchDataTransferModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Each table property returns a new frame, so these == tests depend on how
        /// IdentityLocationFrame defines equality. Example: a context holding only AimAddressBit,
        /// on a model whose data type is Bit, calls getData with AimAddressBit and returns true.
        /// The same context with data type Word returns false and does not call getData.
        /// </summary>
        protected override Boolean GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes this frame, so HasFrame below tells whether the path goes on past
            // the chosen field.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchDataTransferLocationTable.RegisterCountAddress)
            {
                // The register-count frame resolves only when the count type is Variable; with a
                // constant count there is no address, and the branch returns false.
                if (_model.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable)
                {
                    // No frames left means the path names the whole address, so it is returned as
                    // is. A null callback still yields true, which lets callers test a location
                    // without fetching it.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.RegisterCountVariableWord);
                        }
                        return true;
                    }

                    // The remaining frames point inside the address, so AddressLocationManager
                    // produces both the result and any value passed to getData.
                    return new AddressLocationManager(_model.RegisterCountVariableWord).TryGetData(locatingContext, getData);
                }

                return false;
            }


            if (locationFrame == SwitchDataTransferLocationTable.AimAddressBit)
            {
                if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Bit)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.AimAddressBit);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.AimAddressBit).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (locationFrame == SwitchDataTransferLocationTable.AimAddressWord)
            {
                if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Word)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.AimAddressWord);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.AimAddressWord).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (locationFrame == SwitchDataTransferLocationTable.SourceAddressBit)
            {
                if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Bit)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.SourceAddressBit);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.SourceAddressBit).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (locationFrame == SwitchDataTransferLocationTable.SourceAddressWord)
            {
                if (_model.SwitchDataTransferDataType == SwitchDataTransferDataType.Word)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.SourceAddressWord);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.SourceAddressWord).TryGetData(locatingContext, getData);
                }

                return false;
            }

            // Reached only when the frame matches none of the five table entries. A known frame
            // whose address is inactive has already returned false above.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
