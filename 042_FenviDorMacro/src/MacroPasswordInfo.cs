/*
 * Holds the password settings for one kind of macro and stores them in a file in the current
 * project's directory, with the password encrypted. FetchAsChild reads the file through
 * LoadFromFile, decrypts the password and builds the object through the CSLA data portal. When no
 * project is open or no file exists, it creates a blank object instead. SaveDto does the reverse
 * and encrypts a dto's password before serializing it. The business rules require the new password
 * to have at least six characters and to match its confirmation. When updating, they also require
 * the old password to match the one held by the project's macro config service.
 */
using System;
using System.IO;
using System.Reflection;

using Torvoto.Annotations;
using FenviDor.Hmi.Services;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi;
using FenviDor.Hmi.Macro;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.Macro
{
    [Serializable]
    public class MacroPasswordInfo : XmlModelBase<MacroPasswordInfo>
    {

        /// <summary>
        /// These registered CSLA properties back the public properties below, so setting any of
        /// them runs the rules added in AddBusinessRules.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUpdatePasswordProperty = RegisterProperty<bool>(c => c.IsUpdatePassword);

        public static readonly PropertyInfo<string> OldPasswordProperty = RegisterProperty<string>(c => c.OldPassword);

        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        public static readonly PropertyInfo<string> ConfirmPasswordProperty = RegisterProperty<string>(c => c.ConfirmPassword);

        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);


        /// <summary>
        /// This is a plain property, not a registered one. The old-password rule uses it to choose
        /// which stored password to compare against, and FetchAsChild assigns it after the object
        /// is built.
        /// </summary>
        public MacroType MacroType { get; set; }

        /// <summary>
        /// When this is false, the old-password rule skips its check.
        /// </summary>
        public bool IsUpdatePassword
        {
            get { return GetProperty(IsUpdatePasswordProperty); }
            set { SetProperty(IsUpdatePasswordProperty, value); }
        }
        
        public string OldPassword
        {
            get { return GetProperty(OldPasswordProperty); }
            set { SetProperty(OldPasswordProperty, value); }
        }

        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        public string ConfirmPassword
        {
            get { return GetProperty(ConfirmPasswordProperty); }
            set { SetProperty(ConfirmPasswordProperty, value); }
        }

        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }

        /// <summary>
        /// Every access reads the common-macro file again, so each get returns a new object that
        /// reflects the file at that moment.
        /// </summary>
        public static MacroPasswordInfo Instance
        {
            get
            {
                return FetchAsChild(MacroType.CommonMacro);
            }
        }

        /// <summary>
        /// Works like Instance but for the sub-macro file.
        /// </summary>
        public static MacroPasswordInfo SubInstance
        {
            get
            {
                return FetchAsChild(MacroType.SubMacro);
            }
        }

        #region Constructor

        /// <summary>
        /// Being private, it limits creation to the data portal factory methods below.
        /// </summary>
        private MacroPasswordInfo()
        {
        }

        #endregion

        /// <summary>
        /// Creates a child with default values; FetchAsChild uses it when no saved settings exist.
        /// </summary>
        public static MacroPasswordInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MacroPasswordInfo>();
        }

        /// <summary>
        /// Never returns null: with no project or no file it returns a fresh child tagged with the
        /// given type. Otherwise the password is decrypted first. If decryption fails, a message is
        /// shown and the fetch goes ahead with the dto as it was loaded.
        /// </summary>
        [NotNull]
        public static MacroPasswordInfo FetchAsChild(MacroType type)
        {
            var dto = LoadFromFile(type);

            if (dto == null)
            {
                var created = CreateAsChild();
                created.MacroType = type;
                return created;
            }

            var decryptDto = DecryptPassword(dto);

            var fetched = DataPortal.FetchChild<MacroPasswordInfo>(decryptDto);
            fetched.MacroType = type;
            return fetched;
        }

        #region Private

        #region Data Access

        /// <summary>
        /// DataPortal.FetchChild calls this, and only IsUse is copied from the dto.
        /// BypassPropertyChecks stops the assignment from running rules one at a time. CheckRules
        /// then evaluates every rule once, so the broken-rule state matches the loaded values.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch([NotNull] MacroPasswordInfoDto macroPasswordInfoDto)
        {
            if (macroPasswordInfoDto == null)
            {
                throw new ArgumentNullException("macroPasswordInfoDto");
            }

            using (BypassPropertyChecks)
            {
                IsUse = macroPasswordInfoDto.IsUse;
            }

            BusinessRules.CheckRules();
        }

        #endregion

        /// <summary>
        /// Returns null when no project is open or the file does not exist. CommonMacro maps to the
        /// macro protecting file, and every other type maps to the sub-macro protecting file.
        /// </summary>
        [CanBeNull]
        public static MacroPasswordInfoDto LoadFromFile(MacroType type)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return null;
            }

            string fileName;

            if (type == MacroType.CommonMacro)
            {
                fileName = HmiPathManager.Macro.GetMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
            }
            else
            {
                fileName = HmiPathManager.Macro.GetSubMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            return DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>(fileName);
        }

        /// <summary>
        /// Does nothing when no project is open. Otherwise it sets Version to 1 and encrypts
        /// Password in place before saving, so afterwards the caller's dto holds the encrypted
        /// password.
        /// </summary>
        public static void SaveDto([NotNull] MacroPasswordInfoDto dto, MacroType type)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            string fileName;

            if (type == MacroType.CommonMacro)
            {
                fileName = HmiPathManager.Macro.GetMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
            }
            else
            {
                fileName = HmiPathManager.Macro.GetSubMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
            }
            dto.Version = 1;
        
            DataContractSerializerHelper.SaveDto(EncryptPassword(dto), fileName);
        }

        #region Encrypt Password

        /// <summary>
        /// Overwrites dto.Password with its encrypted form and returns the same instance, not a
        /// copy.
        /// </summary>
        private static MacroPasswordInfoDto EncryptPassword([NotNull] MacroPasswordInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            dto.Password = MacroEncrypt.Encrypt(dto.Password, MacroEncrypt.PublicKey);

            return dto;
        }

        /// <summary>
        /// Decrypts in place. Any exception from decryption is caught and reported through
        /// MessageService, and Password keeps the value that was read.
        /// </summary>
        private static MacroPasswordInfoDto DecryptPassword([NotNull] MacroPasswordInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            try
            {
                dto.Password = MacroEncrypt.Decrypt(dto.Password, MacroEncrypt.PublicKey);
            }
            catch (Exception)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:DecryptFailed}"));
            }
            

            return dto;
        }

        #endregion
        /// <summary>
        /// The two Dependency rules rerun one password field's rules whenever the other field
        /// changes. Once either field is edited to match, the mismatch error clears on both.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(PasswordProperty, ConfirmPasswordProperty));
            BusinessRules.AddRule(new Dependency(ConfirmPasswordProperty, PasswordProperty));

            AddPasswordRule();

            AddConfirmPasswordRule();

            AddOldConfirmPasswordRule();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: length under six first, then
        /// mismatch. For example, Password "abc12" (five characters) gets only the length error,
        /// even when ConfirmPassword differs.
        /// </summary>
        private void AddPasswordRule()
        {
            var rule = new Lambda(PasswordProperty, t =>
            {
                var macroPasswordInfo = t.Target as MacroPasswordInfo;

                if (macroPasswordInfo == null)
                {
                    return;
                }

                if (macroPasswordInfo.Password.Length < 6)
                {
                    t.AddErrorResult(StringParser.Parse("${res:MacroPasswordLengthLessThanSix}"));
                    return;
                }

                if (!macroPasswordInfo.Password.Equals(macroPasswordInfo.ConfirmPassword))
                {
                    t.AddErrorResult(StringParser.Parse("${res:MacroPasswordNotSame}"));
                    return;
                }
            });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Applies the same checks to ConfirmPassword, so each field shows its own error.
        /// </summary>
        private void AddConfirmPasswordRule()
        {
            var rule = new Lambda(ConfirmPasswordProperty, t =>
            {
                var macroPasswordInfo = t.Target as MacroPasswordInfo;

                if (macroPasswordInfo == null)
                {
                    return;
                }

                if (macroPasswordInfo.ConfirmPassword.Length < 6)
                {
                    t.AddErrorResult(StringParser.Parse("${res:MacroPasswordLengthLessThanSix}"));
                    return;
                }

                if (!macroPasswordInfo.Password.Equals(macroPasswordInfo.ConfirmPassword))
                {
                    t.AddErrorResult(StringParser.Parse("${res:MacroPasswordNotSame}"));
                    return;
                }
            });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Skipped unless IsUpdatePassword is set and the project exposes a MacroConfigService. The
        /// typed old password is encrypted with the same key and compared with the stored value for
        /// this MacroType, so it passes only when the two encrypted strings are identical.
        /// </summary>
        private void AddOldConfirmPasswordRule()
        {
            var rule = new Lambda(OldPasswordProperty, t =>
            {
                var macroPasswordInfo = t.Target as MacroPasswordInfo;
                var configService = HmiServices.ProjectService.CurrentProject?.Services?.MacroConfigService;
                if (macroPasswordInfo == null || !macroPasswordInfo.IsUpdatePassword || configService == null)
                {
                    return;
                }
                if (MacroEncrypt.Encrypt(macroPasswordInfo.OldPassword, MacroEncrypt.PublicKey) != configService.Password(MacroType))
                {
                    t.AddErrorResult(StringParser.Parse("${res:OldPasswordError}"));
                    return;
                }
            });

            BusinessRules.AddRule(rule);
        }


        /// <summary>
        /// Raising IsValid after every property change lets views bound to it refresh after any
        /// edit.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            OnPropertyChanged("IsValid");
        }
        #endregion
    }
}
