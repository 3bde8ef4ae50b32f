/*
 * Resolves location frames against an address. GetDataCore takes the next IdentityLocationFrame
 * from the locating context, decides whether that part of the address applies to this model, and
 * passes the matching value to the callback if one is given. The frames are the
 * AddressLocationTable entries that the address checker attaches to its errors, so a reported
 * location can be traced back to a field. Any other frame raises
 * NotRecognizedLocationFrameException.
 */
using System;

using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// 提供了地址定位管理器。
    /// </summary>
    public class AddressLocationManager : LocationManager
    {
        private readonly IAddress _address;

        /// <summary>
        /// 提供了地址定位管理器。
        /// </summary>
        public AddressLocationManager([NotNull] IAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            _address = address;
        }

        /// <summary>
        /// Returning false means the frame does not apply to the address in its current mode, such
        /// as a label frame on a non-label address. In that case nothing is passed to getData.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == AddressLocationTable.AddressLabel)
            {
                if (!_address.IsLabelAddress)
                {
                    return false;
                }

                if (getData != null)
                {
                    getData(_address.AddressLabelId);
                }
                return true;
            }

            if (frame == AddressLocationTable.Device)
            {
                if (getData != null)
                {
                    getData(_address.DeviceId);
                }
                return true;
            }

            // A Register frame refers to the formula register. It applies only when the device id
            // is set and names a Recipe device found in DeviceService.
            if (frame == AddressLocationTable.Register)
            {
                if (_address.DeviceId.IsEmpty())
                {
                    return false;
                }

                var device = locatingContext.Project.Services.DeviceService.Devices.TryGetValue(_address.DeviceId);
                if (device == null || device.DeviceType != DeviceType.Recipe)
                {
                    return false;
                }
                if (getData != null)
                {
                    getData(_address.FormulaRegisterId);
                }
                return true;
            }

            if (frame == AddressLocationTable.AddressReference)
            {
                if (!_address.UseAddressReference)
                {
                    return false;
                }

                if (getData != null)
                {
                    getData(_address.AddressReference);
                }
                return true;
            }

            if (frame == AddressLocationTable.StationReference)
            {
                if (!_address.UseStationReference)
                {
                    return false;
                }

                if (getData != null)
                {
                    getData(_address.StationAddress);
                }
                return true;
            }

            // Main and sub address frames always apply but supply no value through getData.
            if (frame == AddressLocationTable.MainAddress)
            {
                return true;
            }

            if (frame == AddressLocationTable.SubAddress)
            {
                return true;
            }

            // The two sub-index frames exclude each other by index type: the constant-index frame
            // fails for Variable, and the index-address frame fails for Constant.
            if (frame == AddressLocationTable.SubAddressIndex)
            {
                if (_address.NewSubAddressIndexType == NumberType.Variable)
                {
                    return false;
                }

                return true;
            }

            if (frame == AddressLocationTable.NewSubAddressIndex)
            {
                if (_address.NewSubAddressIndexType == NumberType.Constant)
                {
                    return false;
                }

                if (getData != null)
                {
                    getData(_address.NewSubAddressIndex);
                }
                return true;
            }


            if (frame == AddressLocationTable.DeviceTag)
            {
                if (getData != null)
                {
                    getData(_address.TagName);
                }
                return true;
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
