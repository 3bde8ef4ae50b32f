/*
 * Collects the user-status messages that the project settings say to record, for one language, and
 * registers them with the HMI library paired with the given font. The messages are level success,
 * level failure, login success, login failure and logout. The IsUseTextLib setting decides the
 * source: each message is read either from the text library by id or from a per-language
 * dictionary. Missing or empty messages are skipped. Nothing is registered when user info
 * recording is off or when no message resolves.
 */
namespace UserStatusTexts
{
    using System;
    using System.Collections.Generic;
    using BuildContexts;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Hmi.TextLibrary;

    internal class UserStatusTextBuilder
    {
        private readonly BuildContext buildContext;

        public UserStatusTextBuilder([NotNull] BuildContext buildContext)
        {
            this.buildContext = buildContext;
        }
        
        /// <summary>
        /// Each call reads the settings again and adds only the texts for the given language, so
        /// covering several languages needs one call per language.
        /// </summary>
        public void AddUserStatusTexts(int language, IReadonlyFont font)
        {
            // This is a direct cast, so a settings model of any other type throws
            // InvalidCastException.
            var extendedProperty = (ExtendedPropertyModel)buildContext.Services.GetProjectSettings().Model;
            if (extendedProperty.IsRecordUserInfo)
            {
                var fontTexts = new List<FontText>();

                if (extendedProperty.IsRecordUserLevelSuccess)
                {
                    // When the text library is used, the text comes from TryGetText by id with 0
                    // as its second argument. Otherwise it comes from the dictionary, giving null
                    // when the language has no entry. For example, if language 2 has no key, the
                    // result is null and nothing is added. Each message below follows the same
                    // pattern.
                    var sLevelSuccsee = extendedProperty.IsUseTextLib ? buildContext.Services.GetTextLibService().TryGetText(extendedProperty.UserLevelSuccessTextId, 0, language) : (extendedProperty.UserLevelSuccessText.ContainsKey(language) ? extendedProperty.UserLevelSuccessText[language] : null);
                    // Both null and empty strings are dropped, so a message configured as blank
                    // adds no entry.
                    if (!String.IsNullOrEmpty(sLevelSuccsee))
                    {
                        fontTexts.Add(new FontText(font, sLevelSuccsee));
                    }
                }

                if (extendedProperty.IsRecordUserLevelFailed)
                {
                    var sLevelFaild = extendedProperty.IsUseTextLib ? buildContext.Services.GetTextLibService().TryGetText(extendedProperty.UserLevelFailedTextId, 0, language) : (extendedProperty.UserLevelFailedText.ContainsKey(language) ? extendedProperty.UserLevelFailedText[language] : null);
                    if (!String.IsNullOrEmpty(sLevelFaild))
                    {
                        fontTexts.Add(new FontText(font, sLevelFaild));
                    }
                }

                if (extendedProperty.IsRecordUserLoginSuccess)
                {
                    var sLoginInfo = extendedProperty.IsUseTextLib ? buildContext.Services.GetTextLibService().TryGetText(extendedProperty.UserLoginSuccessTextId, 0, language) : (extendedProperty.UserLoginSuccessText.ContainsKey(language) ? extendedProperty.UserLoginSuccessText[language] : null);
                    if (!String.IsNullOrEmpty(sLoginInfo))
                    {
                        fontTexts.Add(new FontText(font, sLoginInfo));
                    }
                }

                if (extendedProperty.IsRecordUserLoginFailed)
                {
                    var sLoginFaild = extendedProperty.IsUseTextLib ? buildContext.Services.GetTextLibService().TryGetText(extendedProperty.UserLoginFailedTextId, 0, language) : (extendedProperty.UserLoginFailedText.ContainsKey(language) ? extendedProperty.UserLoginFailedText[language] : null);
                    if (!String.IsNullOrEmpty(sLoginFaild))
                    {
                        fontTexts.Add(new FontText(font, sLoginFaild));
                    }
                }

                if (extendedProperty.IsRecordLogout)
                {
                    var sLogout = extendedProperty.IsUseTextLib ? buildContext.Services.GetTextLibService().TryGetText(extendedProperty.UserLogoutTextId, 0, language) : (extendedProperty.UserLogoutText.ContainsKey(language) ? extendedProperty.UserLogoutText[language] : null);
                    if (!String.IsNullOrEmpty(sLogout))
                    {
                        fontTexts.Add(new FontText(font, sLogout));
                    }
                }

                // An empty list is not passed on, so the library service is called only when at
                // least one message resolved.
                if (fontTexts.Count > 0)
                {
                    buildContext.Services.GetHmiLibraryService().AddTexts(fontTexts);
                }
            }
        }
    }
}
