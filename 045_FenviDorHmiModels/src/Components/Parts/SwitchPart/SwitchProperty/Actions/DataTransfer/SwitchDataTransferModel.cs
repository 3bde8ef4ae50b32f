/*
 * Holds the settings of a switch data-transfer action and converts them to and from
 * SwitchDataTransferInfoDto. Load creates a model, and LoadCore fills it after first upgrading
 * older records in place on the DTO it was given. Save writes every field back into a DTO supplied
 * by the caller and stamps it version 2, so a saved record skips the upgrade steps on its next
 * load. Addresses are kept as AddressModel and exposed through the interface as IWritableAddress,
 * which is what the provider, checker and location manager read.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    [Serializable]
    public class SwitchDataTransferModel : SwitchActionListItemBaseModel, ISwitchDataTransferModel
    {
        public String Content { get; set; }

        public SwitchDataTransferDataType SwitchDataTransferDataType { get; set; }

        public SwitchDataTransferRegisterCountType SwitchDataTransferRegisterCountType { get; set; }

        /// <summary>
        /// The provider, checker and location manager use this only when the count type is
        /// Variable. This field and RegisterCountConstant are both loaded and saved whatever the
        /// type.
        /// </summary>
        public AddressModel RegisterCountVariableWord { get; set; }

        public Double RegisterCountConstant { get; set; }

        /// <summary>
        /// The other files use the Word pair only for a Word data type and the Bit pair only for a
        /// Bit data type. All four source/aim fields are stored whatever the type.
        /// </summary>
        public AddressModel SourceAddressWord { get; set; }

        public AddressModel SourceAddressBit { get; set; }

        public AddressModel AimAddressWord { get; set; }

        public AddressModel AimAddressBit { get; set; }

        public String ShortContent { get; set; }

        #region ISwitchDataTransferModel 成员

        /// <summary>
        /// These explicit members return the AddressModel properties typed as IWritableAddress for
        /// callers working through ISwitchDataTransferModel. A null property comes through as null.
        /// </summary>
        IWritableAddress ISwitchDataTransferModel.RegisterCountVariableWord
        {
            get { return RegisterCountVariableWord; }
        }

        IWritableAddress ISwitchDataTransferModel.SourceAddressWord
        {
            get { return SourceAddressWord; }
        }

        IWritableAddress ISwitchDataTransferModel.SourceAddressBit
        {
            get { return SourceAddressBit; }
        }

        IWritableAddress ISwitchDataTransferModel.AimAddressWord
        {
            get { return AimAddressWord; }
        }

        IWritableAddress ISwitchDataTransferModel.AimAddressBit
        {
            get { return AimAddressBit; }
        }

        #endregion

        #region ISwitchDataTransferModel 成员

        /// <summary>
        /// LoadCore forces this to false for records below version 1.
        /// </summary>
        public Boolean IsTransferByTwoWay { get; set; }

        #endregion

        #region ISwitchDataTransferModel 成员

        public bool IsUseTransportDatatype { get; set; }
        public TransferDataType TransportDataType { get; set; }

        #endregion

        /// <summary>
        /// Throws on a null DTO; otherwise it returns a new model filled from that DTO.
        /// </summary>
        [NotNull]
        public static SwitchDataTransferModel Load(SwitchDataTransferInfoDto switchDataTransferInfoDto)
        {
            if (switchDataTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchDataTransferInfoDto");
            }

            var model = new SwitchDataTransferModel();
            model.LoadCore(switchDataTransferInfoDto);
            return model;
        }

        private void LoadCore(SwitchDataTransferInfoDto switchDataTransferInfoDto)
        {
            // These upgrades write into the caller's DTO object, not a copy, so the caller sees
            // the changed values afterwards. Example: a version 0 record that stored
            // IsTransferByTwoWay as true loads with it false.
            if (switchDataTransferInfoDto.Version < 1)
            {
                switchDataTransferInfoDto.IsTransferByTwoWay = false;
            }

            // Records below version 2 have the transport data type switched off and set to
            // Int. For example, a version 1 record loads with IsUseTransportDatatype
            // false.
            if (switchDataTransferInfoDto.Version < 2)
            {
                //默认是启用该值,必须关闭
                switchDataTransferInfoDto.IsUseTransportDatatype = false;
                switchDataTransferInfoDto.TransportDataType = TransferDataTypeDto.Int;
            }

            Action = switchDataTransferInfoDto.Action.FromDto();
            Content = switchDataTransferInfoDto.Content;
            SwitchDataTransferDataType = switchDataTransferInfoDto.SwitchDataTransferDataType.FromDto();
            SwitchDataTransferRegisterCountType = switchDataTransferInfoDto.SwitchDataTransferRegisterCountType.FromDto();
            // If the DTO has no address for a field, the property keeps the null of the fresh
            // model instead of getting an empty AddressModel. The same holds for the four
            // source/aim addresses below.
            if (switchDataTransferInfoDto.RegisterCountVariableWord != null)
            {
                RegisterCountVariableWord = AddressModel.Load(switchDataTransferInfoDto.RegisterCountVariableWord);
            }
            RegisterCountConstant = switchDataTransferInfoDto.RegisterCountConstant;
            if (switchDataTransferInfoDto.SourceAddressWord != null)
            {
                SourceAddressWord = AddressModel.Load(switchDataTransferInfoDto.SourceAddressWord);
            }
            if (switchDataTransferInfoDto.SourceAddressBit != null)
            {
                SourceAddressBit = AddressModel.Load(switchDataTransferInfoDto.SourceAddressBit);
            }
            if (switchDataTransferInfoDto.AimAddressWord != null)
            {
                AimAddressWord = AddressModel.Load(switchDataTransferInfoDto.AimAddressWord);
            }
            if (switchDataTransferInfoDto.AimAddressBit != null)
            {
                AimAddressBit = AddressModel.Load(switchDataTransferInfoDto.AimAddressBit);
            }
            ShortContent = switchDataTransferInfoDto.ShortContent;
            IsTransferByTwoWay = switchDataTransferInfoDto.IsTransferByTwoWay;
            IsUseTransportDatatype = switchDataTransferInfoDto.IsUseTransportDatatype;
            TransportDataType = switchDataTransferInfoDto.TransportDataType.FromDto();
        }

        /// <summary>
        /// Fills the given DTO in place and returns that same instance.
        /// </summary>
        public SwitchDataTransferInfoDto Save(SwitchDataTransferInfoDto switchDataTransferInfoDto)
        {
            if (switchDataTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchDataTransferInfoDto");
            }

            switchDataTransferInfoDto.Action = Action.ToDto();
            switchDataTransferInfoDto.Content = Content;
            switchDataTransferInfoDto.SwitchDataTransferDataType = SwitchDataTransferDataType.ToDto();
            switchDataTransferInfoDto.SwitchDataTransferRegisterCountType = SwitchDataTransferRegisterCountType.ToDto();

            // An existing nested AddressInfoDto is reused and saved into; a new one is created
            // only when the DTO lacks it. A null model address leaves whatever the DTO already
            // held for that field untouched, so saving into a reused DTO can keep an older
            // address.
            if (RegisterCountVariableWord != null)
            {
                if (switchDataTransferInfoDto.RegisterCountVariableWord == null)
                {
                    switchDataTransferInfoDto.RegisterCountVariableWord = new AddressInfoDto();
                }
                RegisterCountVariableWord.Save(switchDataTransferInfoDto.RegisterCountVariableWord);
            }
            switchDataTransferInfoDto.RegisterCountConstant = RegisterCountConstant;

            if (SourceAddressWord != null)
            {
                if (switchDataTransferInfoDto.SourceAddressWord == null)
                {
                    switchDataTransferInfoDto.SourceAddressWord = new AddressInfoDto();
                }
                SourceAddressWord.Save(switchDataTransferInfoDto.SourceAddressWord);
            }
            if (SourceAddressBit != null)
            {
                if (switchDataTransferInfoDto.SourceAddressBit == null)
                {
                    switchDataTransferInfoDto.SourceAddressBit = new AddressInfoDto();
                }
                SourceAddressBit.Save(switchDataTransferInfoDto.SourceAddressBit);
            }
            if (AimAddressWord != null)
            {
                if (switchDataTransferInfoDto.AimAddressWord == null)
                {
                    switchDataTransferInfoDto.AimAddressWord = new AddressInfoDto();
                }
                AimAddressWord.Save(switchDataTransferInfoDto.AimAddressWord);
            }
            if (AimAddressBit != null)
            {
                if (switchDataTransferInfoDto.AimAddressBit == null)
                {
                    switchDataTransferInfoDto.AimAddressBit = new AddressInfoDto();
                }
                AimAddressBit.Save(switchDataTransferInfoDto.AimAddressBit);
            }
            switchDataTransferInfoDto.ShortContent = ShortContent;
            switchDataTransferInfoDto.IsTransferByTwoWay = IsTransferByTwoWay;

            switchDataTransferInfoDto.TransportDataType = TransportDataType.ToDto();
            switchDataTransferInfoDto.IsUseTransportDatatype = IsUseTransportDatatype;

            // With version 2 stamped, LoadCore applies neither upgrade when this record is read
            // back, so the two-way and transport values saved here load exactly as written.
            switchDataTransferInfoDto.Version = 2;
            return switchDataTransferInfoDto;
        }
    }
}
