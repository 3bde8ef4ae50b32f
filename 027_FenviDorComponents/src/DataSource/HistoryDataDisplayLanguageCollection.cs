/*
 * A CSLA name/value list of the current project's display languages, in the order the project
 * lists them. Each entry is keyed by the language's SN and shown with its culture display name.
 */
using Csla;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class HistoryDataDisplayLanguageCollection : NameValueListBase<int, string>
    {
        private HistoryDataDisplayLanguageCollection()
        {
        }

        public static HistoryDataDisplayLanguageCollection Fetch()
        {
            return DataPortal.Fetch<HistoryDataDisplayLanguageCollection>();
        }

        public void DataPortal_Fetch()
        {
            // An empty language list leaves this list empty.
            foreach (var languageInfo in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
            {
                Items.Add(new NameValuePair(languageInfo.SN, languageInfo.CultureInfo.DisplayName));
            }
        }
    }
}
