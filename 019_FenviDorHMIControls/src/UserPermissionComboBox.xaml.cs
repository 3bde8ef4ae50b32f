/*
 * Lets the user pick a permission level from the open project's HMI user-permission config. It
 * keeps an integer SN (SelectedUserPermission) and its description object
 * (SelectedUserPermissionInfo) in step with an inner ComboBox named PART_Combo. OnApplyTemplate
 * hooks the combo and subscribes through weak events to project load and close and to the config's
 * Saved event, then builds the list with RefreshItems. The two property-changed callbacks
 * translate between number and object, guarded by re-entry flags, and fall back to the last item
 * when a value is not in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Project;
using FenviDor.Services.Fs;
using System.Windows.Input;
using FenviDor.WeakEventManagers;

namespace FenviDor.HMI.Controls
{
    public class UserPermissionComboBox : Control, IWeakEventListener
    {
        /// <summary>
        /// BindsTwoWayByDefault makes bindings on this property write the user's choice back
        /// without an explicit Mode; the SN property below is registered the same way.
        /// </summary>
        public static readonly DependencyProperty SelectedUserPermissionInfoProperty =
            DependencyProperty.Register("SelectedUserPermissionInfo", typeof(UserPermissionDescriptionInfo),
                typeof(UserPermissionComboBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedUserPermissionInfoPropertyChanged));

        /// <summary>
        /// The default of -1 means no level chosen; RefreshItems then skips the lookup and selects
        /// the first item.
        /// </summary>
        public static readonly DependencyProperty SelectedUserPermissionProperty =
            DependencyProperty.Register("SelectedUserPermission", typeof(int), typeof(UserPermissionComboBox),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedUserLevelPropertyChanged));

        /// <summary>
        /// Filled by RefreshItems with the items sorted by SN, so the first item has the lowest SN
        /// and the last the highest.
        /// </summary>
        public static readonly DependencyProperty UserPermissionsProperty =
            DependencyProperty.Register("UserPermissions", typeof(IEnumerable<UserPermissionDescriptionInfo>),
                typeof(UserPermissionComboBox), new UIPropertyMetadata(null));

        /// <summary>
        /// 打开权限设置窗体的路由命令
        /// </summary>
        public static ICommand OpenSettingsCommand = new RoutedCommand("OpenSettingsCommand",
            typeof(UserPermissionComboBox));

        /// <summary>
        /// 打开权限设置窗口的 Id
        /// </summary>
        private static readonly Guid SettingsServiceId = new Guid("35265052-86dd-4dc4-a8e6-f13f12fb6e16");

        private ComboBox _combo;

        /// <summary>
        /// Set while the SN callback runs; the SN callback ignores changes while either flag is
        /// set, so SetCurrentValue calls between the two properties do not bounce back and forth.
        /// </summary>
        private bool _isSelectedUserPermissionChanging;
        private bool _isSelectedUserPermissionInfoChanging;
        /// <summary>
        /// Remembers the config object already subscribed to, compared by reference, so a repeated
        /// load of the same config does not add a second Saved listener.
        /// </summary>
        private object _subscribedUserPermissionConfig;

        static UserPermissionComboBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(UserPermissionComboBox),
                new FrameworkPropertyMetadata(typeof(UserPermissionComboBox)));
        }

        public UserPermissionComboBox()
        {
            // Handles OpenSettingsCommand raised from elements inside the template.
            CommandBindings.Add(new CommandBinding(OpenSettingsCommand, OnOpenSettingsCommandExecuted));
        }

        public int SelectedUserPermission
        {
            get { return (int) GetValue(SelectedUserPermissionProperty); }
            set { SetValue(SelectedUserPermissionProperty, value); }
        }

        public UserPermissionDescriptionInfo SelectedUserPermissionInfo
        {
            get { return (UserPermissionDescriptionInfo) GetValue(SelectedUserPermissionInfoProperty); }
            set { SetValue(SelectedUserPermissionInfoProperty, value); }
        }

        public IEnumerable<UserPermissionDescriptionInfo> UserPermissions
        {
            get { return (IEnumerable<UserPermissionDescriptionInfo>) GetValue(UserPermissionsProperty); }
            set { SetValue(UserPermissionsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _combo = GetTemplateChild("PART_Combo") as ComboBox;
            if (_combo != null)
            {
                // The current selection is pushed into the combo before SelectionChanged is
                // hooked, so this initial set does not loop back through
                // OnComboBoxSelectionChanged.
                _combo.SetCurrentValue(Selector.SelectedItemProperty, SelectedUserPermissionInfo);
                _combo.SelectionChanged += OnComboBoxSelectionChanged;
            }
            ProjectLoadedWeakEventManager.AddListener(this);
            ProjectClosedWeakEventManager.AddListener(this);
            if (DesignTimeHelper.IsInDesignMode) return;
            // With no open project there is nothing to listen to yet; RefreshItems then keeps the
            // current items.
            ListenToUserPermissionConfig();
            RefreshItems();
        }

        private void ListenToUserPermissionConfig()
        {
            // The null-conditional chain yields null when no project is open or it has no HMI or
            // permission config.
            var config = FsProjectService.CurrentProject?.HMIConfigInfo?.UserPermissionConfigInfo;
            if (config != null && !ReferenceEquals(config, _subscribedUserPermissionConfig))
            {
                _subscribedUserPermissionConfig = config;
                SavedEventManager.AddListener(config, this);
            }
        }

        /// <summary>
        /// 当接收到事件管理器以 managerType 的类型派发的消息时，执行处理方法。
        /// </summary>
        /// <param name="managerType">调用此方法的 System.Windows.WeakEventManager 的类型。</param>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件数据。</param>
        /// <returns>如果侦听器已经处理事件，则为 true；否则为 false。</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Saved rebuilds the list. A project load first subscribes to the new config and then
            // rebuilds. A project close is acknowledged with no action. Any other manager returns
            // false.
            if (managerType == typeof (SavedEventManager))
                RefreshItems();
            else if (managerType == typeof (ProjectLoadedWeakEventManager))
            {
                ListenToUserPermissionConfig();
                RefreshItems();
            }
            else if (managerType != typeof (ProjectClosedWeakEventManager))
                return false;
            return true;
        }

        private static void OnSelectedUserLevelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newVal = (int) e.NewValue;
            var c = (UserPermissionComboBox) d;

            // Without a list there is nothing to resolve against, so the value stays as set and
            // the info is not updated.
            if (c.UserPermissions == null)
                return;
            if (c._isSelectedUserPermissionChanging || c._isSelectedUserPermissionInfoChanging)
                return;

            c._isSelectedUserPermissionChanging = true;

            try
            {
                // Because the list is ordered by SN, the last item is the highest level. For
                // example, with items 0, 1 and 3, setting 2 finds no match, so SN becomes 3 and
                // the info becomes item 3. With an empty list both lookups are null and nothing
                // changes.
                UserPermissionDescriptionInfo max = c.UserPermissions.LastOrDefault();
                UserPermissionDescriptionInfo target = c.UserPermissions.FirstOrDefault(x => x.SN == newVal);

                // 如果要设置的值不在用户权限集合中，则使用最后一项
                if (max != null && null == target)
                {
                    // Resetting SN inside its own callback is safe because the flag set above
                    // makes the nested call return at once.
                    c.SetCurrentValue(SelectedUserPermissionProperty, max.SN);
                    c.SetCurrentValue(SelectedUserPermissionInfoProperty, max);
                    if (c._combo != null)
                        c._combo.SetCurrentValue(Selector.SelectedItemProperty, max);
                }
                    // 如果要设置的值在用户权限集合中，那么可以正确设置
                else if (target != null)
                {
                    // SN is already correct here, so only the object and the combo are brought in
                    // line.
                    c.SetCurrentValue(SelectedUserPermissionInfoProperty, target);
                    if (c._combo != null)
                    {
                        c._combo.SetCurrentValue(Selector.SelectedItemProperty, target);
                    }
                }
            }
            finally
            {
                c._isSelectedUserPermissionChanging = false;
            }
        }

        private static void OnSelectedUserPermissionInfoPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // A value that is not a UserPermissionDescriptionInfo becomes null here and so gets
            // the fallback below.
            var newVal = e.NewValue as UserPermissionDescriptionInfo;
            var c = (UserPermissionComboBox) d;

            if (c.UserPermissions == null)
                return;
            if (c._isSelectedUserPermissionInfoChanging)
                return;

            c._isSelectedUserPermissionInfoChanging = true;
            try
            {
                UserPermissionDescriptionInfo max =
                    c.UserPermissions.LastOrDefault();

                if (max != null)
                {
                    // 如果要设置的值为空或不在用户权限集合中，则使用最后一项
                    if (null == newVal ||
                        c.UserPermissions.All(x => x.SN != newVal.SN))
                    {
                        c.SetCurrentValue(SelectedUserPermissionInfoProperty, max);
                        c.SetCurrentValue(SelectedUserPermissionProperty, max.SN);
                        if (c._combo != null)
                            c._combo.SetCurrentValue(Selector.SelectedItemProperty, max);
                        return;
                    }
                }
                // Reached when the value is in the list or the list is empty; in both cases SN and
                // the combo follow the given object.
                if (newVal != null)
                {
                    c.SetCurrentValue(SelectedUserPermissionProperty, newVal.SN);
                    if (c._combo != null)
                        c._combo.SetCurrentValue(Selector.SelectedItemProperty, newVal);
                }
            }
            finally
            {
                c._isSelectedUserPermissionInfoChanging = false;
            }
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores a pure deselection, so clearing the combo never clears the selected
            // permission.
            if (e.AddedItems.Count <= 0)
                return;

            object added = e.AddedItems[0];
            // Goes through the info callback, which also updates SelectedUserPermission.
            SetCurrentValue(SelectedUserPermissionInfoProperty, added);
        }

        private void OnOpenSettingsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AppService.Invoke("OpenHMIConfigurationView", SettingsServiceId);
            e.Handled = true;
        }

        /// <summary>
        /// Builds the list from a built-in SN 0 entry with localized text, then every permission
        /// description of every permission info, skipping any SN already present so the first
        /// occurrence wins. For example, descriptions with SN 2, 2 and 1 give 0, 2, 1, which is
        /// shown as 0, 1, 2.
        /// </summary>
        private void RefreshItems()
        {
            var newUserRights
                = new List<UserPermissionDescriptionInfo>();
            try
            {
                newUserRights.Add(UserPermissionDescriptionInfo.CreateAsChild(0, StringParser.Parse("${res:HMI_Control_UserPermissionComboBox}")));
                foreach (UserPermissionDescriptionInfo permissionDescriptionInfo in FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos.SelectMany(
                    userPermissionInfo => userPermissionInfo.PermissionDescriptions.Where(
                        permissionDescription => newUserRights.All(t => t.SN != permissionDescription.SN))))
                {
                    newUserRights.Add(permissionDescriptionInfo);
                }
            }
            catch (NullReferenceException)
            {
                // Any null along the project-to-config path lands here, and the current items and
                // selection stay unchanged.
                return;
            }

            // The selected object's SN wins, and the bare integer is used only when no object is
            // set.
            int selected
                = null == SelectedUserPermissionInfo
                    ? SelectedUserPermission
                    : SelectedUserPermissionInfo.SN;

            UserPermissionDescriptionInfo target = null;
            // OrderBy is deferred, so UserPermissions re-sorts newUserRights each time it is
            // enumerated.
            SetCurrentValue(UserPermissionsProperty,
                            newUserRights.OrderBy(t => t.SN));

            _combo.SetCurrentValue(ItemsControl.ItemsSourceProperty, newUserRights.OrderBy(t => t.SN));
            if (selected >= 0)
                target = UserPermissions.FirstOrDefault(x => x.SN == selected);

            var first = UserPermissions.FirstOrDefault();
            // Selects the matching item or, failing that, the first (lowest SN) item. Setting the
            // info also updates SN through its callback.
            if (first != null && null == target || null != target)
            {
                target = target ?? first;
                SetCurrentValue(SelectedUserPermissionInfoProperty,
                                target);
                _combo.SetCurrentValue(Selector.SelectedItemProperty, target);
            }
            if (newUserRights.Count == 0)
                SelectedUserPermission = 0;
        }
    }
}
