using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Hmi.Configurations;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI
{
    /// <summary>
    /// Read access to the user levels of the project, as UserPermissionService gives its rights.
    /// </summary>
    public class UserLevelService : IUserLevelService
    {
        #region Fields

        private UserLevelConfigInfo _userLevelConfigInfo;

        #endregion

        #region Methods

        public void Attach(UserLevelConfigInfo userLevelConfigInfo)
        {
            _userLevelConfigInfo = userLevelConfigInfo;
        }

        /// <summary>
        /// Maps each level to "Level:Description"; of levels that repeat, the first is kept.
        /// </summary>
        public IDictionary<int, string> GetUserLevelPairs()
        {
            var dictionary = new Dictionary<int, string>();

            foreach (var userLevelInfo in _userLevelConfigInfo.UserLevelInfos)
            {
                if (!dictionary.ContainsKey(userLevelInfo.Level))
                {
                    dictionary.Add(userLevelInfo.Level, userLevelInfo.LevelAndDescription);
                }
            }
            return dictionary;
        }

        public bool IsUserLevelExists(int userLevel)
        {
            return _userLevelConfigInfo.UserLevelInfos.Any(userLevelInfo => userLevelInfo.Level == userLevel);
        }

        /// <summary>
        /// Opens the HMI configuration window on the user level page (the page UserLevelCommand opens).
        /// </summary>
        public bool? OpenUserLevelConfiguration()
        {
            var model = new HMIConfigurationViewModel(new System.Guid("47121F40-80D4-48FD-9687-CFD2DC98233F"));
            return IoC.Get<IWindowManager>().ShowDialog(model, null, ViewSettingsProvider.GetWindowSettings("HMIConfigurationView"));
        }

        #endregion
    }
}
