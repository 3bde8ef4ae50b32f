/*
 * Answers permission queries from the attached user permission configuration, so Attach must run
 * before any query, as the register does. It reads the rights held across all entries, looks up a
 * single SN, and opens the HMI configuration dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Hmi.Configurations;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI
{
    public class UserPermissionService : IUserPermissionService
    {
        #region Fields

        private UserPermissionConfigInfo _userPermissionConfigInfo;

        #endregion

        #region Methods

        public void Attach(UserPermissionConfigInfo userPermissionConfigInfo)
        {
            _userPermissionConfigInfo = userPermissionConfigInfo;
        }

        /// <summary>
        /// Each SN appears once, with the first description found winning; the value reads "SN:
        /// Description", so SN 2 with description Admin gives "2: Admin".
        /// </summary>
        public IDictionary<int, string> GetUserPermissionPairs()
        {
            var dictionary = new Dictionary<int, string>();

            foreach (var i in _userPermissionConfigInfo.UserPermissionInfos)
            {
                foreach (var permissionDescription in i.PermissionDescriptions)
                {
                    if (!dictionary.Any(t => t.Key == permissionDescription.SN))
                    {
                        dictionary.Add(permissionDescription.SN,
                            permissionDescription.SN.ToString() + ": " + permissionDescription.Description);
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// True when any entry holds a right with that SN.
        /// </summary>
        public bool IsUserPermissionExists(int userPermission)
        {
            return _userPermissionConfigInfo.UserPermissionInfos.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions).Any(permissionDescription => permissionDescription.SN == userPermission);
        }

        public bool? OpenUserPermissionConfiguration()
        {
            // Builds the HMI configuration view model with a fixed Guid and returns the modal
            // result, using the window settings stored under "HMIConfigurationView".
            var model = new HMIConfigurationViewModel(new System.Guid("35265052-86DD-4DC4-A8E6-F13F12FB6E16"));
            return IoC.Get<IWindowManager>().ShowDialog(model, null, ViewSettingsProvider.GetWindowSettings("HMIConfigurationView"));
        }

        #endregion
    }
}
