using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.HMI;

namespace FenviDor.Project
{
    /// <summary>
    /// The language in which the designer shows the open project's texts: one of the project's languages, by its
    /// SN; the project keeps it (FsProject.CurrentLanguageId).
    /// </summary>
    public static class LanguageService
    {
        private static bool _initialized;

        /// <summary>
        /// Raised when the current language changes.
        /// </summary>
        public static event EventHandler<CurrentLanguageChangedEventArgs> CurrentLanguageChanged;

        /// <summary>
        /// Raised when the languages change: a project was loaded or closed.
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// Follows the project service: a loaded or closed project brings its languages and current language.
        /// </summary>
        public static void Initialize()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;
            FsProjectService.ProjectLoaded += (sender, e) => OnProjectChanged();
            FsProjectService.ProjectClosed += (sender, e) => OnProjectChanged();
        }

        /// <summary>
        /// The SN of the current language; 1 while no project is open.
        /// </summary>
        public static int CurrentLanguageId
        {
            get
            {
                var project = FsProjectService.CurrentProject;
                return project == null ? 1 : project.CurrentLanguageId;
            }
        }

        /// <summary>
        /// The open project's language of the current SN; null while no project is open.
        /// </summary>
        public static LanguageInfo CurrentLanguage
        {
            get
            {
                var languages = Languages;
                return languages == null ? null : languages.FirstOrDefault(t => t.SN == CurrentLanguageId);
            }
        }

        /// <summary>
        /// The current language, as the callers of AppService's "GetCurrentLanguageInfo" ask for it.
        /// </summary>
        [Torvoto.Core.Service("GetCurrentLanguageInfo")]
        public static LanguageInfo GetCurrentLanguageInfo()
        {
            return CurrentLanguage;
        }

        private static IEnumerable<LanguageInfo> Languages
        {
            get
            {
                var project = FsProjectService.CurrentProject;
                if (project == null || project.HMIConfigInfo == null || project.HMIConfigInfo.LanguageConfigInfo == null)
                {
                    return null;
                }
                return project.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            }
        }

        public static void SetCurrentLanguageSn(int sn)
        {
            var project = FsProjectService.CurrentProject;
            if (project == null || project.CurrentLanguageId == sn)
            {
                return;
            }
            project.SetCurrentLanguageId(sn);
            CurrentLanguageChanged?.Invoke(null, new CurrentLanguageChangedEventArgs(CurrentLanguage));
        }

        /// <summary>
        /// The open project's languages, SN and name; null while no project is open.
        /// </summary>
        public static LanguageItems GetLanguageItems()
        {
            var languages = Languages;
            return languages == null ? null : new LanguageItems(languages.OrderBy(t => t.SN).Select(t => new KeyValuePair<int, string>(t.SN, t.Name)));
        }

        private static void OnProjectChanged()
        {
            LanguageChanged?.Invoke(null, EventArgs.Empty);
            // A closed project leaves no current language to go to.
            var language = CurrentLanguage;
            if (language != null)
            {
                CurrentLanguageChanged?.Invoke(null, new CurrentLanguageChangedEventArgs(language));
            }
        }
    }

    /// <summary>
    /// The language that became the current one.
    /// </summary>
    public class CurrentLanguageChangedEventArgs : EventArgs
    {
        public CurrentLanguageChangedEventArgs(LanguageInfo newValue)
        {
            NewValue = newValue;
        }

        public LanguageInfo NewValue { get; private set; }
    }

    /// <summary>
    /// The languages of a project: SN and name.
    /// </summary>
    public class LanguageItems : Csla.NameValueListBase<int, string>
    {
        public LanguageItems(IEnumerable<KeyValuePair<int, string>> languages)
        {
            IsReadOnly = false;
            foreach (var language in languages)
            {
                Add(new NameValuePair(language.Key, language.Value));
            }
            IsReadOnly = true;
        }
    }
}
