/*
 * Holds the settings of a normal switch-change part and converts them to and from
 * SwitchChangeNormalInfoDto. Four AddressModel properties cover the read and write addresses for
 * both the bit and the word variant. Explicit ISwitchChangeNormalModel members expose these as
 * IWritableAddress to the provider, location manager and checker. Load builds a fresh model from a
 * DTO, while Save writes the model into a DTO the caller supplies, reusing nested address DTOs
 * that already exist.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal
{
    /// <summary>
    /// Because the class is marked serializable, any value held in its properties must be
    /// serializable too.
    /// </summary>
    [Serializable]
    public class SwitchChangeNormalModel : ModelBaseModel, ISwitchChangeNormalModel
    {
        /// <summary>
        /// This value decides which address pair (bit or word) the provider, location manager and
        /// checker look at; the other pair is still loaded and saved.
        /// </summary>
        public SwitchChangeType SwitchChangeType
        {
            get; set;
        }

        /// <summary>
        /// When false, those classes consider only the read address of the active type, though the
        /// write address is still loaded and saved.
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            get; set;
        }

        public AddressModel ReadWordAddress
        {
            get; set;
        }

        /// <summary>
        /// The explicit implementations let the interface return IWritableAddress while the public
        /// property keeps the concrete AddressModel type that Load and Save need.
        /// </summary>
        IWritableAddress ISwitchChangeNormalModel.ReadWordAddress
        {
            get { return ReadWordAddress; }
        }

        public AddressModel WriteWordAddress
        {
            get; set;
        }

        IWritableAddress ISwitchChangeNormalModel.WriteWordAddress
        {
            get { return WriteWordAddress; }
        }

        public AddressModel ReadBitAddress
        {
            get; set;
        }

        IWritableAddress ISwitchChangeNormalModel.ReadBitAddress
        {
            get { return ReadBitAddress; }
        }

        public AddressModel WriteBitAddress
        {
            get; set;
        }

        IWritableAddress ISwitchChangeNormalModel.WriteBitAddress
        {
            get { return WriteBitAddress; }
        }

        public bool TabOrderIsEnabled
        {
            get; set;
        }

        public int TabOrder
        {
            get; set;
        }

        public bool MapkeyIsEnabled
        {
            get; set;
        }

        public int Mapkey
        {
            get; set;
        }

        /// <summary>
        /// This never returns null; a null DTO raises ArgumentNullException before any model is
        /// created.
        /// </summary>
        [NotNull]
        public static SwitchChangeNormalModel Load(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            if (switchChangeNormalInfoDto == null) { throw new ArgumentNullException("switchChangeNormalInfoDto"); }

            var result = new SwitchChangeNormalModel();
            result.LoadCore(switchChangeNormalInfoDto);
            return result;
        }

        private void LoadCore(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            // Enum values pass through FromDto. Each nested address is loaded only when the DTO
            // has one, so a missing address leaves its property null.
            SwitchChangeType = switchChangeNormalInfoDto.SwitchChangeType.FromDto();
            IsReadAndWriteAddressDifferent = switchChangeNormalInfoDto.IsReadAndWriteAddressDifferent;
            if (switchChangeNormalInfoDto.ReadWordAddress != null)
            {
                ReadWordAddress = AddressModel.Load(switchChangeNormalInfoDto.ReadWordAddress);
            }
            if (switchChangeNormalInfoDto.WriteWordAddress != null)
            {
                WriteWordAddress = AddressModel.Load(switchChangeNormalInfoDto.WriteWordAddress);
            }
            if (switchChangeNormalInfoDto.ReadBitAddress != null)
            {
                ReadBitAddress = AddressModel.Load(switchChangeNormalInfoDto.ReadBitAddress);
            }
            if (switchChangeNormalInfoDto.WriteBitAddress != null)
            {
                WriteBitAddress = AddressModel.Load(switchChangeNormalInfoDto.WriteBitAddress);
            }
            TabOrderIsEnabled = switchChangeNormalInfoDto.TabOrderIsEnabled;
            TabOrder = switchChangeNormalInfoDto.TabOrder;
            MapkeyIsEnabled = switchChangeNormalInfoDto.MapkeyIsEnabled;
            Mapkey = switchChangeNormalInfoDto.Mapkey;
        }

        public void Save(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            if (switchChangeNormalInfoDto == null) { throw new ArgumentNullException("switchChangeNormalInfoDto"); }

            switchChangeNormalInfoDto.SwitchChangeType = SwitchChangeType.ToDto();
            switchChangeNormalInfoDto.IsReadAndWriteAddressDifferent = IsReadAndWriteAddressDifferent;
            // Addresses are saved only when set, so a null model address leaves the DTO's existing
            // value untouched instead of clearing it. An existing nested DTO is overwritten in
            // place, and a new AddressInfoDto is created only when the slot is empty.
            if (ReadWordAddress != null)
            {
                if (switchChangeNormalInfoDto.ReadWordAddress == null)
                {
                    switchChangeNormalInfoDto.ReadWordAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ReadWordAddress.Save(switchChangeNormalInfoDto.ReadWordAddress);
            }
            if (WriteWordAddress != null)
            {
                if (switchChangeNormalInfoDto.WriteWordAddress == null)
                {
                    switchChangeNormalInfoDto.WriteWordAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                WriteWordAddress.Save(switchChangeNormalInfoDto.WriteWordAddress);
            }
            if (ReadBitAddress != null)
            {
                if (switchChangeNormalInfoDto.ReadBitAddress == null)
                {
                    switchChangeNormalInfoDto.ReadBitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ReadBitAddress.Save(switchChangeNormalInfoDto.ReadBitAddress);
            }
            if (WriteBitAddress != null)
            {
                if (switchChangeNormalInfoDto.WriteBitAddress == null)
                {
                    switchChangeNormalInfoDto.WriteBitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                WriteBitAddress.Save(switchChangeNormalInfoDto.WriteBitAddress);
            }
            // Tab order and map key values are copied along with their enabling flags, whatever
            // the flags say.
            switchChangeNormalInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
            switchChangeNormalInfoDto.TabOrder = TabOrder;
            switchChangeNormalInfoDto.MapkeyIsEnabled = MapkeyIsEnabled;
            switchChangeNormalInfoDto.Mapkey = Mapkey;
        }
    }
}
