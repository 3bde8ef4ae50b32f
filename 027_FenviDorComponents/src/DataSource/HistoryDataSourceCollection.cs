/*
 * A CSLA name/value list of the current project's data sample sources, with one entry for each
 * sample, shown by its property description.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class HistoryDataSourceCollection : NameValueListBase<int, string>
    {
        private HistoryDataSourceCollection()
        {
        }

        public static HistoryDataSourceCollection Fetch()
        {
            return DataPortal.Fetch<HistoryDataSourceCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // When the project has no sample list, the list stays empty instead of failing.
            if (FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos != null)
            {
                foreach (var item in FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos)
                {
                    // Keys are zero-based: a sample with SeqId 1 gets key 0, SeqId 4 gets key 3.
                    Items.Add(new NameValuePair(item.SeqId - 1, item.PropertyInfo.Description));
                }
            }
        }
    }
}
