/*
 * Builds a read-only list of alert-and-event groups keyed 1 to 64 for the current project. Fetch
 * goes through the Csla data portal to DataPortal_Fetch, which counts the project's alert items by
 * GroupSerialId and appends each count to that group's localized label.
 */
using System.Linq;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class AlertAndEventGroups : NameValueListBase<int, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private AlertAndEventGroups()
        { }

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static AlertAndEventGroups Fetch()
        {
            return DataPortal.Fetch<AlertAndEventGroups>();
        }
        public void DataPortal_Fetch()
        {
            var groupItems = (from item in Project.FsProjectService.CurrentProject.HMIConfigInfo.AlertAndEventConfigInfo.AlertAndEventItems
                              group item by item.GroupSerialId
                                  into i
                                  select i).Select(i => i);
            var groups = new System.Collections.Generic.Dictionary<int, string>();

            var value = StringParser.Parse("${res:FenviDor.HMI.GroupSerialIdCollection}");
            // Keys 1 to 64 are always added, used or not; items whose GroupSerialId falls outside
            // that range are counted but never shown.
            for (int i = 1; i < 65; i++)
            {
                groups.Add(i, string.Format(value, i));
            }
            // The list is opened for Add only while it is being filled, then closed again.
            IsReadOnly = false;
            var itemCounts = groupItems.ToDictionary(g => g.Key, g => g.Count());
            foreach (var group in groups)
            {
                int itemCount;
                // A group with no items leaves itemCount at 0; group 5 with three items gets its
                // label followed by [3].
                itemCounts.TryGetValue(group.Key, out itemCount);
                Add(new NameValuePair(group.Key, group.Value + "[" + itemCount + "]"));
            }
            IsReadOnly = true;
        }
    }
}
