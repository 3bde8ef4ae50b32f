/*
 * Maps culture names to display names and builds language column headers of the form
 * "SN-DisplayName". The constructor fills the lookup once from every specific culture that .NET
 * reports. A name that is not in the lookup gets a localized "undefined" text instead of throwing.
 * Each header also keeps the culture name, so a column can be traced back to its language.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using ICSharpCode.Core;
using FenviDor.Hmi.Services;
namespace FenviDor.HMI
{
    public class LanguageColumnHelper
    {
        private readonly Dictionary<string, string> _columnNameLanguageDict = new Dictionary<string, string>();

        public LanguageColumnHelper()
        {
            InitLanguageColumns();
        }

        public string GetColumnName(string languageName)
        {
            // Lookup is by exact culture name, such as "zh-CN". Neutral cultures such as "zh" are
            // not loaded, so they fall to the undefined resource text.
            return _columnNameLanguageDict.ContainsKey(languageName)
                ? _columnNameLanguageDict[languageName]
                : StringParser.Parse("${res:FenviDor.HMI.TextLib.TextItem.Undefine}");
        }

        public string GetLanguageName(LanguageInfo languageInfo)
        {
            var columnName = GetColumnName(languageInfo.CultureInfo.Name);
            // Example: SN 2 with culture "en-US" gives "2-" followed by that culture's
            // DisplayName, or "2-" followed by the undefined text if the name is unknown.
            return languageInfo.SN + "-" + columnName;
        }

        public Dictionary<int, KeyValuePair<string, string>> CreateLanguageColumnNames(List<LanguageInfo> languageInfos)
        {
            var languageColumnDict = new Dictionary<int, KeyValuePair<string, string>>();
            foreach (var info in languageInfos)
            {
                var sn = info.SN;
                var languageName = info.CultureInfo.Name;
                var columnName = GetColumnName(languageName);
                // The key is the language SN, and Add throws if two entries share an SN. The value
                // pairs the header text with the culture name.
                languageColumnDict.Add(sn, new KeyValuePair<string, string>(sn + "-" + columnName, languageName));
            }
            return languageColumnDict;
        }


        private void InitLanguageColumns()
        {
            _columnNameLanguageDict.Clear();

            // SpecificCultures only. DisplayName depends on the UI culture of the running .NET
            // process.
            var cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (var info in cultures)
            {
                _columnNameLanguageDict.Add(info.Name, info.DisplayName);
            }
        }
    }
}
