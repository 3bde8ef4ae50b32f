/*
 * Translates built-in category and graph names through one LanguageConfigManager, which reads
 * Lang.xml in the graphics library folder. The constructor rejects each null dependency before
 * building the manager. Each lookup then passes straight through, either without a language code
 * or with the one given.
 */
using System;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Options;

namespace FenviDor.HMI
{
    public class GraphLibraryLanguageService : IGraphLibraryLanguageService
    {
        private readonly ILoggingService _loggingService;
        private readonly LanguageConfigManager _categoryConfigManager;
        
        public GraphLibraryLanguageService([NotNull]ILoggingService loggingService,
            [NotNull]ICultureOptions cultureOptions,
            [NotNull]IFileSystem fileSystem)
        {
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            _loggingService = loggingService;
            var languagePath = PathManager.LibGraphicsDirectory.CombineFile("Lang.xml");
            _categoryConfigManager = new LanguageConfigManager(languagePath, cultureOptions, fileSystem);
        }

        public string GetSystemCategoryName(string name)
        {
            return _categoryConfigManager.GetString(name);
        }

        public string GetSystemCategoryName(string name, string languageCode)
        {
            return _categoryConfigManager.GetString(name, languageCode);
        }

        /// <summary>
        /// The category name is not used. Graphs are looked up by their own name, in the same key
        /// space as category names, so a graph and a category with equal names get the same text.
        /// </summary>
        public string GetSystemGrpahName(string catergoryName, string name)
        {
            return _categoryConfigManager.GetString(name);
        }

        public string GetSystemGrpahName(string catergoryName, string name, string languageCode)
        {
            return _categoryConfigManager.GetString(name, languageCode);
        }
    }
}
