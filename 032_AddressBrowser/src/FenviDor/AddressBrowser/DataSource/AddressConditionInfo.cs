using System;
using Caliburn.Micro;
using FenviDor.Hmi.Address;

namespace FenviDor.AddressBrowser.DataSource
{
    /// <summary>
    /// The browser's address filter (device, address type, register, station, sub index), shared
    /// by the view model and DataSourceAgency until the project closes.
    /// </summary>
    public class AddressConditionInfo : PropertyChangedBase
    {
        private static AddressConditionInfo _addrConditionInfo;

        private Guid _deviceID;
        private AddressType _addressType;
        private uint _registerID;
        private bool _isStationID;
        private uint _stationID;
        private int _subIndex;
        private bool _isListAll;

        public static AddressConditionInfo GetAddrConditionInfo()
        {
            return _addrConditionInfo ?? (_addrConditionInfo = new AddressConditionInfo());
        }

        public static void ResetAddrConditionInfo()
        {
            _addrConditionInfo = null;
        }

        public Guid DeviceID
        {
            get { return _deviceID; }
            set { if (_deviceID != value) { _deviceID = value; NotifyOfPropertyChange(() => DeviceID); } }
        }

        public AddressType AddressType
        {
            get { return _addressType; }
            set { if (_addressType != value) { _addressType = value; NotifyOfPropertyChange(() => AddressType); } }
        }

        public uint RegisterID
        {
            get { return _registerID; }
            set { if (_registerID != value) { _registerID = value; NotifyOfPropertyChange(() => RegisterID); } }
        }

        public bool IsStationID
        {
            get { return _isStationID; }
            set { if (_isStationID != value) { _isStationID = value; NotifyOfPropertyChange(() => IsStationID); } }
        }

        public uint StationID
        {
            get { return _stationID; }
            set { if (_stationID != value) { _stationID = value; NotifyOfPropertyChange(() => StationID); } }
        }

        public int SubIndex
        {
            get { return _subIndex; }
            set { if (_subIndex != value) { _subIndex = value; NotifyOfPropertyChange(() => SubIndex); } }
        }

        public bool IsListAll
        {
            get { return _isListAll; }
            set { if (_isListAll != value) { _isListAll = value; NotifyOfPropertyChange(() => IsListAll); } }
        }

        /// <summary>
        /// fromConfig true copies the saved settings into this filter; false writes the filter back.
        /// </summary>
        public void SyncCondition(CommonConfigInfo config, bool fromConfig)
        {
            if (fromConfig)
            {
                DeviceID = config.DeviceID;
                AddressType = config.AddressType;
                RegisterID = config.RegisterID;
                IsStationID = config.IsStationID;
                StationID = config.StationID;
                SubIndex = config.SubIndex;
                IsListAll = config.IsListAll;
            }
            else
            {
                config.DeviceID = DeviceID;
                config.AddressType = AddressType;
                config.RegisterID = RegisterID;
                config.IsStationID = IsStationID;
                config.StationID = StationID;
                config.SubIndex = SubIndex;
                config.IsListAll = IsListAll;
            }
        }
    }
}
