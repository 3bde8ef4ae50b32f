/*
 * CSLA business object holding a project's password settings, which are stored as XML under the
 * project directory. FetchAsChild reads the current project's settings file into a PasswordInfoDto
 * and fills a child object from it. When there is no project or no file, it creates an empty child
 * instead. Instance calls FetchAsChild, so each access builds a new object from disk. Save hashes
 * the DTO's password with SHA-256 before writing, so the file and any object fetched from it hold
 * the hash rather than the typed text. The business rules require at least six characters and a
 * matching confirmation.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using System;
using System.IO;

namespace FenviDor.Project
{
    /// <summary>
    /// 密码信息
    /// </summary>
    [Serializable]
    public class PasswordInfo : FenviDor.Model.XmlModelBase<PasswordInfo>
    {
        /// <summary>
        /// Config relative path.
        /// </summary>
        public static readonly string RelativeConfigFileName = @"Settings\ProjectSetting.xml";


        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);
        /// <summary>
        /// 正常的字符密码
        /// </summary>
        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        /// <summary>
        /// Child_Fetch never fills this property; it exists for ConfirmPasswordRule and the
        /// dependency rules.
        /// </summary>
        public static readonly PropertyInfo<string> ConfirmPasswordProperty = RegisterProperty<string>(c => c.ConfirmPassword);
        public string ConfirmPassword
        {
            get { return GetProperty(ConfirmPasswordProperty); }
            set { SetProperty(ConfirmPasswordProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
        /// <summary>
        /// 是否开启密码验证
        /// </summary>
        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }

        public static PasswordInfo Instance
        {
            get { return FetchAsChild(); }
        }

        private PasswordInfo()
        { }


        public static PasswordInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PasswordInfo>();
        }

        [NotNull]
        public static PasswordInfo FetchAsChild()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                PasswordInfoDto dto = LoadFromFile(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
                if (dto == null)
                {
                    return CreateAsChild();
                }
                return DataPortal.FetchChild<PasswordInfo>(dto);
            }
            else
            {
                return CreateAsChild();
            }
        }

        public static PasswordInfoDto LoadFromFile(string projectDir)
        {
            var path = Path.Combine(projectDir,RelativeConfigFileName);
            if (File.Exists(path))
            {
                return DataContractSerializerHelper.LoadDto<PasswordInfoDto>(path);
            }
            return null;
        }

        [UsedImplicitly]
        [System.Reflection.Obfuscation]
        void Child_Fetch([NotNull] PasswordInfoDto passwordInfoDto)
        {
            if (passwordInfoDto == null)
            {
                throw new ArgumentNullException("passwordInfoDto");
            }
            // BypassPropertyChecks lets the loaded values be assigned without running
            // authorization and business rules for each setter.
            using (BypassPropertyChecks)
            {
                Password = passwordInfoDto.Password;
                IsUse = passwordInfoDto.IsUse;
            }
        }

        public static void Save([NotNull] PasswordInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // With no open project there is no directory to write to, so the call returns without
            // saving.
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            string filePath = Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, RelativeConfigFileName);
            // Overwrites the plain password in the caller's DTO with its hash, so passing the same
            // DTO to Save twice hashes it twice.
            dto.Password = Md5EncryptDecryptHelper.SHA256Encrypt(dto.Password);
            DataContractSerializerHelper.SaveDto(dto, filePath);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // A changed value can flip validity, so IsValid is announced as well and views bound
            // to it refresh.
            OnPropertyChanged("IsValid");
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The two Dependency rules make a change to either password rerun the other's rules,
            // so editing Password also clears or raises the mismatch error on ConfirmPassword.
            BusinessRules.AddRule(new Dependency(PasswordProperty, ConfirmPasswordProperty));
            BusinessRules.AddRule(new Dependency(ConfirmPasswordProperty, PasswordProperty));
            BusinessRules.AddRule(new PasswordRule());
            BusinessRules.AddRule(new ConfirmPasswordRule());
        }

        private class PasswordRule : BusinessRule
        {
            public PasswordRule()
                : base(PasswordProperty)
            {

            }

            protected override void Execute(RuleContext context)
            {
                // For example, a five-character password fails, while a stored 64-character hash
                // always passes.
                if (((PasswordInfo)context.Target).Password.Length < 6)
                {
                    context.AddErrorResult(StringParser.Parse("${res:MacroPasswordLengthLessThanSix}"));
                }
            }
        }

        private class ConfirmPasswordRule : BusinessRule
        {
            public ConfirmPasswordRule()
                : base(ConfirmPasswordProperty)
            {

            }

            protected override void Execute(RuleContext context)
            {
                PasswordInfo info = (PasswordInfo)context.Target;
                // string.Equals is ordinal and case-sensitive, so abc123 and ABC123 do not match.
                if (!info.ConfirmPassword.Equals(info.Password))
                {
                    context.AddErrorResult(StringParser.Parse("${res:MacroPasswordNotSame}"));
                }
            }
        }
    }
}
