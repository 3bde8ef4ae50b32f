/*
 * Keeps the password protection state for two kinds of macros, common and sub, and encrypts,
 * decrypts and saves their source code when that state changes. The constructor reads each kind's
 * stored password and on/off flag from the project's protection files, and the public accessors
 * pick the common or sub field by MacroType. SetPassword opens a dialog and routes to
 * IsUsePassword or NotUsePassword. Those call EncryptePassword or DecryptePassword and only then
 * store the new key and flags. A shared set of macro ids records which macros hold decrypted
 * source in memory, so a macro already decrypted is not decrypted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Core;
using Torvoto.Infrastructure;
using System.IO;
using Torvoto.Services;
using FenviDor.View;
using FenviDor.Utility;
using FenviDor.Macro;
using FenviDor.Hmi.Services;
using Csla;
using FileHelper = Torvoto.FileHelper;

namespace FenviDor.Hmi.Macro
{
    public class MacroPasswordConfigService : IMacroPasswordConfigService
    {

      #region 公共接口实现

    /// <summary>
    /// Without a current project the constructor returns early, so the password fields stay null
    /// and the flags false; Password then returns null rather than an empty string.
    /// </summary>
    public MacroPasswordConfigService()
    {
        if(HmiServices.ProjectService.CurrentProject == null)
        {
        	return;
        }

        // 下面把项目的内的密码文件加载出来

       Torvoto.FileName macroProtectingFileName = HmiPathManager.Macro.GetMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
       // A missing file and a file that loads as null both leave the common macro password empty
       // and protection off.
       if (File.Exists((string)macroProtectingFileName))
       {
           var macro= DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)macroProtectingFileName);

           _password = macro == null ? String.Empty : macro.Password;

           _isUse = macro == null ? false : macro.IsUse;

           if (macro != null && macro.Version < 1)
           {
               macro.Password = MacroEncrypt.Decrypt(macro.Password, MacroEncrypt.PublicKey);
               MacroPasswordInfo.SaveDto(macro, MacroType.CommonMacro);

               macro.Password = MacroEncrypt.Decrypt(macro.Password, MacroEncrypt.PublicKey);
               MacroPasswordInfo.SaveDto(macro, MacroType.SubMacro);
           }
       }
       else
       {
           _password = String.Empty;

           _isUse = false;
       }

        // The sub macro file is read the same way and independently of the common one, so each
        // kind is protected on its own.
        Torvoto.FileName subMacroProtectingFileName = HmiPathManager.Macro.GetSubMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
        if (File.Exists((string)subMacroProtectingFileName))
        {
           var subMacro=  DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)subMacroProtectingFileName);

           _subPassword = subMacro == null ? String.Empty : subMacro.Password;

           _isSubUse = subMacro == null ? false : subMacro.IsUse;
        }
        else
        {
           _subPassword = String.Empty;

           _isSubUse = false;
        }

    }


        #region ============  Password | IsUse 密码为空字符串时， 表示该密码尚未初始化 ======================
        #region ============= ==========================

        /// <summary>
        /// Any type other than CommonMacro selects the sub macro fields. The value returned is the
        /// derived encryption key, not the text typed in the dialog, because IsUsePassword and
        /// NotUsePassword store the encrypted form.
        /// </summary>
        public string Password(MacroType type)
        {
            return type == MacroType.CommonMacro ? _password : _subPassword;
        }

        public bool IsUse(MacroType type)
        {
            return type == MacroType.CommonMacro ? _isUse : _isSubUse;
        }

        /// <summary>
        /// Verification lives in memory only; VerifyPasswordByMarco sets it, and InitPasswordStatus
        /// or any password change clears it.
        /// </summary>
        public bool HasVerified(MacroType type)
        {
            return type == MacroType.CommonMacro ? _hasVerifieyByMacro : _hasVerifieySubByMacro;
        }

        /// <summary>
        /// Re-keys every macro of the given type with newEncryptedKey and saves it. With isByUse
        /// true, macros not yet decrypted in memory are first decrypted with the current stored
        /// key; with false the existing source is treated as plain text. HMI\Macro is copied to
        /// HMI\tempMacro first, restored from there if a step throws, and deleted after success. A
        /// failed backup throws IOException out of this method instead of returning false.
        /// </summary>
        public bool EncryptePassword(string newEncryptedKey, MacroType type, bool isByUse = true)
        {
            if (!RefreshBackupMacroFile())
            {
                return false;
            }

            var macroLib = FenviDor.Project.FsProjectService.CurrentProject.MacroLib;

            // ToList evaluates the filter once, so the encrypt loop and the save loop work on the
            // same macros.
            var macros = macroLib.Macros.Where(m => m.MacroType == type).ToList();

            if (newEncryptedKey == null)
            {
                return false;
            }

            try
            {
                if (isByUse)
                {
                    foreach (var macro in macros)     // 尚未解密的宏元素先解密，再用新密码加密
                    {
                        // Example: a protected macro opened earlier is in the set, so its plain
                        // source goes straight to Encrypt. A macro never opened is still cipher
                        // text under the old key and is decrypted first.
                        if (!this._encryptedGuidList.Contains(macro.UniqueId))
                        {
                            macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        }
                        macro.SourceCode = MacroEncrypt.Encrypt(macro.SourceCode, newEncryptedKey);
                    }
                }
                else
                {
                    // 加密宏
                    foreach (var macro in macros)
                    {
                        macro.SourceCode = MacroEncrypt.Encrypt(macro.SourceCode, newEncryptedKey);
                    }
                }

                // Each re-encrypted macro leaves the decrypted set, since its source is cipher
                // text again, and is saved so the new text reaches disk.
                foreach (var macro in macros)
                {
                    this.RemoveEncryptedMacroId(macro.UniqueId);
                    macro.Save();//  设计器的数据记得保存
                }

                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    // The backup is removed only after every macro has been saved.
                    Directory.Delete(System.IO.Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "HMI\\tempMacro\\"), true);
                }
            }
            catch (Exception)
            {
                // Restoring copies the backup over HMI\Macro, so files already saved with the new
                // key are replaced. The in-memory macros keep the SourceCode they were given. If
                // the restore itself fails, its IOException leaves this catch.
                RestoreBackUpMacroFile();
                return false;
            }


            return true;
        }

        /// <summary>
        /// With isNeedSaveMacroFile false, decryption happens in memory only: each macro not yet in
        /// the set is decrypted with the stored key and its id added, so repeated calls never
        /// decrypt twice. With true, the remaining cipher text is decrypted, every macro is saved
        /// in plain form and the set is emptied, which is how protection is turned off. Failures
        /// return false and no files are restored.
        /// </summary>
        public bool DecryptePassword(MacroType type, bool isNeedSaveMacroFile = false)
        {
            IEnumerable<MacroInfo> macros = FenviDor.Project.FsProjectService.CurrentProject.MacroLib.Macros.Where(m => m.MacroType == type);
            try
            {
                if (isNeedSaveMacroFile)
                {
                    foreach (var macro in macros)
                    {
                        if (!_encryptedGuidList.Any(guid => guid.Equals(macro.UniqueId)))
                        {
                            macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        }
                        macro.Save();
                    }
                    _encryptedGuidList.Clear();
                }
                else
                {
                    foreach (var macro in macros.Where(macro => !this._encryptedGuidList.Contains(macro.UniqueId)))
                    {
                        macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        this._encryptedGuidList.Add(macro.UniqueId);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True means the macro's SourceCode is currently plain text in memory.
        /// </summary>
        public bool HasDecrypted(Guid guid)
        {
            return this._encryptedGuidList.Contains(guid);
        }

        /// <summary>
        /// Called after a macro is encrypted again, so later calls decrypt it before use.
        /// </summary>
        public void RemoveEncryptedMacroId(Guid guid)
        {
            if (this._encryptedGuidList.Contains(guid))
            {
                this._encryptedGuidList.Remove(guid);
            }
        }

        /// <summary>
        /// Lets callers mark a macro as already plain text, so EncryptePassword and
        /// DecryptePassword skip decrypting it.
        /// </summary>
        public void AddDecryptedMacroId(Guid guid)
        {
            if (this._encryptedGuidList.Contains(guid))
            {
                return;
            }
            this._encryptedGuidList.Add(guid);
        }

        /// <summary>
        /// Works as a toggle: when protection is on, the change/disable dialog is shown; otherwise
        /// the initial setup dialog is shown.
        /// </summary>
        public void SetPassword(MacroType type)
        {
            if (this.IsUse(type))
            {
                this.NotUsePassword(type);
            }
            else
            {
                this.IsUsePassword(type);
            }
        }

        #endregion // ==============

        #endregion //  =-======================================================


        /// <summary>
        /// Runs only while protection is off, so IsUse(type) is false and EncryptePassword takes
        /// its plain-text branch, encrypting each macro's current source directly.
        /// </summary>
        private void IsUsePassword(MacroType type)
        {
            MacroPasswordInfo password;
            if (type == MacroType.CommonMacro)
            {
                password = MacroPasswordInfo.Instance;
            }
            else
            {
                password = MacroPasswordInfo.SubInstance;
            }

            var viewModel = new PasswordInitViewModel(password, type);

            var settings = FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings;

            Caliburn.Micro.IWindowManager wm = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
            bool? result = wm.ShowDialog(viewModel, null, settings);

            if (result != true)
            {
                return;
            }

            // The stored key is the typed password encrypted with MacroEncrypt.PublicKey, not the
            // typed text itself.
            var newEncryptedKey = MacroEncrypt.Encrypt(password.Password, MacroEncrypt.PublicKey);

            if (!this.EncryptePassword(newEncryptedKey, type, this.IsUse(type)))
            {
                return;
            }

            // State changes only after the macros were re-encrypted, so a cancelled dialog or a
            // failed encryption keeps the old key and flags. Verification is reset, so the new
            // password must be entered before the next use.
            if (type == MacroType.CommonMacro)
            {
                this._hasVerifieyByMacro = false;
                this._isUse = password.IsUse;
                this._password = newEncryptedKey;
            }
            else
            {
                this._hasVerifieySubByMacro = false;
                this._isSubUse = password.IsUse;
                this._subPassword = newEncryptedKey;
            }
        }


        /// <summary>
        /// Runs while protection is on; the dialog either keeps protection with a new password or
        /// turns it off.
        /// </summary>
        private void NotUsePassword(MacroType type)
        {
            MacroPasswordInfo password;
            if (type == MacroType.CommonMacro)
            {
                password = MacroPasswordInfo.Instance;
            }
            else
            {
                password = MacroPasswordInfo.SubInstance;
            }


            PasswordConfigurationViewModel viewModel = new PasswordConfigurationViewModel(password, type);
            var settings = FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings;

            Caliburn.Micro.IWindowManager wm = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
            bool? result = wm.ShowDialog(viewModel, null, settings);

            if (result != true)
            {
                return;
            }

            var newEncryptedKey = MacroEncrypt.Encrypt(password.Password, MacroEncrypt.PublicKey);

            // Keeping protection re-keys with isByUse true, so macros still under the old key are
            // decrypted first. Turning it off decrypts all macros and saves them in plain form.
            if (password.IsUse)
            {
                if (!this.EncryptePassword(newEncryptedKey, type, this.IsUse(type)))
                {
                    return;
                }
            }
            else
            {
                if (!this.DecryptePassword(type, true))
                {
                    return;
                }
            }

            // Even when protection is turned off, the field receives the newly derived key, while
            // the on/off flag becomes false.
            if (type == MacroType.CommonMacro)
            {
                this._hasVerifieyByMacro = false;
                this._isUse = password.IsUse;
                this._password = newEncryptedKey;
            }
            else
            {
                this._hasVerifieySubByMacro = false;
                this._isSubUse = password.IsUse;
                this._subPassword = newEncryptedKey;
            }
        }

        /// <summary>
        /// A dialog result other than true is returned unchanged, so the caller sees false or null
        /// as the dialog gave it. Only a confirmed dialog marks the type as verified.
        /// </summary>
        public bool? VerifyPasswordByMarco(MacroType type, bool callByIsUse)
        {
           
            Caliburn.Micro.IWindowManager windowManager = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
            MacroVerifyViewModel win = new MacroVerifyViewModel(type);
            var result = windowManager.ShowDialog(win, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);

            //该判断： 只有 按确认  result == true 才会
            if (result != true)
            {
                return result;
            }

            if (type == MacroType.CommonMacro)
            {
                this._hasVerifieyByMacro = true;
            }
            else
            {
                this._hasVerifieySubByMacro = true;
            }


            return true;

        }

        /// <summary>
        /// Example: with protection on and not yet verified this gives true. After a confirmed
        /// VerifyPasswordByMarco it gives false until InitPasswordStatus runs.
        /// </summary>
        public bool IsNeedVerifyPassword(MacroType type)
        {
           return  IsUse(type) && !HasVerified(type);
        }

        /// <summary>
        /// Decryption depends only on whether protection is on, not on verification.
        /// </summary>
        public bool IsNeedDecryptePassword(MacroType type)
        {
            return IsUse(type);
        }

        /// <summary>
        /// 需要在每次打开项目时都需要再次进行通过对话框输入密码验证
        /// </summary>
        public void InitPasswordStatus()
        {
            _hasVerifieyByMacro = false;
            _hasVerifieySubByMacro = false;

        }


    #endregion


    #region Backup  | restore   CS files 再次优化方案文件

    /// <summary>
    /// 备份宏文件
    /// </summary>
    private bool RefreshBackupMacroFile()
    {
        // Each backup replaces whatever HMI\tempMacro held with a fresh copy of HMI\Macro.
        try
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return false;
            }

            var projectPath = (string)FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

            string macroPath = System.IO.Path.Combine(projectPath, "HMI\\Macro\\");
            string projectTempMacroPath = System.IO.Path.Combine(projectPath, "HMI\\tempMacro\\");

            //将加密前的文件保存到tempMacroPath下面
            FileHelper.ClearOrCreateDirectory(projectTempMacroPath);
            FileHelper.CopyDirectory(macroPath, projectTempMacroPath);
        }
        catch (Exception)
        {
            // Any copy failure becomes an IOException with a localized message; false is returned
            // only when there is no project.
            throw new IOException(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Macro_BackupFileFailed}"));
        }

        return true;
    }


    /// <summary>
    /// 恢复宏文件
    /// </summary>
    private bool RestoreBackUpMacroFile()
    {
        try
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return false;
            }

            var projectPath = (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
            var macroPath = System.IO.Path.Combine(projectPath, "HMI\\Macro\\");
            var projectTempMacroPath = System.IO.Path.Combine(projectPath, "HMI\\tempMacro\\");
            // HMI\Macro is reset and refilled from the backup, then the backup folder is removed.
            FileHelper.ClearOrCreateDirectory(macroPath);
            FileHelper.CopyDirectory(projectTempMacroPath, macroPath);


            Directory.Delete(projectTempMacroPath, true);

        }
        catch (Exception)
        {
            throw new IOException(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Macro_RestoreFileFailed}"));
        }

        return true;
    }

 #endregion
        #region 私有字段
        /// <summary>
        /// Holds ids of macros whose SourceCode is currently decrypted in memory; one set serves
        /// both macro types.
        /// </summary>
        private readonly HashSet<Guid> _encryptedGuidList = new HashSet<Guid>();
        /// <summary>
        /// Encrypted keys for common and sub macros; empty when no protection file exists.
        /// </summary>
        private string _password;
        private string _subPassword;
       /// <summary>
       /// Whether protection is on for each macro type, as loaded from the files or set by the
       /// dialogs.
       /// </summary>
       private bool _isUse;

       private bool _isSubUse;
       /// <summary>
       /// Whether the password has been entered in this session for each type; only
       /// VerifyPasswordByMarco sets these.
       /// </summary>
       private bool _hasVerifieyByMacro;
       private bool _hasVerifieySubByMacro;
       #endregion


    }
}
