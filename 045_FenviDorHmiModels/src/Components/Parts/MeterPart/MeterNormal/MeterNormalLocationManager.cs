/*
 * Resolves a location below a meter's normal settings to one of its addresses. The first frame
 * names the address. If no frames remain, the address itself is the result and is passed to
 * getData when one is given; otherwise the remaining frames go to an AddressLocationManager for
 * that address. Each branch keeps the inclusion rules of MeterNormalAddressProvider and returns
 * false for an address the current settings leave out.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal
{
    public class MeterNormalLocationManager : LocationManager
    {
        private readonly IMeterNormalModel _meterNormalModel;

        public MeterNormalLocationManager([NotNull]IMeterNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _meterNormalModel = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) { throw new ArgumentNullException("locatingContext"); }

            // The typed Dequeue removes the first frame, so every branch below works only with the
            // frames that follow it.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == MeterNormalLocationTable.ReadAddress)
            {
                // No further frame means the location ends at the address itself. Because getData
                // is optional, a caller can test whether a location resolves without receiving the
                // value.
                if (locatingContext.HasFrame == false)
                {
                    if (getData != null)
                    {
                        getData(_meterNormalModel.ReadAddress);
                    }
                    return true;
                }
                // Further frames point inside the address and are resolved by
                // AddressLocationManager, whose result is returned unchanged.
                return new AddressLocationManager(_meterNormalModel.ReadAddress).TryGetData(locatingContext, getData);
            }
            else if (frame == MeterNormalLocationTable.LowerVariablesValue)
            {
                // Lower needs the range shown and a Variables type. For example,
                // DisplayRangeOfScale false returns false here whatever LowerValue is, matching
                // its absence from GetAddresses.
                if (_meterNormalModel.DisplayRangeOfScale)
                {
                    if (_meterNormalModel.LowerValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                    {
                        if (locatingContext.HasFrame == false)
                        {
                            if (getData != null)
                            {
                                getData(_meterNormalModel.LowerVariablesValue);
                            }
                            return true;
                        }
                        return new AddressLocationManager(_meterNormalModel.LowerVariablesValue).TryGetData(locatingContext, getData);
                    }
                    return false;
                }
                return false;
            }
            else if (frame == MeterNormalLocationTable.MaxVariablesValue)
            {
                // Max and min depend only on their own value type, not on DisplayRangeOfScale.
                if (_meterNormalModel.MaxValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    if (locatingContext.HasFrame == false)
                    {
                        if (getData != null)
                        {
                            getData(_meterNormalModel.MaxVariablesValue);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_meterNormalModel.MaxVariablesValue).TryGetData(locatingContext, getData);
                }
                return false;
            }

            else if (frame == MeterNormalLocationTable.MinVariablesValue)
            {
                if (_meterNormalModel.MinValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                {
                    if (locatingContext.HasFrame == false)
                    {
                        if (getData != null)
                        {
                            getData(_meterNormalModel.MinVariablesValue);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_meterNormalModel.MinVariablesValue).TryGetData(locatingContext, getData);
                }
                return false;
            }

            else if (frame == MeterNormalLocationTable.UpperVariablesValue)
            {
                // Upper follows the same two conditions as lower.
                if (_meterNormalModel.DisplayRangeOfScale)
                {
                    if (_meterNormalModel.UpperValue == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables)
                    {
                        if (locatingContext.HasFrame == false)
                        {
                            if (getData != null)
                            {
                                getData(_meterNormalModel.UpperVariablesValue);
                            }
                            return true;
                        }
                        return new AddressLocationManager(_meterNormalModel.UpperVariablesValue).TryGetData(locatingContext, getData);
                    }
                    return false;
                }
                return false;
            }

            // Reached for any frame that matches none of the five MeterNormalLocationTable fields.
            throw new NotRecognizedLocationFrameException(frame);
        }

    }
}
