/*
 * Holds the settings for logging in to an OPC UA server (endpoint, security, authentication and
 * update mode) and copies them from and to OPCUALoginCredentialInfoDto. Authentication and
 * UpdateMode are stored as integers and exposed to IOPCUALoginCredentialModel as enums by casting.
 * Load and Save copy only the credential fields of the chosen authentication rule, and copy the
 * interval only in subscribe mode. Fields that belong to other rules keep their earlier values.
 */
using System;
using FenviDor.Hmi.OPCUA;

using FenviDor.OPCUA;

namespace FenviDor.Hmi.Models.OPCUA
{
    public class OPCUALoginCredentialModel : IOPCUALoginCredentialModel
    {
        public string EndpointUrl { get; set; }

        public string ServerName { get; set; }

        public OPCUASecurityPolicy SecurityPolicy { get; set; }

        public OPCUAMessageSecurityMode MessageSecurityMode { get; set; }

        public bool ReverseConnect { get; set; }

        public bool SupportUncertainInitialValue { get; set; }

        /// <summary>
        /// Integer form of the authentication rule. The interface view casts it to
        /// OPCUAValidationRule with no range check, so any integer passes through.
        /// </summary>
        public int Authentication { get; set; }

        //auth:password

        public string UserName { get; set; }

        public string Password { get; set; }

        //auth:cert

        public bool UseExistCertificate { get; set; }

        public string Certificate { get; set; }

        public string PrivateKey { get; set; }

        public string PrivateKeyPassword { get; set; }

        public string SessionName { get; set; }

        /// <summary>
        /// Integer form of the update mode, which the interface view casts to OPCUAUpdateMode.
        /// SubscribeInterval is copied only in subscribe mode.
        /// </summary>
        public int UpdateMode { get; set; }
        public uint SubscribeInterval { get; set; }

        OPCUAValidationRule IOPCUALoginCredentialModel.Authentication
        {
            get { return (OPCUAValidationRule)Authentication; }
        }

        OPCUAUpdateMode IOPCUALoginCredentialModel.UpdateMode
        {
            get { return (OPCUAUpdateMode)UpdateMode; }
        }

        #region Convert

        public static OPCUALoginCredentialModel Load(OPCUALoginCredentialInfoDto loginCredentialDto)
        {
            if (loginCredentialDto == null) throw new ArgumentNullException("loginCredentialDto");

            var result = new OPCUALoginCredentialModel();
            result.LoadCore(loginCredentialDto);
            return result;
        }

        private void LoadCore(OPCUALoginCredentialInfoDto loginCredentialDto)
        {
            EndpointUrl = loginCredentialDto.EndpointUrl;
            ServerName = loginCredentialDto.ServerName;
            SecurityPolicy = loginCredentialDto.SecurityPolicy.FromDto();
            MessageSecurityMode = loginCredentialDto.MessageSecurityMode.FromDto();
            ReverseConnect = loginCredentialDto.ReverseConnect;
            SupportUncertainInitialValue = loginCredentialDto.SupportUncertainInitialValue;

            // The DTO enum is stored by its numeric value, so the model's integer keeps that
            // number. The switch then picks which credential fields to read.
            Authentication = (Int32) loginCredentialDto.Authentication;
            switch (loginCredentialDto.Authentication)
            {
                case OPCUAValidationRuleDto.AccountPassword:
                    UserName = loginCredentialDto.UserName;
                    Password = loginCredentialDto.Password;
                    break;
                case OPCUAValidationRuleDto.Certificate:
                    UseExistCertificate = loginCredentialDto.UseExistCertificate;
                    Certificate = loginCredentialDto.Certificate;
                    PrivateKey = loginCredentialDto.PrivateKey;
                    PrivateKeyPassword = loginCredentialDto.PrivateKeyPassword;
                    break;
                // Anonymous reads no credentials, and a rule value not listed here matches no
                // case. In both cases the user name, password and certificate fields stay unset on
                // the new model.
                case OPCUAValidationRuleDto.Anonymous:
                    break;
            }
            SessionName = loginCredentialDto.SessionName;
            UpdateMode = (Int32) loginCredentialDto.UpdateMode;
            // SubscribeInterval is read only when the stored number equals the model enum's
            // SubscribeMode value. Otherwise it stays at 0.
            if (UpdateMode == (Int32) OPCUAUpdateMode.SubscribeMode)
            {
                SubscribeInterval = loginCredentialDto.SubscribeInterval;
            }
        }

        public void Save(OPCUALoginCredentialInfoDto loginCredentialDto)
        {
            if (loginCredentialDto == null) loginCredentialDto = new OPCUALoginCredentialInfoDto();
            loginCredentialDto.EndpointUrl = EndpointUrl;
            loginCredentialDto.ServerName = ServerName;
            loginCredentialDto.SecurityPolicy = SecurityPolicy.ToDto();
            loginCredentialDto.MessageSecurityMode = MessageSecurityMode.ToDto();
            loginCredentialDto.ReverseConnect = ReverseConnect;
            loginCredentialDto.SupportUncertainInitialValue = SupportUncertainInitialValue;
            // The integer is cast to the model enum and converted with ToDto, and the switch runs
            // on the converted value. So the same rule decides which fields are written here as in
            // Load.
            loginCredentialDto.Authentication = ((OPCUAValidationRule)Authentication).ToDto();
            switch (loginCredentialDto.Authentication)
            {
                case OPCUAValidationRuleDto.AccountPassword:
                    loginCredentialDto.UserName = UserName;
                    loginCredentialDto.Password = Password;
                    break;
                case OPCUAValidationRuleDto.Certificate:
                    loginCredentialDto.UseExistCertificate = UseExistCertificate;
                    loginCredentialDto.Certificate = Certificate;
                    loginCredentialDto.PrivateKey = PrivateKey;
                    loginCredentialDto.PrivateKeyPassword = PrivateKeyPassword;
                    break;
                // Fields of the rules not chosen are not cleared. A DTO that earlier held a
                // password keeps it after saving with certificate or anonymous authentication.
                case OPCUAValidationRuleDto.Anonymous:
                    break;
            }

            loginCredentialDto.SessionName = SessionName;
            loginCredentialDto.UpdateMode = ((OPCUAUpdateMode)UpdateMode).ToDto();
            // The interval is written only in subscribe mode. In other modes the DTO's
            // SubscribeInterval keeps whatever it held before.
            if (loginCredentialDto.UpdateMode == OPCUAUpdateModeDto.SubscribeMode)
            {
                loginCredentialDto.SubscribeInterval = SubscribeInterval;
            }
        }

        #endregion
    }
}
