/*
 * Holds the settings of a switch formula-transfer action and copies them to and from
 * SwitchFormulaTransferInfoDto. Load builds a model from a DTO, and Save writes the model into a
 * DTO that the caller supplies. Unlike the data-transfer model, it has no version field or upgrade
 * step, and Save returns nothing. The three address fields are stored as AddressModel and exposed
 * through ISwitchFormulaTransferModel as IWritableAddress, while the two Guid fields are copied as
 * plain values.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    [Serializable]
    public class SwitchFormulaTransferModel : SwitchActionListItemBaseModel, ISwitchFormulaTransferModel
    {
        public SwitchFormulaTransferType FormulaTransfer { get; set; }
        public Guid FormulaSourceAddress { get; set; }
        public AddressModel PLCAddress { get; set; }
        public AddressModel PLCSourceAddress { get; set; }
        public Guid FormulaAddress { get; set; }
        /// <summary>
        /// IsNoticeAddress and NoticeAddress are loaded and saved independently of each other. A
        /// non-null NoticeAddress is written even when IsNoticeAddress is false.
        /// </summary>
        public Boolean IsNoticeAddress { get; set; }
        public AddressModel NoticeAddress { get; set; }
        public String Content { get; set; }
        public String ShortContent { get; set; }

        #region ISwitchFormulaTransferModel 成员

        /// <summary>
        /// These explicit members return the AddressModel properties typed as IWritableAddress, and
        /// a null passes through unchanged.
        /// </summary>
        IWritableAddress ISwitchFormulaTransferModel.PLCAddress
        {
            get { return PLCAddress; }
        }

        IWritableAddress ISwitchFormulaTransferModel.PLCSourceAddress
        {
            get { return PLCSourceAddress; }
        }

        IWritableAddress ISwitchFormulaTransferModel.NoticeAddress
        {
            get { return NoticeAddress; }
        }

        #endregion

        /// <summary>
        /// Throws on a null DTO; otherwise it returns a new model filled by LoadCore.
        /// </summary>
        [NotNull]
        public static SwitchFormulaTransferModel Load(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            if (switchFormulaTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchFormulaTransferInfoDto");
            }

            var model = new SwitchFormulaTransferModel();
            model.LoadCore(switchFormulaTransferInfoDto);
            return model;
        }

        /// <summary>
        /// Relies on Load having rejected a null DTO. Each address is loaded only if the DTO has
        /// one; otherwise it stays null on the fresh model.
        /// </summary>
        private void LoadCore(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            Action = switchFormulaTransferInfoDto.Action.FromDto();
            FormulaTransfer = switchFormulaTransferInfoDto.FormulaTransfer.FromDto();
            FormulaSourceAddress = switchFormulaTransferInfoDto.FormulaSourceAddress;

            if (switchFormulaTransferInfoDto.PLCAddress != null)
            {
                PLCAddress = AddressModel.Load(switchFormulaTransferInfoDto.PLCAddress);
            }
            if (switchFormulaTransferInfoDto.PLCSourceAddress != null)
            {
                PLCSourceAddress = AddressModel.Load(switchFormulaTransferInfoDto.PLCSourceAddress);
            }
            FormulaAddress = switchFormulaTransferInfoDto.FormulaAddress;
            IsNoticeAddress = switchFormulaTransferInfoDto.IsNoticeAddress;

            if (switchFormulaTransferInfoDto.NoticeAddress != null)
            {
                NoticeAddress = AddressModel.Load(switchFormulaTransferInfoDto.NoticeAddress);
            }
            Content = switchFormulaTransferInfoDto.Content;
            ShortContent = switchFormulaTransferInfoDto.ShortContent;
        }

        /// <summary>
        /// Fills the given DTO in place. A nested address DTO is reused when present and created
        /// when absent. A null model address leaves the DTO's existing value for that field as it
        /// was, so that value is not cleared.
        /// </summary>
        public void Save(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            if (switchFormulaTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchFormulaTransferInfoDto");
            }

            switchFormulaTransferInfoDto.Action = Action.ToDto();
            switchFormulaTransferInfoDto.FormulaTransfer = FormulaTransfer.ToDto();
            switchFormulaTransferInfoDto.FormulaSourceAddress = FormulaSourceAddress;

            if (PLCAddress != null)
            {
                if (switchFormulaTransferInfoDto.PLCAddress == null)
                {
                    switchFormulaTransferInfoDto.PLCAddress = new AddressInfoDto();
                }
                PLCAddress.Save(switchFormulaTransferInfoDto.PLCAddress);
            }
            if (PLCSourceAddress != null)
            {
                if (switchFormulaTransferInfoDto.PLCSourceAddress == null)
                {
                    switchFormulaTransferInfoDto.PLCSourceAddress = new AddressInfoDto();
                }
                PLCSourceAddress.Save(switchFormulaTransferInfoDto.PLCSourceAddress);
            }
            switchFormulaTransferInfoDto.FormulaAddress = FormulaAddress;
            switchFormulaTransferInfoDto.IsNoticeAddress = IsNoticeAddress;

            if (NoticeAddress != null)
            {
                if (switchFormulaTransferInfoDto.NoticeAddress == null)
                {
                    switchFormulaTransferInfoDto.NoticeAddress = new AddressInfoDto();
                }
                NoticeAddress.Save(switchFormulaTransferInfoDto.NoticeAddress);
            }
            switchFormulaTransferInfoDto.Content = Content;
            switchFormulaTransferInfoDto.ShortContent = ShortContent;
        }
    }
}
