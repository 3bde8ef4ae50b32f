/*
 * Holds FlexLINK login and binding settings and copies them, one property at a time, from and back
 * to a FlexLINKInfoDto. Load builds a new model from a DTO, and Save writes the current values
 * into a DTO the caller supplies. Both copy the same ten properties, so a property added to only
 * one side would be lost on a load and save round trip. The class is marked Serializable.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.HMIWizard;

    [Serializable]
    public class FlexLINKModel : ModelBaseModel
    {
        public bool SetFlexLink { get; set; }

        public string LocalNameBand { get; set; }

        public string LocalNameChange { get; set; }

        public string LocalPassword { get; set; }

        public string LocalPWChange { get; set; }

        public bool AutoLogin { get; set; }

        public bool IsRemm { get; set; }

        public bool IsControlLogin { get; set; }

        public BandingTypeDto LocalNameBind { get; set; }

        public BandingTypeDto LocalPWBind { get; set; }

        /// <summary>
        /// Load rejects a null DTO with ArgumentNullException, and otherwise always returns a new
        /// model.
        /// </summary>
        [NotNull]
        public static FlexLINKModel Load(FlexLINKInfoDto flexLINKInfoDto)
        {
            if (flexLINKInfoDto == null)
            {
                throw new ArgumentNullException("flexLINKInfoDto");
            }

            var flexLINKModel = new FlexLINKModel();
            flexLINKModel.LoadCore(flexLINKInfoDto);
            return flexLINKModel;
        }

        /// <summary>
        /// Each value is assigned as it is in the DTO, with no check or conversion, so null strings
        /// stay null.
        /// </summary>
        private void LoadCore(FlexLINKInfoDto flexLINKInfoDto)
        {
            this.SetFlexLink = flexLINKInfoDto.SetFlexLink;
            this.LocalNameBand = flexLINKInfoDto.LocalNameBand;
            this.LocalNameChange = flexLINKInfoDto.LocalNameChange;
            this.LocalPassword = flexLINKInfoDto.LocalPassword;
            this.LocalPWChange = flexLINKInfoDto.LocalPWChange;
            this.AutoLogin = flexLINKInfoDto.AutoLogin;
            this.IsRemm = flexLINKInfoDto.IsRemm;
            this.IsControlLogin = flexLINKInfoDto.IsControlLogin;
            this.LocalNameBind = flexLINKInfoDto.LocalNameBind;
            this.LocalPWBind = flexLINKInfoDto.LocalPWBind;
        }

        /// <summary>
        /// Save overwrites these ten properties of the given DTO and assigns nothing else on it. A
        /// null DTO throws ArgumentNullException before anything is written.
        /// </summary>
        public void Save(FlexLINKInfoDto flexLINKInfoDto)
        {
            if (flexLINKInfoDto == null)
            {
                throw new ArgumentNullException("flexLINKInfoDto");
            }

            flexLINKInfoDto.SetFlexLink = this.SetFlexLink;
            flexLINKInfoDto.LocalNameBand = this.LocalNameBand;
            flexLINKInfoDto.LocalNameChange = this.LocalNameChange;
            flexLINKInfoDto.LocalPassword = this.LocalPassword;
            flexLINKInfoDto.LocalPWChange = this.LocalPWChange;
            flexLINKInfoDto.AutoLogin = this.AutoLogin;
            flexLINKInfoDto.IsRemm = this.IsRemm;
            flexLINKInfoDto.IsControlLogin = this.IsControlLogin;
            flexLINKInfoDto.LocalNameBind = this.LocalNameBind;
            flexLINKInfoDto.LocalPWBind = this.LocalPWBind;
        }
    }
}
