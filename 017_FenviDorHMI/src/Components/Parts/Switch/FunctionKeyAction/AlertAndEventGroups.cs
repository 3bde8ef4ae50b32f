/*
 * Builds a read-only name/value list of 64 alert-and-event groups, keyed 1 to 64, whose display
 * text is a localized group label followed by the number of alert and event items in the current
 * project that carry that group's serial ID. The private constructor leaves Fetch as the only
 * entry point. Fetch goes through the CSLA data portal, which calls DataPortal_Fetch to fill the
 * list.
 */
using Csla;
using FenviDor.Project;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Linq;


namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class AlertAndEventGroups: NameValueListBase<int, string>
    {
        private AlertAndEventGroups()
        {
            /* require use of factory method */
        }
        public static AlertAndEventGroups Fetch()
        {
            return DataPortal.Fetch<AlertAndEventGroups>();
        }
        #region Data Access Portal
        public void DataPortal_Fetch()
        {
            // Groups the project's items by GroupSerialId so the loop below can read each group's
            // item count.
            var progress = from item in FenviDor.Project.FsProjectService.CurrentProject.HMIConfigInfo.AlertAndEventConfigInfo.AlertAndEventItems 
                            group item by item.GroupSerialId into i select i;
            Dictionary<int, string> groups = new Dictionary<int, string>();
            string strGroupId = StringParser.Parse("${res:FenviDor.HMI.GroupSerialIdCollection}");
            // Keys run from 1 to 64 inclusive, so items whose GroupSerialId falls outside that
            // range are never counted or shown.
            for(int i = 1; i < 65; i++)
            {
                // The resource text is used as a format string with the group number as its
                // argument.
                groups.Add(i, string.Format(strGroupId, i));
            }
            // The list must be writable while entries are added and is locked again once filling
            // ends.
            IsReadOnly = false;
            foreach (var groupid in groups)
            {
                int count = 0;
                foreach (var group in progress)
                {
                    if(group.Key == groupid.Key)
                    {
                        count = group.Count();
                        break;
                    }
                }
                // A group with no matching items still appears, with "[0]" appended; a group with
                // 5 items gets "[5]".
                this.Add(new NameValuePair(groupid.Key, groupid.Value + '[' + count + ']'));
            }
            IsReadOnly = true;
        }
        #endregion
    }
}
