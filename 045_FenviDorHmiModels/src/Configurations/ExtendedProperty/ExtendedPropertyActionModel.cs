/*
 * Holds the settings of one extended-property action (enable flag, macro choice, a bit write, a
 * word write and a popup window) and copies them between the model and ExtendedPropertyActionDto.
 * Load builds a new model from a DTO through LoadCore, and Save writes the model back into a DTO
 * the caller already owns. The two address members go through AddressModel.Load and
 * AddressModel.Save, and BitValue goes through FromDto and ToDto.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMI;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    [Serializable]
    public class ExtendedPropertyActionModel : ModelBaseModel
    {
        /// <summary>
        /// The flags IsMacro, IsBitAddr, IsWordAddr and IsPopupWindow each pair with a value field
        /// below; nothing in this class stops more than one of them being true at once.
        /// </summary>
        public bool IsEnable { get; set; }
        public bool IsMacro { get; set; }
        public Guid MacroID { get; set; }
        public bool IsBitAddr { get; set; }
        public SwitchType BitValue { get; set; }
        /// <summary>
        /// Stays null after Load when the DTO carried no BitAddress, so readers must handle null
        /// here and in WordAddress.
        /// </summary>
        public AddressModel BitAddress { get; set; }
        public bool IsWordAddr { get; set; }
        public double WordValue { get; set; }
        public AddressModel WordAddress { get; set; }
        public bool IsPopupWindow { get; set; }
        public Guid WindowId { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null DTO; otherwise it always returns a new instance,
        /// which matches the NotNull contract.
        /// </summary>
        [NotNull]
        public static ExtendedPropertyActionModel Load(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            if (extendedPropertyActionDto == null) throw new ArgumentNullException("extendedPropertyActionDto");
            var m = new ExtendedPropertyActionModel();
            m.LoadCore(extendedPropertyActionDto);
            return m;
        }

        /// <summary>
        /// Copies field by field. Each address is loaded only when the DTO's address is non-null;
        /// otherwise the property keeps its default of null.
        /// </summary>
        private void LoadCore(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            IsEnable = extendedPropertyActionDto.IsEnable;
            IsMacro = extendedPropertyActionDto.IsMacro;
            MacroID = extendedPropertyActionDto.MacroID;
            IsBitAddr = extendedPropertyActionDto.IsBitAddr;
            BitValue = extendedPropertyActionDto.BitValue.FromDto();
            if (extendedPropertyActionDto.BitAddress != null)
            {
                BitAddress = AddressModel.Load(extendedPropertyActionDto.BitAddress);
            }
            IsWordAddr = extendedPropertyActionDto.IsWordAddr;
            WordValue = extendedPropertyActionDto.WordValue;
            if (extendedPropertyActionDto.WordAddress != null)
            {
                WordAddress = AddressModel.Load(extendedPropertyActionDto.WordAddress);
            }
            IsPopupWindow = extendedPropertyActionDto.IsPopupWindow;
            WindowId = extendedPropertyActionDto.WindowId;
        }

        /// <summary>
        /// Overwrites every scalar field of the given DTO. For each address, a null model address
        /// leaves the DTO's existing address as it was instead of clearing it.
        /// </summary>
        public void Save(ExtendedPropertyActionDto extendedPropertyActionDto)
        {
            if (extendedPropertyActionDto == null) throw new ArgumentNullException("extendedPropertyActionDto");
            extendedPropertyActionDto.IsEnable = IsEnable;
            extendedPropertyActionDto.IsMacro = IsMacro;
            extendedPropertyActionDto.MacroID = MacroID;
            extendedPropertyActionDto.IsBitAddr = IsBitAddr;
            extendedPropertyActionDto.BitValue = BitValue.ToDto();
            if (BitAddress != null)
            {
                // A DTO without an address gets a new AddressInfoDto first, because
                // AddressModel.Save writes into an existing target.
                if (extendedPropertyActionDto.BitAddress == null)
                {
                    extendedPropertyActionDto.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(extendedPropertyActionDto.BitAddress);
            }
            extendedPropertyActionDto.IsWordAddr = IsWordAddr;
            extendedPropertyActionDto.WordValue = WordValue;
            if (WordAddress != null)
            {
                if (extendedPropertyActionDto.WordAddress == null)
                {
                    extendedPropertyActionDto.WordAddress = new AddressInfoDto();
                }
                WordAddress.Save(extendedPropertyActionDto.WordAddress);
            }
            extendedPropertyActionDto.IsPopupWindow = IsPopupWindow;
            extendedPropertyActionDto.WindowId = WindowId;
        }
    }
}
