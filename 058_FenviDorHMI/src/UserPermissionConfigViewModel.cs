/*
 * Drives the user permission list page of the HMI configuration, with the project's
 * UserPermissionConfigInfo as Model. Adding and editing open UserPermissionConfigViewDetailModel
 * as a modal dialog and write to Model.UserPermissionInfos only when it returns true; deleting
 * asks for confirmation first. After an add or a delete the entries are renumbered 1 to n and the
 * selection moves to the last entry. While the view is open, model changes queue a
 * UserPermissionsChange build item and re-check the command operation address rule.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Csla;
using FenviDor.Hmi.Configurations;
using Torvoto.Presentation;
using FenviDor.Hmi.Services;
using FenviDor.View;
using ICSharpCode.Core;
using FenviDor.Hmi.Project;
using Microsoft.Windows.Controls;

namespace FenviDor.HMI
{
    public class UserPermissionConfigViewModel : ScreenBase<UserPermissionConfigInfo>
    {
        #region Fields

        /// <summary>
        /// True exactly when a row is selected; the SelectedUserPermissionInfo setter keeps it in
        /// step.
        /// </summary>
        private bool _canOperate;
        private UserPermissionInfo _selectedUserPermissionInfo;

        #endregion
        
        #region Property

        public bool CanOperate
        {
            get { return _canOperate; }

            set
            {
                if(value == _canOperate)
                    return;
                _canOperate = value;
                NotifyOfPropertyChange(() => CanOperate);
            }
        }

        public UserPermissionInfo SelectedUserPermissionInfo
        {
            get
            {
                return _selectedUserPermissionInfo;
            }

            set
            {
                if (_selectedUserPermissionInfo != value)
                {
                    _selectedUserPermissionInfo = value;
                    CanOperate = _selectedUserPermissionInfo != null;
                    NotifyOfPropertyChange(() => SelectedUserPermissionInfo);
                    NotifyOfPropertyChange(() => CanOperate);
                }
            }
        }

        #endregion

        #region Constructors

        public UserPermissionConfigViewModel(HMIConfigInfo model)
            : base(model.UserPermissionConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.UserPermissionConfig_Name}");
        }

        #endregion

        protected override object CreateView()
        {
            return new UserPermissionConfigView();
        }

        /// <summary>
        /// Handlers are attached on open and removed on close, so each open adds one subscription
        /// and changes made while the page is closed queue no build item.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            Model.PropertyChanged += Model_PropertyChanged;
            Model.CommandOperationAddress.PropertyChanged += CommandOperationAddress_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.CommandOperationAddress.PropertyChanged -= CommandOperationAddress_PropertyChanged;
        }


        #region Methods

        /// <summary>
        /// Renumbers SN in collection order from 1, so after the middle one of SN 1, 2, 3 is
        /// deleted the remaining two become 1 and 2.
        /// </summary>
        private void SetUserPermissionInfo()
        {
            int n = 0;
            foreach (var userPermissionInfo in Model.UserPermissionInfos)
            {
                n = n + 1;
                userPermissionInfo.SN = n;
            }
        }
        
        /// <summary>
        /// Opens the dialog on the selected entry object itself, so Checked and Unchecked change
        /// that object's rights directly; a true result then passes it to EditUserPermissionInfo.
        /// </summary>
        public void EditUserPermissions()
        {
            if (SelectedUserPermissionInfo == null)
            {
                return ;
            }

            var w = IoC.Get<IWindowManager>();
            var model = new UserPermissionConfigViewDetailModel(SelectedUserPermissionInfo, Model.UserPermissionInfos);
            model.ViewAttached += (sender, e) =>
            {
                // The window manager hosts the view in a Window, which is made fixed-size here.
                var dialog = (e.View as UserPermissionConfigViewDetail).Parent as System.Windows.Window;
                dialog.ResizeMode = ResizeMode.NoResize;
            };


            var d = w.ShowDialog(model);
            if (d == true)
            {
                Model.UserPermissionInfos.EditUserPermissionInfo(model.SelectedUserPermissionInfo);
            }
        }

        /// <summary>
        /// Number used in the default name of the next added entry.
        /// </summary>
        private int _userIndex;

        public void AddUserPermissions()
        {
            var w = IoC.Get<IWindowManager>();
            // isAdd is true because the new entry stays outside Model.UserPermissionInfos until
            // the dialog succeeds.
            var model = new UserPermissionConfigViewDetailModel(UserPermissionInfo.CreateAsChild(string.Empty), Model.UserPermissionInfos, true);

            // The default name is "user" plus one more than the highest SN: SNs 1, 2, 3 give
            // "user4", and an empty list gives "user1".
            if (Model.UserPermissionInfos.Count == 0)
            {
                _userIndex = 1;
            }
            else
            {
                _userIndex = Model.UserPermissionInfos.Max(a => a.SN) + 1;
            }
            
            model.SelectedUserPermissionInfo.Name = "user" + _userIndex;
            
            model.ViewAttached += (sender, e) =>
            {
                var detailView = e.View as UserPermissionConfigViewDetail;
                if (detailView == null)
                    return;
                var modelItem = detailView.Parent as System.Windows.Window;
                if (modelItem != null)
                    modelItem.ResizeMode = ResizeMode.NoResize;
            };
            var d = w.ShowDialog(model);
            if (d == true)
            {
                Model.UserPermissionInfos.AddUserPermissionInfo(model.SelectedUserPermissionInfo);
                int count = Model.UserPermissionInfos.Count;
                // Selects the last item in the collection, then renumbers the SNs.
                SelectedUserPermissionInfo = Model.UserPermissionInfos[count - 1];
                SetUserPermissionInfo();
            }
        }

        public void DeleteUserPermissions()
        {
            // The default button is No, so a delete needs an explicit Yes.
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView.IsDelete}"),
                string.Empty,
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning,
                MessageBoxResult.No,
                false) == MessageBoxResult.Yes)
            {
                int count = Model.UserPermissionInfos.Count;
                if (count <= 0)
                {
                    SelectedUserPermissionInfo = null;
                    return;
                }
                // After removal the last remaining entry is selected and the SNs renumbered; a
                // list left empty clears the selection instead.
                Model.UserPermissionInfos.Remove(SelectedUserPermissionInfo);
                count = Model.UserPermissionInfos.Count;
                if (count <= 0)
                {
                    SelectedUserPermissionInfo = null;
                    return;
                }
                SelectedUserPermissionInfo = Model.UserPermissionInfos[count - 1];
                SetUserPermissionInfo();
            }
        }

        /// <summary>
        /// Double-clicking with no row selected does nothing.
        /// </summary>
        public void DGMouseDoubleClick()
        {
            if (SelectedUserPermissionInfo != null)
            {
                EditUserPermissions();
            }
        }

        /// <summary>
        /// Every model property change queues a UserPermissionsChange build item; a change to
        /// EnableCommandOperation first re-runs the CommandOperationAddress rules, so the address's
        /// validation state follows the switch.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == UserPermissionConfigInfo.EnableCommandOperationProperty.Name)
            {
                Model.CheckRulesAndNotifyChanged(UserPermissionConfigInfo.CommandOperationAddressProperty);
            }

            BuildQueueService.AddBuildItem(BuildItemType.UserPermissionsChange);
        }

        /// <summary>
        /// Changes inside the address object re-check the CommandOperationAddress rule on the
        /// model.
        /// </summary>
        private void CommandOperationAddress_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            Model.CheckRulesAndNotifyChanged(UserPermissionConfigInfo.CommandOperationAddressProperty);
        }



        #endregion

        #region 帮助

        public string HelpContextKey
        {
            get
            {
                return "UserConfig";
            }
        }
        #endregion
    }
}
