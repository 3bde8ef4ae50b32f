/*
 * Keeps macro password state for each MacroType: whether a password is used, verified, encrypted
 * or decrypted, plus marks kept per macro Guid. Query members such as IsNeedVerifyPassword and
 * IsNeedDecryptePassword read this state. EncryptePassword, DecryptePassword, SetPassword and
 * InitPasswordStatus change it.
 */
namespace FenviDor.Hmi.Macro {
    using System;

    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IMacroPasswordConfigService {
        string Password(MacroType type);

        bool IsUse(MacroType type);

        /// <summary>
        /// 判断当前密码是否已经验证
        /// </summary>
        /// <param name="type">类型</param>
        bool HasVerified(MacroType type);

        /// <summary>
        /// 设置是否使用密码
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="callByIsUse">强制加密</param>
        bool EncryptePassword(string newEncryptedKey, MacroType type, bool callByIsUse = true);

        /// <summary>
        /// 解密密码
        /// </summary>
        bool DecryptePassword(MacroType type, bool calledByIsUse = false);

        /// <summary>
        /// Works on a macro Guid, unlike most members here, which take a MacroType.
        /// </summary>
        bool HasDecrypted(Guid guid);

        void RemoveEncryptedMacroId(Guid guid);

        void AddDecryptedMacroId(Guid guid);

        /// <summary>
        /// The bool? return type allows a third result, null, besides true and false.
        /// </summary>
        bool? VerifyPasswordByMarco(MacroType type, bool callByIsUse);

        /// <summary>
        /// 是否需要验证密码
        /// </summary>
        /// <returns>true需要验证，false不需要验证</returns>
        bool IsNeedVerifyPassword(MacroType type);

        /// <summary>
        /// 是否需要解密，当密码是加密状态，并且该宏定义需要密码的时候，需要解密
        /// </summary>
        /// <returns>true需要解密，false不需要解密</returns>
        bool IsNeedDecryptePassword(MacroType type);

        void InitPasswordStatus();

        void SetPassword(MacroType type);
    }
}
