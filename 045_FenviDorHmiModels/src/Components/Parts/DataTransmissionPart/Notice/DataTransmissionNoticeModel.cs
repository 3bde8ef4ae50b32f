/*
 * Holds the notice settings of a data transmission part, which come in before/after pairs: a macro
 * trigger, bit and word notice addresses, a set-on flag and a value to write. Load creates a model
 * from a DataTransmissionNoticeInfoDto, and Save copies the model back into a DTO supplied by the
 * caller. Both copy every flag, Guid and double, but copy each of the four addresses only when the
 * source side has it. The IDataTransmissionNoticeModel members expose the four AddressModel
 * properties as IWritableAddress.
 */
using System;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice
{
    [Serializable]
    public class DataTransmissionNoticeModel : ModelBaseModel, IDataTransmissionNoticeModel
    {
        #region IDataTransmissionNoticeModel 成员

        /// <summary>
        /// The two macro Guids are independent of each other, and Load and Save copy them without
        /// checking them against the IsTriggerMacro flags.
        /// </summary>
        public Guid TriggerMacroBefore { get; set; }

        public Guid TriggerMacroAfter { get; set; }

        public bool IsTriggerMacroBefore { get; set; }

        public bool IsTriggerMacroAfter { get; set; }

        public bool IsNoticeBitAddressBefore { get; set; }

        public bool IsNoticeBitAddressAfter { get; set; }

        public bool IsNoticeWordAddressBefore { get; set; }

        public bool IsNoticeWordAddressAfter { get; set; }

        /// <summary>
        /// An address may be null after Load when the DTO had none; nothing here requires it to be
        /// set when the matching IsNotice flag is true.
        /// </summary>
        public AddressModel BeforeBitAddress { get; set; }

        public AddressModel BeforeWordAddress { get; set; }

        public AddressModel AfterBitAddress { get; set; }

        public AddressModel AfterWordAddress { get; set; }

        public bool IsSetOnBefore { get; set; }

        public bool IsSetOnAfter { get; set; }

        /// <summary>
        /// Load and Save copy these values as they are, with no range check or rounding.
        /// </summary>
        public double WriteValueBefore { get; set; }

        public double WriteValueAfter { get; set; }

        /// <summary>
        /// Returns the same object as the public property, typed as the interface; a null
        /// AddressModel comes back as null.
        /// </summary>
        IWritableAddress IDataTransmissionNoticeModel.BeforeBitAddress
        {
            get { return BeforeBitAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.BeforeWordAddress
        {
            get { return BeforeWordAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.AfterBitAddress
        {
            get { return AfterBitAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.AfterWordAddress
        {
            get { return AfterWordAddress; }
        }

        #endregion
        [NotNull]
        public static DataTransmissionNoticeModel Load(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            if (dataTransmissionNoticeInfoDto == null)
            {
                throw new ArgumentNullException("dataTransmissionNoticeInfoDto");
            }
            // LoadCore runs only on this fresh instance, so an address absent from the DTO leaves
            // its property null.
            var dataTransmissionNoticeModel = new DataTransmissionNoticeModel();
            dataTransmissionNoticeModel.LoadCore(dataTransmissionNoticeInfoDto);
            return dataTransmissionNoticeModel;

        }

        private void LoadCore(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            // Plain values are copied one to one, and Save writes the same fields back, so a Load
            // followed by a Save keeps them.
            TriggerMacroBefore = dataTransmissionNoticeInfoDto.TriggerMacroBefore;
            TriggerMacroAfter = dataTransmissionNoticeInfoDto.TriggerMacroAfter;
            IsTriggerMacroBefore = dataTransmissionNoticeInfoDto.IsTriggerMacroBefore;
            IsTriggerMacroAfter = dataTransmissionNoticeInfoDto.IsTriggerMacroAfter;
            IsNoticeBitAddressBefore = dataTransmissionNoticeInfoDto.IsNoticeBitAddressBefore;
            IsNoticeBitAddressAfter = dataTransmissionNoticeInfoDto.IsNoticeBitAddressAfter;
            IsNoticeWordAddressBefore = dataTransmissionNoticeInfoDto.IsNoticeWordAddressBefore;
            IsNoticeWordAddressAfter = dataTransmissionNoticeInfoDto.IsNoticeWordAddressAfter;
            // Each address is loaded from its own DTO entry and only when that entry exists.
            if (dataTransmissionNoticeInfoDto.BeforeBitAddress != null)
            {
                BeforeBitAddress = AddressModel.Load(dataTransmissionNoticeInfoDto.BeforeBitAddress);
            }
            if (dataTransmissionNoticeInfoDto.BeforeWordAddress != null)
            {
                BeforeWordAddress = AddressModel.Load(dataTransmissionNoticeInfoDto.BeforeWordAddress);
            }
            if (dataTransmissionNoticeInfoDto.AfterBitAddress != null)
            {
                AfterBitAddress = AddressModel.Load(dataTransmissionNoticeInfoDto.AfterBitAddress);
            }
            if (dataTransmissionNoticeInfoDto.AfterWordAddress != null)
            {
                AfterWordAddress = AddressModel.Load(dataTransmissionNoticeInfoDto.AfterWordAddress);
            }
            IsSetOnBefore = dataTransmissionNoticeInfoDto.IsSetOnBefore;
            IsSetOnAfter = dataTransmissionNoticeInfoDto.IsSetOnAfter;
            WriteValueBefore = dataTransmissionNoticeInfoDto.WriteValueBefore;
            WriteValueAfter = dataTransmissionNoticeInfoDto.WriteValueAfter;
        }

        public void Save(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            if (dataTransmissionNoticeInfoDto == null)
            {
                throw new ArgumentNullException("dataTransmissionNoticeInfoDto");
            }
            dataTransmissionNoticeInfoDto.TriggerMacroBefore = TriggerMacroBefore;
            dataTransmissionNoticeInfoDto.TriggerMacroAfter = TriggerMacroAfter;
            dataTransmissionNoticeInfoDto.IsTriggerMacroBefore = IsTriggerMacroBefore;
            dataTransmissionNoticeInfoDto.IsTriggerMacroAfter = IsTriggerMacroAfter;
            dataTransmissionNoticeInfoDto.IsNoticeBitAddressBefore = IsNoticeBitAddressBefore;
            dataTransmissionNoticeInfoDto.IsNoticeBitAddressAfter = IsNoticeBitAddressAfter;
            dataTransmissionNoticeInfoDto.IsNoticeWordAddressBefore = IsNoticeWordAddressBefore;
            dataTransmissionNoticeInfoDto.IsNoticeWordAddressAfter = IsNoticeWordAddressAfter;
            // A missing DTO address is created on the first save and reused after that. When the
            // model's address is null, the DTO's address, if it has one, stays as it was.
            if (BeforeBitAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.BeforeBitAddress == null)
                {
                    dataTransmissionNoticeInfoDto.BeforeBitAddress = new AddressInfoDto();
                }
                BeforeBitAddress.Save(dataTransmissionNoticeInfoDto.BeforeBitAddress);
            }
            if (BeforeWordAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.BeforeWordAddress == null)
                {
                    dataTransmissionNoticeInfoDto.BeforeWordAddress = new AddressInfoDto();
                }
                BeforeWordAddress.Save(dataTransmissionNoticeInfoDto.BeforeWordAddress);
            }
            if (AfterBitAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.AfterBitAddress == null)
                {
                    dataTransmissionNoticeInfoDto.AfterBitAddress = new AddressInfoDto();
                }
                AfterBitAddress.Save(dataTransmissionNoticeInfoDto.AfterBitAddress);
            }
            if (AfterWordAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.AfterWordAddress == null)
                {
                    dataTransmissionNoticeInfoDto.AfterWordAddress = new AddressInfoDto();
                }
                AfterWordAddress.Save(dataTransmissionNoticeInfoDto.AfterWordAddress);
            }
            // These scalar fields are written on every Save, whatever state the addresses are in.
            dataTransmissionNoticeInfoDto.IsSetOnBefore = IsSetOnBefore;
            dataTransmissionNoticeInfoDto.IsSetOnAfter = IsSetOnAfter;
            dataTransmissionNoticeInfoDto.WriteValueBefore = WriteValueBefore;
            dataTransmissionNoticeInfoDto.WriteValueAfter = WriteValueAfter;
        }
    }
}
