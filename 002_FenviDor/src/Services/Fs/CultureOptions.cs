using System;
using Torvoto.Infrastructure;
using FenviDor.Options;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the user interface language (the registered ICultureOptions).
    /// </summary>
    public static class CultureOptions
    {
        private static ICultureOptions Service
        {
            get { return IoC.Resolve<ICultureOptions>(); }
        }

        public static CultureLanguage CurrentLanguage
        {
            get { return Service.CurrentLanguage; }
        }

        public static CultureLanguage DefaultLanguage
        {
            get { return Service.DefaultLanguage; }
        }

        public static event EventHandler LanguageChanged
        {
            add { Service.LanguageChanged += value; }
            remove { Service.LanguageChanged -= value; }
        }
    }
}
