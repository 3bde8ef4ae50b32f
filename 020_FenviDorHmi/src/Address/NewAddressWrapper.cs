using System;
using FenviDor.Hmi.AddressLabel;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// The INewAddress counterpart of AddressWrapper: a label address reads its raw data, speed
    /// and the rest from the label's address when that is a new-style address; any other address
    /// reads from itself. IsLabelAddress and AddressLabelId stay those of the wrapped address.
    /// </summary>
    public class NewAddressWrapper : INewAddress
    {
        private readonly INewAddress _address;
        private readonly IReadonlyAddressLabelService _addressLabelService;

        public NewAddressWrapper(INewAddress address, IReadonlyAddressLabelService addressLabelService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            _address = address;
            _addressLabelService = addressLabelService;
        }

        private INewAddress Target
        {
            get
            {
                if (_address.IsLabelAddress && _address.AddressLabelId.HasValue && _addressLabelService != null)
                {
                    var label = _addressLabelService.Labels.TryGetValue(_address.AddressLabelId.Value);
                    var labelAddress = label == null ? null : label.Address as INewAddress;
                    if (labelAddress != null)
                    {
                        return labelAddress;
                    }
                }

                return _address;
            }
        }

        public AddressType AddressType
        {
            get { return Target.AddressType; }
        }

        public bool IsLabelAddress
        {
            get { return _address.IsLabelAddress; }
        }

        public Guid? AddressLabelId
        {
            get { return _address.AddressLabelId; }
        }

        public IAddressRawData Raw
        {
            get { return Target.Raw; }
        }

        public SpeedType? Speed
        {
            get { return Target.Speed; }
        }

        public int IndexPosition
        {
            get { return Target.IndexPosition; }
        }

        public bool UseIndex
        {
            get { return Target.UseIndex; }
        }

        public DataType? DataType
        {
            get { return Target.DataType; }
        }

        public bool UseOffset
        {
            get { return Target.UseOffset; }
        }

        public int Offset
        {
            get { return Target.Offset; }
        }

        public int AddressLength
        {
            get { return Target.AddressLength; }
        }

        public int OccupiedWord
        {
            get { return Target.OccupiedWord; }
        }

        public int WordOffset
        {
            get { return Target.WordOffset; }
        }

        public bool UseTagByteReference
        {
            get { return Target.UseTagByteReference; }
        }

        public INewAddress IndexAddress
        {
            get { return Target.IndexAddress; }
        }

        public void SetAddressLength(int length)
        {
            Target.SetAddressLength(length);
        }
    }
}
