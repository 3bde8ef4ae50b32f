/*
 * Keeps the password state for CNC and operator macros and applies it to macro source code. The
 * constructor loads each type's stored password and enabled flag from two files in the current
 * project. The in-memory fields then answer Password, IsUse and HasVerified. SetPassword shows a
 * dialog and, when it is accepted, re-encrypts or decrypts every macro of that type. A copy of the
 * macro folder is taken first and copied back if anything fails. decryptedMacroIdSet records which
 * loaded macros currently hold plain source, so decryption is not applied twice to the same macro
 * before it is saved.
 */
using System;
using System.Linq;
using System.IO;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Macro;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.View;
using Csla;

namespace FenviDor.Hmi.Macro
{
    public class MacroPasswordConfigService : IMacroPasswordConfigService
    {
        /// <summary>
        /// Ids of macros whose SourceCode in memory is already plain text; EncryptePassword skips
        /// decrypting these, and an id is removed once its macro is saved encrypted.
        /// </summary>
        readonly System.Collections.Generic.HashSet<Guid> decryptedMacroIdSet = new System.Collections.Generic.HashSet<Guid>();

        /// <summary>
        /// After SetPassword this holds the value used as the macro key, which is the entered
        /// password passed through MacroEncrypt.Encrypt with PublicKey, not the typed text.
        /// </summary>
        string cncMacroPassword;

        string operatorMacroPassword;

        bool cncMacroIsUse;

        bool operatorMacroIsUse;

        /// <summary>
        /// Set only by a successful VerifyPasswordByMarco and cleared by InitPasswordStatus or a
        /// password change, so a verification lasts until one of those.
        /// </summary>
        bool cncMacroHasVerified;

        bool operatorMacroHasVerified;

        public MacroPasswordConfigService()
        {
            // Without an open project nothing is loaded, leaving both passwords null and both
            // flags false.
            if(HmiServices.ProjectService.CurrentProject != null)
            {
                var path = HmiPathManager.Macro.GetMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
                var subPath = HmiPathManager.Macro.GetSubMacroProtectingFileName(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory);
                // A missing file and a DTO that loads as null both mean no CNC password: an empty
                // string and not in use.
                if(System.IO.File.Exists((string)path))
                {
                    var macroConfigInfo = DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)path);
                    cncMacroPassword   = macroConfigInfo == null ? string.Empty : macroConfigInfo.Password;
                    cncMacroIsUse      = (macroConfigInfo != null && macroConfigInfo.IsUse);
                    if(macroConfigInfo != null && macroConfigInfo.Version < 1)
                    {
                        macroConfigInfo.Password = MacroEncrypt.Decrypt(macroConfigInfo.Password, MacroEncrypt.PublicKey);
                        MacroPasswordInfo.SaveDto(macroConfigInfo, MacroType.CNC);
                        macroConfigInfo.Password = MacroEncrypt.Decrypt(macroConfigInfo.Password, MacroEncrypt.PublicKey);
                        MacroPasswordInfo.SaveDto(macroConfigInfo, MacroType.Operator);
                    }
                }
                else
                {
                    cncMacroPassword = string.Empty;
                    cncMacroIsUse    = false;
                }

                // The operator password lives in a separate file and is read the same way, without
                // the version check.
                if(System.IO.File.Exists((string)subPath))
                {
                    var subMacroConfigInfo = DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)subPath);
                    operatorMacroPassword = subMacroConfigInfo == null ? string.Empty : subMacroConfigInfo.Password;
                    operatorMacroIsUse    = (subMacroConfigInfo != null && subMacroConfigInfo.IsUse);
                }
                else
                {
                    operatorMacroPassword = string.Empty;
                    operatorMacroIsUse    = false;
                }
            }
        }

        /// <summary>
        /// 获取密码
        /// </summary>
        public string Password(MacroType type)
        {
            return type == MacroType.CNC ? cncMacroPassword : operatorMacroPassword;
        }

        /// <summary>
        /// 密码是否已经启用
        /// </summary>
        public bool IsUse(MacroType type)
        {
            return type == MacroType.CNC ? cncMacroIsUse : operatorMacroIsUse;
        }

        /// <summary>
        /// 密码是否已经验证
        /// </summary>
        public bool HasVerified(MacroType type)
        {
            return type == MacroType.CNC ? cncMacroHasVerified : operatorMacroHasVerified;
        }

        /// <summary>
        /// 加密密码
        /// </summary>
        public bool EncryptePassword(string newEncryptedKey, MacroType type, bool isByUse = true)
        {
            // The backup is taken before anything changes so RestoreProject can copy it back; a
            // copy failure surfaces as an IOException from BackupProject rather than as false.
            if(!BackupProject())
            {
                return false;
            }
            // ToList fixes the set of macros up front, so both loops below work on the same
            // objects.
            var macroList = FsProjectService.CurrentProject.MacroLib.Macros.Where(p => p.MacroType == type).ToList();
            if(null == newEncryptedKey)
            {
                return false;
            }
            try
            {
                // False means the macros are plain text, so they are encrypted directly. Otherwise
                // each macro is first decrypted with the current key unless it is already recorded
                // as decrypted. Example: a macro in decryptedMacroIdSet goes through
                // Encrypt(newKey) only; one not in it goes through Decrypt(oldKey) and then
                // Encrypt(newKey).
                if(!isByUse)
                {
                    foreach(var macro in macroList)
                    {
                        macro.SourceCode = MacroEncrypt.Encrypt(macro.SourceCode, newEncryptedKey);
                    }
                }
                else
                {
                    foreach(var macro in macroList)
                    {
                        if(!decryptedMacroIdSet.Contains(macro.UniqueId))
                        {
                            macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        }
                        macro.SourceCode = MacroEncrypt.Encrypt(macro.SourceCode, newEncryptedKey);
                    }
                }
                // Macros are saved only after all of them are re-encrypted, and each id is dropped
                // because that source is no longer plain text.
                foreach(var macro in macroList)
                {
                    RemoveEncryptedMacroId(macro.UniqueId);
                    ((BusinessBase<MacroInfo>)macro).Save();
                }

                // 删除临时文件夹
                if(HmiServices.ProjectService.CurrentProject != null)
                {
                    // The backup folder is deleted here only on success; on failure RestoreProject
                    // deletes it after copying it back.
                    System.IO.Directory.Delete(System.IO.Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "HMI\\tempMacro\\"), true);
                }
            }
            catch(Exception)
            {
                // Any failure while converting or saving returns the macro folder to the backed-up
                // files and reports false; the callers update the password fields only on true, so
                // the old key stays in place.
                RestoreProject();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 解密密码
        /// </summary>
        public bool DecryptePassword(MacroType type, bool isNeedSaveMacroFile = false)
        {
            // The query is lazy, so it reads the project's macros each time it is enumerated.
            var macroList       = (from p in FsProjectService.CurrentProject.MacroLib.Macros where p.MacroType == type select p);
            try
            {
                // With saving, every macro of the type ends up plain on disk and the set is
                // cleared, since nothing is left encrypted to track.
                if(isNeedSaveMacroFile)
                {
                    foreach(var macro in macroList)
                    {
                        if(!decryptedMacroIdSet.Any(t => t.Equals(macro.UniqueId)))
                        {
                            macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        }
                        ((BusinessBase<MacroInfo>)macro).Save();
                    }
                    decryptedMacroIdSet.Clear();
                }
                else
                {
                    // Without saving, only the in-memory source is decrypted, and each id is
                    // recorded so that a second call skips it instead of decrypting plain text
                    // again.
                    foreach(var macro in from p in macroList where !decryptedMacroIdSet.Contains(p.UniqueId) select p)
                    {
                        macro.SourceCode = MacroEncrypt.Decrypt(macro.SourceCode, Password(macro.MacroType));
                        decryptedMacroIdSet.Add(macro.UniqueId);
                    }
                }
            }
            catch(Exception)
            {
                // No backup is taken here, so a failure partway leaves the earlier macros
                // decrypted and returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 该宏程序是否已经解密
        /// </summary>
        public bool HasDecrypted(Guid guid)
        {
            return decryptedMacroIdSet.Contains(guid);
        }

        /// <summary>
        /// 移除含已经解密过宏程序的句柄
        /// 当保存宏程序后应移除其解密句柄
        /// </summary>
        public void RemoveEncryptedMacroId(Guid guid)
        {
            if(decryptedMacroIdSet.Contains(guid))
            {
                decryptedMacroIdSet.Remove(guid);
            }
        }

        /// <summary>
        /// 添加已经解密过宏程序的句柄
        /// 当解密宏程序后应该添加其解密过的句柄
        /// </summary>
        public void AddDecryptedMacroId(Guid guid)
        {
            if(!decryptedMacroIdSet.Contains(guid))
            {
                decryptedMacroIdSet.Add(guid);
            }
        }

        /// <summary>
        /// The dialog depends on the current state: with no password in use a new one is set,
        /// otherwise the existing one is changed or switched off.
        /// </summary>
        public void SetPassword(MacroType type)
        {
            if(!IsUse(type))
            {
                InitPassword(type);
            }
            else
            {
                ModifyPassword(type);
            }
        }

        /// <summary>
        /// 设置新密码
        /// </summary>
        private void InitPassword(MacroType type)
        {
            var             macroPasswordInfo = type == MacroType.CNC ? MacroPasswordInfo.Instance : MacroPasswordInfo.SubInstance;
            var             windowManager     = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var             vm                = new PasswordInitViewModel(macroPasswordInfo, type);
            bool?           isInited          = windowManager.ShowDialog(vm, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
            // Anything but an accepted dialog (false or null) leaves the macros and this service's
            // state untouched.
            if(isInited != true)
            {
                return;
            }
            // The macros are keyed by the encrypted form of the entered password, and that same
            // value becomes the type's stored password.
            string          newEncryptedKey   = MacroEncrypt.Encrypt(macroPasswordInfo.Password, MacroEncrypt.PublicKey);
            // When reached through SetPassword, IsUse is false here, so the macros are treated as
            // plain text and encrypted directly.
            if(!EncryptePassword(newEncryptedKey, type, IsUse(type)))
            {
                return;
            }
            if(type == MacroType.CNC)
            {
                // Verification is reset, so the next check asks for the new password.
                cncMacroHasVerified = false;
                cncMacroIsUse = macroPasswordInfo.IsUse;
                cncMacroPassword      = newEncryptedKey;
            }
            else
            {
                operatorMacroHasVerified = false;
                operatorMacroIsUse = macroPasswordInfo.IsUse;
                operatorMacroPassword      = newEncryptedKey;
            }
        }

        /// <summary>
        /// 改变密码
        /// </summary>
        private void ModifyPassword(MacroType type)
        {
            var             macroPasswordInfo = type == MacroType.CNC ? MacroPasswordInfo.Instance : MacroPasswordInfo.SubInstance;
            var             windowManager     = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var             vm                = new PasswordConfigurationViewModel(macroPasswordInfo, type);
            bool?           modifyed          = windowManager.ShowDialog(vm, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
            if(modifyed != true)
            {
                return;
            }
            string          newEncryptedKey   = MacroEncrypt.Encrypt(macroPasswordInfo.Password, MacroEncrypt.PublicKey);
            // If the dialog leaves protection on, the macros are re-keyed from the old password to
            // the new one; if it turns protection off, they are decrypted and saved as plain text.
            if(macroPasswordInfo.IsUse)
            {
                if(!EncryptePassword(newEncryptedKey, type, IsUse(type)))
                {
                    return;
                }
            }
            else
            {
                if(!DecryptePassword(type, true))
                {
                    return;
                }
            }

            // The fields change only after the macros were converted successfully, so a failed
            // conversion keeps the old key and flag.
            if(type == MacroType.CNC)
            {
                cncMacroPassword = newEncryptedKey;
                cncMacroIsUse    = macroPasswordInfo.IsUse;
                cncMacroHasVerified = false;
            }
            else
            {
                operatorMacroPassword = newEncryptedKey;
                operatorMacroIsUse    = macroPasswordInfo.IsUse;
                operatorMacroHasVerified = false;
            }
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        public bool? VerifyPasswordByMarco(MacroType type, bool callByIsUse)
        {
            var             windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var             vm            = new MacroVerifyViewModel(type);
            bool?           result        = windowManager.ShowDialog(vm, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
            // Cancel or close returns the false or null result unchanged and leaves the verified
            // flag as it was.
            if(result != true)
            {
                return result;
            }
            if(type == MacroType.CNC)
            {
                cncMacroHasVerified = true;
            }
            else
            {
                operatorMacroHasVerified = true;
            }
            return true;
        }

        public bool IsNeedVerifyPassword(MacroType type)
        {
            // A password is requested only when protection is on for that type and it has not been
            // verified since the last reset.
            return IsUse(type) && !HasVerified(type);
        }

        public bool IsNeedDecryptePassword(MacroType type)
        {
            return IsUse(type);
        }

        /// <summary>
        /// Clears both verified flags, so IsNeedVerifyPassword returns true again for every type
        /// that has protection on.
        /// </summary>
        public void InitPasswordStatus()
        {
            cncMacroHasVerified = false;
            operatorMacroHasVerified = false;
        }

        //备份工程
        private bool BackupProject()
        {
            try
            {
                if(HmiServices.ProjectService.CurrentProject == null)
                {
                    return false;
                }
                var projectDir = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

                var cncMacroPath = Path.Combine((string)projectDir, "HMI\\Macro\\"    );
                var tempCncPath  = Path.Combine((string)projectDir, "HMI\\tempMacro\\");

                // The temp folder is emptied first so that the backup holds only the current macro
                // files.
                FileHelper.ClearOrCreateDirectory(tempCncPath);
                FileHelper.CopyDirectory(cncMacroPath, tempCncPath);
            }
            catch(Exception)
            {
                // Any error while copying is rethrown as an IOException whose message comes from a
                // resource string.
                throw new IOException(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Macro_BackupFileFailed}"));
            }
            return true;
        }

        //还原工程
        private void RestoreProject()
        {
            try
            {
                if(HmiServices.ProjectService.CurrentProject == null)
                {
                    return;
                }
                var projectDir = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;

                var cncMacroPath = Path.Combine((string)projectDir, "HMI\\Macro\\"    );
                var tempCncPath  = Path.Combine((string)projectDir, "HMI\\tempMacro\\");

                // The macro folder is cleared before copying back, so files written during the
                // failed conversion do not remain.
                FileHelper.ClearOrCreateDirectory(cncMacroPath);
                FileHelper.CopyDirectory(tempCncPath, cncMacroPath);

                // 复制完后删除
                System.IO.Directory.Delete(tempCncPath, true);
            }
            catch(Exception)
            {
                // As with the backup, any error here becomes an IOException with a resource
                // message, and it propagates out of EncryptePassword's catch block.
                throw new IOException(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Macro_RestoreFileFailed}"));
            }
        }
    }
}
