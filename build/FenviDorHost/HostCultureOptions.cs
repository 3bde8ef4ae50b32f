// The host example's user interface language: the IDE host program hands the add-in its ICultureOptions (the add-in
// resolves it and implements it nowhere). The current language is the host's (ResourceService.Language); the
// product's default one is Chinese, the language of the add-in's own resource keys.
using System;
using System.Globalization;
using FenviDor.Options;
using ICSharpCode.Core;

namespace FenviDorHost
{
    sealed class HostCultureOptions : ICultureOptions
    {
        public HostCultureOptions()
        {
            ResourceService.LanguageChanged += (sender, e) => LanguageChanged?.Invoke(this, EventArgs.Empty);
        }

        public CultureLanguage CurrentLanguage => Of(ResourceService.Language);

        public CultureLanguage DefaultLanguage => Of("zh");

        public bool IsDefaultLanguage => CurrentLanguage.Code == DefaultLanguage.Code;

        public event EventHandler LanguageChanged;

        /// <summary>The language of a culture name, e.g. "zh-CN": its code "zh" and its name "Chinese".</summary>
        static CultureLanguage Of(string name)
        {
            var culture = CultureInfo.GetCultureInfo(name);
            while (culture.Parent.Name.Length > 0)
                culture = culture.Parent;
            return new CultureLanguage(culture.TwoLetterISOLanguageName, culture.EnglishName);
        }
    }
}
