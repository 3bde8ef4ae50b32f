/*
 * Drop-down list of user levels taken from the current project's user-level configuration when
 * Fetch runs, keyed by level number and filled through the DataPortal.
 */
using Csla;
using FenviDor.Project;

namespace FenviDor.HMI.DataSource
{
    /// <summary>
    /// 设置修改密码用户等级时的下拉列表
    /// </summary>
    public class PasswordLevelCollection : NameValueListBase<int, string>
    {
        private PasswordLevelCollection()
        {

        }

        /// <summary>
        /// Fetch
        /// </summary>
        public static PasswordLevelCollection Fetch()
        {
            return DataPortal.Fetch<PasswordLevelCollection>();
        }

        /// <summary>
        /// Initialization of PasswordLevelCollection
        /// </summary>
        private void DataPortal_Fetch()
        {
            IsReadOnly = false;
            var configInfo = FsProjectService.CurrentProject.HMIConfigInfo.UserLevelConfigInfo;
            foreach (var desc in configInfo.UserLevelInfos)
            {
                // Each entry shows "level:description", so level 2 described as Operator appears
                // as "2:Operator"; entries follow the configuration's order.
                Add(new NameValuePair(desc.Level, string.Format("{0}:{1}", desc.Level, desc.Description)));
            }
            IsReadOnly = true;
        }
    }
}
