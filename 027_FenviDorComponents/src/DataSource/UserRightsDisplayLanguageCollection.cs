/*
 * A CSLA name/value list of the current project's languages for user rights display. Each entry is
 * keyed by the language's SN and shown with its culture display name, in project order.
 */
using Csla;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class UserRightsDisplayLanguageCollection : NameValueListBase<int, string>
    {
        private UserRightsDisplayLanguageCollection()
        {
        }

        public static UserRightsDisplayLanguageCollection Fetch()
        {
            return DataPortal.Fetch<UserRightsDisplayLanguageCollection>();
        }

        public void DataPortal_Fetch()
        {
            foreach (var languageInfo in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
            {
                Items.Add(new NameValuePair(languageInfo.SN, languageInfo.CultureInfo.DisplayName));
            }
        }
    }
}
