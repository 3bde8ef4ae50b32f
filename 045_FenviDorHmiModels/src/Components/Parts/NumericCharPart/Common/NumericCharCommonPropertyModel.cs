/*
 * Holds the serializable common settings of a numeric/character part and moves them to and from
 * NumericCharCommonPropertyInfoDto. Load creates a model and fills it from a DTO. Save writes the
 * model back into a DTO the caller supplies, creates nested address DTOs as needed and stamps the
 * DTO's version as 1. The interface view exposes ReadAddress and WriteAddress as IWritableAddress,
 * which the provider, checker and location manager read through INumericCharCommonPropertyModel.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Models.HMI;

    [Serializable]
    public class NumericCharCommonPropertyModel : ModelBaseModel, INumericCharCommonPropertyModel
    {
        public bool MapkeyIsEnabled { get; set; }

        public int Mapkey { get; set; }

        public bool TabOrderIsEnabled { get; set; }

        public int TabOrder { get; set; }

        public OperationAttrib OPAttrib { get; set; }

        /// <summary>
        /// When true, the write address is a separate target, which the provider and checker
        /// include only for numeric display or input parts.
        /// </summary>
        public bool IsReadAndWriteAddressDifferent { get; set; }

        public bool IsOnlyASCII { get; set; }

        public bool IsPassWord { get; set; }

        public bool IsExchangedHighAndLowBit { get; set; }

        public bool IsUnicode { get; set; }

        /// <summary>
        /// Stays null on a fresh model unless the loaded DTO had a read address or it is set
        /// afterwards, and Save skips a null address.
        /// </summary>
        public AddressModel ReadAddress { get; set; }

        public AddressModel WriteAddress { get; set; }

        public bool IsUseScrollBar { get; set; }

        public int ScrollBarWidth { get; set; }

        public bool IsUseTouchGesture { get; set; }

        public bool IsGbExchangedHighAndLowBit { get; set; }

        /// <summary>
        /// These explicit interface members return the same AddressModel instances as the public
        /// properties, typed as IWritableAddress.
        /// </summary>
        IWritableAddress INumericCharCommonPropertyModel.ReadAddress
        {
            get
            {
                return this.ReadAddress;
            }
        }

        IWritableAddress INumericCharCommonPropertyModel.WriteAddress
        {
            get
            {
                return this.WriteAddress;
            }
        }

        /// <summary>
        /// Settings absent from the DTO keep their defaults. In particular, a null address in the
        /// DTO leaves the model's address null.
        /// </summary>
        [NotNull]
        public static NumericCharCommonPropertyModel Load([NotNull] NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            if (numericCharCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharCommonPropertyInfoDto");
            }

            NumericCharCommonPropertyModel result = new NumericCharCommonPropertyModel();
            result.LoadCore(numericCharCommonPropertyInfoDto);
            return result;
        }

        private void LoadCore([NotNull] NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            // When the DTO's Version is below 1, IsGbExchangedHighAndLowBit is cleared on the
            // caller's DTO itself before copying. For example, a Version 0 DTO with the flag true
            // loads as false.
            if (numericCharCommonPropertyInfoDto.Version < 1)
            {
                numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit = false;
            }

            this.MapkeyIsEnabled = numericCharCommonPropertyInfoDto.MapkeyIsEnabled;
            this.Mapkey = numericCharCommonPropertyInfoDto.Mapkey;
            this.TabOrderIsEnabled = numericCharCommonPropertyInfoDto.TabOrderIsEnabled;
            this.TabOrder = numericCharCommonPropertyInfoDto.TabOrder;
            // The operation attribute is converted from its DTO form by OperationAttribExtension,
            // and Save uses the matching ToDto.
            this.OPAttrib = OperationAttribExtension.FromDto(numericCharCommonPropertyInfoDto.OPAttrib);
            this.IsReadAndWriteAddressDifferent = numericCharCommonPropertyInfoDto.IsReadAndWriteAddressDifferent;
            this.IsOnlyASCII = numericCharCommonPropertyInfoDto.IsOnlyASCII;
            this.IsPassWord = numericCharCommonPropertyInfoDto.IsPassWord;
            this.IsExchangedHighAndLowBit = numericCharCommonPropertyInfoDto.IsExchangedHighAndLowBit;
            this.IsUnicode = numericCharCommonPropertyInfoDto.IsUnicode;
            this.IsGbExchangedHighAndLowBit = numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit;
            // A missing address leaves the model's address as it is rather than creating an empty
            // one.
            if (numericCharCommonPropertyInfoDto.ReadAddress != null)
            {
                this.ReadAddress = AddressModel.Load(numericCharCommonPropertyInfoDto.ReadAddress);
            }

            if (numericCharCommonPropertyInfoDto.WriteAddress != null)
            {
                this.WriteAddress = AddressModel.Load(numericCharCommonPropertyInfoDto.WriteAddress);
            }

            this.IsUseScrollBar = numericCharCommonPropertyInfoDto.IsUseScrollBar;
            this.ScrollBarWidth = numericCharCommonPropertyInfoDto.ScrollBarWidth;
            this.IsUseTouchGesture = numericCharCommonPropertyInfoDto.IsUseTouchGesture;
        }

        public void Save([NotNull] NumericCharCommonPropertyInfoDto numericCharCommonPropertyInfoDto)
        {
            if (numericCharCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharCommonPropertyInfoDto");
            }

            numericCharCommonPropertyInfoDto.MapkeyIsEnabled = this.MapkeyIsEnabled;
            numericCharCommonPropertyInfoDto.Mapkey = this.Mapkey;
            numericCharCommonPropertyInfoDto.TabOrderIsEnabled = this.TabOrderIsEnabled;
            numericCharCommonPropertyInfoDto.TabOrder = this.TabOrder;
            numericCharCommonPropertyInfoDto.OPAttrib = OperationAttribExtension.ToDto(this.OPAttrib);
            numericCharCommonPropertyInfoDto.IsReadAndWriteAddressDifferent = this.IsReadAndWriteAddressDifferent;
            numericCharCommonPropertyInfoDto.IsOnlyASCII = this.IsOnlyASCII;
            numericCharCommonPropertyInfoDto.IsPassWord = this.IsPassWord;
            numericCharCommonPropertyInfoDto.IsExchangedHighAndLowBit = this.IsExchangedHighAndLowBit;
            numericCharCommonPropertyInfoDto.IsUnicode = this.IsUnicode;
            numericCharCommonPropertyInfoDto.IsGbExchangedHighAndLowBit = this.IsGbExchangedHighAndLowBit;
            // A null model address leaves the DTO's address untouched, so saving into a reused DTO
            // keeps any address it already held.
            if (this.ReadAddress != null)
            {
                // An existing address DTO is reused and overwritten in place by AddressModel.Save.
                if (numericCharCommonPropertyInfoDto.ReadAddress == null)
                {
                    numericCharCommonPropertyInfoDto.ReadAddress = new AddressInfoDto();
                }

                this.ReadAddress.Save(numericCharCommonPropertyInfoDto.ReadAddress);
            }

            if (this.WriteAddress != null)
            {
                if (numericCharCommonPropertyInfoDto.WriteAddress == null)
                {
                    numericCharCommonPropertyInfoDto.WriteAddress = new AddressInfoDto();
                }

                this.WriteAddress.Save(numericCharCommonPropertyInfoDto.WriteAddress);
            }

            numericCharCommonPropertyInfoDto.IsUseScrollBar = this.IsUseScrollBar;
            numericCharCommonPropertyInfoDto.ScrollBarWidth = this.ScrollBarWidth;
            numericCharCommonPropertyInfoDto.IsUseTouchGesture = this.IsUseTouchGesture;
            // With Version set to 1, LoadCore will not clear IsGbExchangedHighAndLowBit when this
            // DTO is loaded again.
            numericCharCommonPropertyInfoDto.Version = 1;
        }
    }
}
