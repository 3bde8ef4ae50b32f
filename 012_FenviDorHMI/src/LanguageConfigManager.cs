/*
 * Looks up localized strings from an XML base config file and its per-language sibling files in
 * the same folder. The constructor reads the base file into a raw name-to-value map and reads each
 * file named like base.code.ext into a map keyed by that language code. Any read failure aborts
 * construction with InvalidOperationException. GetString then tries the requested language, then
 * the base file, and finally returns the name unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using Torvoto;
using FenviDor.Options;

namespace FenviDor.HMI
{
    /// <summary>
    ///     使本地需求可以根据环境的设定显示为不同的语言.文件格式如下:
    ///     <code>
    ///<root>
    /// <data name="test" value="这是一个测试!" />
    ///</root>
    /// </code>
    /// </summary>
    public class LanguageConfigManager
    {
        /// <summary>
        /// Supplies the current language code for the one-argument GetString.
        /// </summary>
        private readonly ICultureOptions _cultureOptions;
        /// <summary>
        /// Maps a language code to the entries from that code's own file.
        /// </summary>
        private readonly Dictionary<string, IDictionary<string, string>> _languageDictionary;
        /// <summary>
        /// Entries from the base file; every language falls back to it.
        /// </summary>
        private readonly IDictionary<string, string> _rawDictionary;
        private readonly IFileSystem _fileSystem;

        public LanguageConfigManager([NotNull] FileName configFileName, [NotNull] ICultureOptions cultureOptions,
            [NotNull] IFileSystem fileSystem)
        {
            if (configFileName == null)
            {
                throw new ArgumentNullException("configFileName");
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            _cultureOptions = cultureOptions;
            _fileSystem = fileSystem;

            try
            {
                _rawDictionary = ReadDatas(configFileName);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Read the raw language config failed.", ex);
            }

            _languageDictionary = new Dictionary<string, IDictionary<string, string>>();
            foreach (var pair in ReadLanguageDatas(configFileName))
            {
                _languageDictionary.Add(pair.Key, pair.Value);
            }
        }

        [NotNull]
        public string GetString([NotNull] string name)
        {
            return GetString(name, _cultureOptions.CurrentLanguage.Code);
        }

        [NotNull]
        public string GetString([NotNull] string name, [NotNull] string languageCode)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (languageCode == null)
            {
                throw new ArgumentNullException("languageCode");
            }

            IDictionary<string, string> dictionary;
            if (!_languageDictionary.TryGetValue(languageCode, out dictionary))
            {
                return !_rawDictionary.ContainsKey(name) ? name : _rawDictionary[name];
            }
            if (dictionary.ContainsKey(name))
            {
                return dictionary[name];
            }
            return !_rawDictionary.ContainsKey(name) ? name : _rawDictionary[name];
        }

        /// <summary>
        /// For a base file Lang with extension E, the pattern is "Lang.*" followed by E, searched
        /// in the top folder only. A match named Lang.de gives the code "de", because the base name
        /// plus one character for the dot is cut off.
        /// </summary>
        [NotNull]
        private IDictionary<string, IDictionary<string, string>> ReadLanguageDatas([NotNull] FileName configFileName)
        {
            if (configFileName == null)
            {
                throw new ArgumentNullException("configFileName");
            }

            var dictionary = new Dictionary<string, IDictionary<string, string>>();
            var folderPath = configFileName.GetParentDirectory();
            var fileNameWithoutExtension = configFileName.GetFileNameWithoutExtension();
            var searchPattern = fileNameWithoutExtension + ".*" + configFileName.GetExtension();

            foreach (
                var configFilePath in _fileSystem.GetFiles(folderPath, searchPattern, DirectorySearchOptions.TopDirectoryOnly))
            {
                try
                {
                    // Any failure, including a malformed file or a duplicate name inside it, is
                    // rethrown with the file path attached.
                    var languageCode = configFilePath.GetFileNameWithoutExtension()
                        .Substring(fileNameWithoutExtension.Length + 1);
                    var rawDictionary = ReadDatas(configFilePath);
                    dictionary.Add(languageCode, rawDictionary);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Read the culture language config failed." + "The file path is:"
                                                        +
                                                        configFilePath, ex);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Only direct children of root named data are read, and other elements are ignored. The
        /// name attribute becomes the key and the value attribute becomes the value; a repeated
        /// name makes ToDictionary throw.
        /// </summary>
        [NotNull]
        private static IDictionary<string, string> ReadDatas([NotNull] FileName configFileName)
        {
            if (configFileName == null)
            {
                throw new ArgumentNullException("configFileName");
            }

            var xElement = XDocument.Load(configFileName).Element("root");
            if (xElement == null)
            {
                throw new XmlException("Root is not defined.");
            }
            return xElement.Elements().Where(t => t.Name == "data")
                .ToDictionary(data => data.Attribute("name").Value, data => data.Attribute("value").Value);
        }
    }
}
