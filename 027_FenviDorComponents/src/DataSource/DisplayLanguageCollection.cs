/*
 * Turns the current project's configured languages into a list keyed by each language's SN and
 * labelled with its culture's display name.
 */
using Csla;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class DisplayLanguageCollection : NameValueListBase<int, string>
    {
        private DisplayLanguageCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static DisplayLanguageCollection Fetch()
        {
            return DataPortal.Fetch<DisplayLanguageCollection>();
        }

        public void DataPortal_Fetch()
        {
            foreach (var item in FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos)
            {
                // The list follows the project's language order and is rebuilt on each Fetch, so a
                // language added later appears on the next call.
                Items.Add(new NameValuePair(item.SN, item.CultureInfo.DisplayName));
            }
        }
    }
}
