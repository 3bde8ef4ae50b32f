/*
 * Holds the key settings of a numeric character part and copies them to and from a
 * NumericCharKeySettingPropertyInfoDto. Load builds a fresh model and fills it through LoadCore,
 * while Save writes the fields back into a DTO the caller supplies. Enum fields pass through their
 * FromDto and ToDto extension helpers in each direction. The bit control address is carried as a
 * nested AddressModel, which loads and saves its own AddressInfoDto.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Models.HMI;

    [Serializable]
    public class NumericCharKeySettingPropertyModel : ModelBaseModel, INumericCharKeySettingPropertyModel
    {
        public KeyMode KeyMode { get; set; }

        /// <summary>
        /// Explicit implementation hands the AddressModel out as an IWritableAddress to callers
        /// that work through the interface, such as the address provider and location manager,
        /// while model code keeps the concrete type.
        /// </summary>
        IWritableAddress INumericCharKeySettingPropertyModel.BitControlAddress
        {
            get
            {
                return this.BitControlAddress;
            }
        }

        /// <summary>
        /// Stays null when the loaded DTO carried no address, and readers going through the
        /// interface receive that null too.
        /// </summary>
        public AddressModel BitControlAddress { get; set; }

        public SettingPopKey SettingPopKey { get; set; }

        public Guid KeyWindowId { get; set; }

        public SettingKeyPosition SettingKeyPosition { get; set; }

        public KeyPopPosition KeyPopPosition { get; set; }

        public int AssignedXPosition { get; set; }

        public int AssignedYPosition { get; set; }

        public bool IsUseInputOrder { get; set; }

        public bool IsUseNotInputOrder { get; set; }

        public int InputOrder { get; set; }

        public bool IsUseGroup { get; set; }

        public int Group { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Factory entry point that rejects a null DTO and then fills a new instance through
        /// LoadCore; the null check lives here because LoadCore does not repeat it.
        /// </summary>
        [NotNull]
        public static NumericCharKeySettingPropertyModel Load([NotNull] NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            if (numericCharKeySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharKeySettingPropertyInfoDto");
            }

            NumericCharKeySettingPropertyModel result = new NumericCharKeySettingPropertyModel();
            result.LoadCore(numericCharKeySettingPropertyInfoDto);
            return result;
        }

        private void LoadCore([NotNull] NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            this.KeyMode = KeyModeExtension.FromDto(numericCharKeySettingPropertyInfoDto.KeyMode);
            // With no address in the DTO the property is never assigned, so a freshly loaded model
            // keeps BitControlAddress null.
            if (numericCharKeySettingPropertyInfoDto.BitControlAddress != null)
            {
                this.BitControlAddress = AddressModel.Load(numericCharKeySettingPropertyInfoDto.BitControlAddress);
            }

            this.SettingPopKey = SettingPopKeyExtension.FromDto(numericCharKeySettingPropertyInfoDto.SettingPopKey);
            this.KeyWindowId = numericCharKeySettingPropertyInfoDto.KeyWindowId;
            this.SettingKeyPosition = SettingKeyPositionExtension.FromDto(numericCharKeySettingPropertyInfoDto.SettingKeyPosition);
            this.KeyPopPosition = KeyPopPositionExtension.FromDto(numericCharKeySettingPropertyInfoDto.KeyPopPosition);
            this.AssignedXPosition = numericCharKeySettingPropertyInfoDto.AssignedXPosition;
            this.AssignedYPosition = numericCharKeySettingPropertyInfoDto.AssignedYPosition;
            this.IsUseInputOrder = numericCharKeySettingPropertyInfoDto.IsUseInputOrder;
            this.IsUseNotInputOrder = numericCharKeySettingPropertyInfoDto.IsUseNotInputOrder;
            this.InputOrder = numericCharKeySettingPropertyInfoDto.InputOrder;
            this.IsUseGroup = numericCharKeySettingPropertyInfoDto.IsUseGroup;
            this.Group = numericCharKeySettingPropertyInfoDto.Group;
            this.IsEnabled = numericCharKeySettingPropertyInfoDto.IsEnabled;
        }

        /// <summary>
        /// Overwrites the DTO's fields in place rather than returning a new DTO, so the caller
        /// decides which instance is updated.
        /// </summary>
        public void Save([NotNull] NumericCharKeySettingPropertyInfoDto numericCharKeySettingPropertyInfoDto)
        {
            if (numericCharKeySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharKeySettingPropertyInfoDto");
            }

            numericCharKeySettingPropertyInfoDto.KeyMode = KeyModeExtension.ToDto(this.KeyMode);
            // A null model address skips this block, so the DTO keeps whatever BitControlAddress
            // it already had instead of being set to null.
            if (this.BitControlAddress != null)
            {
                // Reuses an existing AddressInfoDto when present and creates one only when it is
                // missing, so AddressModel.Save always has a target to write into.
                if (numericCharKeySettingPropertyInfoDto.BitControlAddress == null)
                {
                    numericCharKeySettingPropertyInfoDto.BitControlAddress = new AddressInfoDto();
                }

                this.BitControlAddress.Save(numericCharKeySettingPropertyInfoDto.BitControlAddress);
            }

            // The remaining values are copied back in the same order LoadCore reads them, with
            // enums converted through the matching ToDto helpers.
            numericCharKeySettingPropertyInfoDto.SettingPopKey = SettingPopKeyExtension.ToDto(this.SettingPopKey);
            numericCharKeySettingPropertyInfoDto.KeyWindowId = this.KeyWindowId;
            numericCharKeySettingPropertyInfoDto.SettingKeyPosition = SettingKeyPositionExtension.ToDto(this.SettingKeyPosition);
            numericCharKeySettingPropertyInfoDto.KeyPopPosition = KeyPopPositionExtension.ToDto(this.KeyPopPosition);
            numericCharKeySettingPropertyInfoDto.AssignedXPosition = this.AssignedXPosition;
            numericCharKeySettingPropertyInfoDto.AssignedYPosition = this.AssignedYPosition;
            numericCharKeySettingPropertyInfoDto.IsUseInputOrder = this.IsUseInputOrder;
            numericCharKeySettingPropertyInfoDto.IsUseNotInputOrder = this.IsUseNotInputOrder;
            numericCharKeySettingPropertyInfoDto.InputOrder = this.InputOrder;
            numericCharKeySettingPropertyInfoDto.IsUseGroup = this.IsUseGroup;
            numericCharKeySettingPropertyInfoDto.Group = this.Group;
            numericCharKeySettingPropertyInfoDto.IsEnabled = this.IsEnabled;
        }
    }
}
