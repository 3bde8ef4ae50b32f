/*
 * Holds the editable settings of one alert-and-event action: macro call, bit and word writes,
 * popup window, print and email. It converts these to and from AlertAndEventActionDto. Load builds
 * a new model from a DTO, first upgrading a DTO whose version is below 1; Save writes the settings
 * back and stamps version 1. The explicit interface properties give the AddressModel objects to
 * the checker, the locator and the address provider as IWritableAddress. Each feature's flag and
 * its data are separate properties, so data such as MacroID is kept while its flag is off.
 */
using System;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models;
using FenviDor.Models.HMI;
using Reversible;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    [Serializable]
    public class AlertAndEventActionModel : ModelBaseModel, IAlertAndEventActionModel
    {
        #region Properties

        #region Macro

        public bool IsMacro { get; set; }

        public Guid MacroID { get; set; }

        #endregion Macro

        #region Bit

        public bool IsBitAddr { get; set; }

        public SwitchType BitValue { get; set; }

        public AddressModel BitAddress { get; set; }

        /// <summary>
        /// Returns the same instance as the public BitAddress property, so it is null when no bit
        /// address was loaded or set.
        /// </summary>
        IWritableAddress IAlertAndEventActionModel.BitAddress
        {
            get
            {
                return BitAddress;
            }
        }

        #endregion Bit

        #region Word

        public bool IsWordAddr { get; set; }

        public double WordValue { get; set; }

        public AddressModel WordAddress { get; set; }

        IWritableAddress IAlertAndEventActionModel.WordAddress
        {
            get
            {
                return WordAddress;
            }
        }

        #endregion Word

        #region Window

        public bool IsPopupWindow { get; set; }

        public bool IsCloseWindowWhenRestore { get; set; }

        public Guid WindowId { get; set; }

        #endregion Window

        #region Print
        public bool IsPrint { get; set; }

        #endregion Print

        #region Email

        public bool IsTriggerEmail { get; set; }

        public int GroupSerialId { get; set; }

        public bool UseContentAsTitle { get; set; }

        public string EmailTitle { get; set; }

        public string EmailContent { get; set; }

        public bool UseWindowAsAttachment { get; set; }

        public Guid AttachWindowId { get; set; }
        #endregion Email

        #endregion Properties

        /// <summary>
        /// A null DTO throws. Otherwise a new model is always returned.
        /// </summary>
        [NotNull]
        public static AlertAndEventActionModel Load(AlertAndEventActionDto alertAndEventActionDto)
        {
            if (alertAndEventActionDto == null)
            {
                throw new ArgumentNullException("alertAndEventActionDto");
            }

            var model = new AlertAndEventActionModel();
            model.LoadCore(alertAndEventActionDto);
            return model;
        }

        private void LoadCore(AlertAndEventActionDto alertAndEventActionDto)
        {
            // The upgrade defaults are written into the caller's DTO before anything is copied, so
            // the passed object is changed too. Example: a version-0 DTO with IsTriggerEmail true
            // loads with email off, an empty attachment window and GroupSerialId 1, and keeps
            // those values afterwards.
            if (alertAndEventActionDto.Version < 1)
            {
                // Version 1不要发邮件,需要先初始化
                alertAndEventActionDto.IsTriggerEmail = false;
                alertAndEventActionDto.AttachWindowId = Guid.Empty;
                alertAndEventActionDto.GroupSerialId = 1; //设一个初始的，否则都是0 每个群组都一样
            }
            IsMacro = alertAndEventActionDto.IsMacro;
            MacroID = alertAndEventActionDto.MacroID;

            IsBitAddr = alertAndEventActionDto.IsBitAddr;
            BitValue = alertAndEventActionDto.BitValue.FromDto();
            // A null DTO address leaves BitAddress null. The checker does not look at addresses,
            // so a bit write with its flag on can still have no address.
            if (alertAndEventActionDto.BitAddress != null)
            {
                BitAddress = AddressModel.Load(alertAndEventActionDto.BitAddress);
            }

            IsWordAddr = alertAndEventActionDto.IsWordAddr;
            WordValue = alertAndEventActionDto.WordValue;
            if (alertAndEventActionDto.WordAddress != null)
            {
                WordAddress = AddressModel.Load(alertAndEventActionDto.WordAddress);
            }

            IsPopupWindow = alertAndEventActionDto.IsPopupWindow;
            IsCloseWindowWhenRestore = alertAndEventActionDto.IsCloseWindowWhenRestore;
            WindowId = alertAndEventActionDto.WindowId;

            IsPrint = alertAndEventActionDto.IsPrint;

            IsTriggerEmail = alertAndEventActionDto.IsTriggerEmail;
            GroupSerialId = alertAndEventActionDto.GroupSerialId;
            UseContentAsTitle = alertAndEventActionDto.UseContentAsTitle;
            EmailContent = alertAndEventActionDto.EmailContent;
            EmailTitle = alertAndEventActionDto.EmailTitle;
            UseWindowAsAttachment = alertAndEventActionDto.UseWindowAsAttachment;
            AttachWindowId = alertAndEventActionDto.AttachWindowId;
        }

        public void Save(AlertAndEventActionDto alertAndEventActionDto)
        {
            if (alertAndEventActionDto == null)
            {
                throw new ArgumentNullException("alertAndEventActionDto");
            }

            alertAndEventActionDto.IsMacro = IsMacro;
            alertAndEventActionDto.MacroID = MacroID;

            alertAndEventActionDto.IsBitAddr = IsBitAddr;
            alertAndEventActionDto.BitValue = BitValue.ToDto();
            // With a null model address, the DTO's existing BitAddress is left as it was, so
            // saving into a reused DTO keeps the address it already held.
            if (BitAddress != null)
            {
                // The DTO address object is created here when missing, because AddressModel.Save
                // fills an existing DTO.
                if (alertAndEventActionDto.BitAddress == null)
                {
                    alertAndEventActionDto.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(alertAndEventActionDto.BitAddress);
            }

            alertAndEventActionDto.IsWordAddr = IsWordAddr;
            alertAndEventActionDto.WordValue = WordValue;
            // The word address follows the same rules as the bit address: null leaves the DTO's
            // existing value, and a missing DTO object is created first.
            if (WordAddress != null)
            {
                if (alertAndEventActionDto.WordAddress == null)
                {
                    alertAndEventActionDto.WordAddress = new AddressInfoDto();
                }
                WordAddress.Save(alertAndEventActionDto.WordAddress);
            }

            alertAndEventActionDto.IsPopupWindow = IsPopupWindow;
            alertAndEventActionDto.IsCloseWindowWhenRestore = IsCloseWindowWhenRestore;
            alertAndEventActionDto.WindowId = WindowId;

            alertAndEventActionDto.IsPrint = IsPrint;

            alertAndEventActionDto.IsTriggerEmail = IsTriggerEmail;
            alertAndEventActionDto.GroupSerialId = GroupSerialId;
            alertAndEventActionDto.UseContentAsTitle = UseContentAsTitle;
            alertAndEventActionDto.EmailContent = EmailContent;
            alertAndEventActionDto.EmailTitle = EmailTitle;
            alertAndEventActionDto.UseWindowAsAttachment = UseWindowAsAttachment;
            alertAndEventActionDto.AttachWindowId = AttachWindowId;

            // With version 1 stamped here, a later Load skips the upgrade branch and keeps the
            // saved email settings.
            alertAndEventActionDto.Version = 1;
        }
    }
}
