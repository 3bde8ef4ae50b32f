/*
 * Templated control that holds one selected user level in two forms: a number (SelectedUserLevel)
 * and an object (SelectedUserLevelInfo). It mirrors that selection into the ComboBox named
 * PART_Combo. Items come from the current project's user-level configuration. They are reloaded
 * when the template is applied, when a project loads and when that configuration raises its saved
 * event. The two property callbacks update each other through SetCurrentValue, and two flags stop
 * these updates from looping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torvoto.Core;
using FenviDor;
using FenviDor.Project;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.WeakEventManagers;

namespace FenviDor.HMI.Controls
{
    public class UserLevelComboBox : Control, IWeakEventListener
    {
        #region Fields

        /// <summary>
        /// Both selection properties bind two-way by default, so values set with SetCurrentValue in
        /// the callbacks flow back to bound sources.
        /// </summary>
        public static readonly DependencyProperty SelectedUserLevelInfoProperty = DependencyProperty.Register("SelectedUserLevelInfo", typeof(UserLevelInfo), typeof(UserLevelComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedUserLevelInfoPropertyChanged));
        public static readonly DependencyProperty SelectedUserLevelProperty = DependencyProperty.Register("SelectedUserLevel", typeof(int), typeof(UserLevelComboBox), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedUserLevelPropertyChanged));
        public static readonly DependencyProperty UserLevelsProperty = DependencyProperty.Register("UserLevels", typeof(IEnumerable<UserLevelInfo>), typeof(UserLevelComboBox), new UIPropertyMetadata(null));

        public static ICommand OpenUserLevelSettingsCommand = new RoutedCommand("OpenUserLevelSettingsCommand", typeof(UserLevelComboBox));

        /// <summary>
        /// Fixed identifier passed with the OpenHMIConfigurationView request.
        /// </summary>
        private static readonly Guid UserLevelSettingsServiceId = new Guid("47121F40-80D4-48FD-9687-CFD2DC98233F");

        #endregion


        static UserLevelComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserLevelComboBox),
                new FrameworkPropertyMetadata(typeof(UserLevelComboBox)));
        }

        public UserLevelComboBox()
        {
            this.CommandBindings.Add(new CommandBinding(OpenUserLevelSettingsCommand, OnOpenUserLevelSettingsCommandExecuted));
        }

        #region Properties

        public int SelectedUserLevel
        {
            get { return (int)GetValue(SelectedUserLevelProperty); }
            set { SetValue(SelectedUserLevelProperty, value); }
        }

        public UserLevelInfo SelectedUserLevelInfo
        {
            get { return (UserLevelInfo)GetValue(SelectedUserLevelInfoProperty); }
            set { SetValue(SelectedUserLevelInfoProperty, value); }
        }

        public IEnumerable<UserLevelInfo> UserLevels
        {
            get { return (IEnumerable<UserLevelInfo>)GetValue(UserLevelsProperty); }
            set { SetValue(UserLevelsProperty, value); }
        }

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must supply a ComboBox named PART_Combo. Otherwise the as-cast yields
            // null and the next line throws.
            combo = this.GetTemplateChild("PART_Combo") as ComboBox;
            combo.SetCurrentValue(Selector.SelectedItemProperty, SelectedUserLevelInfo);
            combo.SelectionChanged += OnComboBoxSelectionChanged;
            // Weak listeners are added only here, so ReceiveWeakEvent, and the RefreshItems calls
            // it makes, run only after combo is assigned.
            ProjectLoadedWeakEventManager.AddListener(this);
            ProjectClosedWeakEventManager.AddListener(this);
            if (DesignTimeHelper.IsInDesignMode == false)
            {
                ListenToUserLevelConfig();
                RefreshItems();
            }
        }

        #endregion
        #region private

        private static void OnSelectedUserLevelInfoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UserLevelInfo newUserLevelInfo = e.NewValue as UserLevelInfo;
            UserLevelComboBox comboBox = (UserLevelComboBox)d;
            // Until a list exists, a new object is not pushed into SelectedUserLevel or the combo;
            // RefreshItems resolves the selection later.
            if (comboBox.UserLevels == null)
            {
                return;
            }
            // Blocks re-entry while this callback's own sets run. It also makes
            // OnSelectedUserLevelPropertyChanged skip its lookup for the level copied here. A null
            // value changes nothing.
            if (comboBox.isSelectedUserLevelInfoChanging)
            {
                return;
            }
            comboBox.isSelectedUserLevelInfoChanging = true;
            try
            {
                if (newUserLevelInfo != null)
                {
                    comboBox.SetCurrentValue(SelectedUserLevelProperty, newUserLevelInfo.Level);
                    comboBox.combo?.SetCurrentValue(Selector.SelectedItemProperty, newUserLevelInfo);
                }
            }
            finally
            {
                comboBox.isSelectedUserLevelInfoChanging = false;
            }
        }

        private static void OnSelectedUserLevelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newLevel = (int)e.NewValue;
            UserLevelComboBox comboBox = (UserLevelComboBox)d;
            if (comboBox.UserLevels == null)
            {
                return;
            }
            // Skipped while either callback is running, so a level copied from
            // SelectedUserLevelInfo triggers no second lookup.
            if (comboBox.isSelectedUserLevelChanging || comboBox.isSelectedUserLevelInfoChanging)
            {
                return;
            }
            comboBox.isSelectedUserLevelChanging = true;
            try
            {
                // The first entry with the same Level wins. For example, level 2 over items with
                // levels 0, 1 and 2 selects the third item. Level 7 finds none and clears both the
                // object and the combo.
                UserLevelInfo userLevelInfo = comboBox.UserLevels.FirstOrDefault(x => x.Level == newLevel);
                if (userLevelInfo != null)
                {
                    // This flag does not block the other callback, which writes the same level
                    // back and reselects the item in the combo.
                    comboBox.SetCurrentValue(SelectedUserLevelInfoProperty, userLevelInfo);
                    comboBox.combo?.SetCurrentValue(Selector.SelectedItemProperty, userLevelInfo);
                }
                else
                {
                    comboBox.SetCurrentValue(SelectedUserLevelInfoProperty, null);
                    comboBox.combo?.SetCurrentValue(Selector.SelectedItemProperty, null);
                }
            }
            finally
            {
                comboBox.isSelectedUserLevelChanging = false;
            }
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only additions are copied. A cleared combo selection has no added items, so the
            // properties keep their values.
            if (e.AddedItems.Count > 0)
            {
                object selectionItem = e.AddedItems[0];
                this.SetCurrentValue(SelectedUserLevelInfoProperty, selectionItem);
            }
        }

        private void OnOpenUserLevelSettingsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AppService.Invoke("OpenHMIConfigurationView", UserLevelSettingsServiceId);
            e.Handled = true;
        }

        #region Fields
        /// <summary>
        /// Null until OnApplyTemplate runs, hence the null-conditional calls in the static
        /// callbacks.
        /// </summary>
        private ComboBox combo;
        private bool isSelectedUserLevelChanging;
        private bool isSelectedUserLevelInfoChanging;
        /// <summary>
        /// The configuration that the saved-event listener is attached to. It is compared by
        /// reference, so the same object is never subscribed twice.
        /// </summary>
        private object subscribedUserLevelConfig;
        #endregion

        private void ListenToUserLevelConfig()
        {
            var config = FsProjectService.CurrentProject?.HMIConfigInfo?.UserLevelConfigInfo;
            if (config != null && !ReferenceEquals(config, subscribedUserLevelConfig))
            {
                subscribedUserLevelConfig = config;
                SavedEventManager.AddListener(config, this);
            }
        }

        private bool RefreshItems()
        {
            List<UserLevelInfo> userLevelInfos = new List<UserLevelInfo>();
            try
            {
                // A null anywhere from CurrentProject to UserLevelInfos is caught as
                // NullReferenceException. The method then returns false with the items and
                // selection untouched.
                userLevelInfos.AddRange(FsProjectService.CurrentProject.HMIConfigInfo.UserLevelConfigInfo.UserLevelInfos.ToArray());
            }
            catch (NullReferenceException)
            {
                return false;
            }

            // The object's Level takes precedence over the number. For example, an object at level
            // 1 with SelectedUserLevel 3 keeps 1; with no object, 3 is used.
            int selected = SelectedUserLevelInfo?.Level ?? SelectedUserLevel;
            this.SetCurrentValue(UserLevelsProperty, userLevelInfos);
            combo.SetCurrentValue(ItemsControl.ItemsSourceProperty, userLevelInfos);
            UserLevelInfo userLevel = UserLevels.FirstOrDefault(x => x.Level == selected);
            // If nothing matches, the property gets an object built from a DTO with Level -1,
            // while the next line leaves the combo with no selection. This set re-enters
            // OnSelectedUserLevelInfoPropertyChanged, which copies that object's Level into
            // SelectedUserLevel.
            SetCurrentValue(SelectedUserLevelInfoProperty, userLevel ?? UserLevelInfo.FetchAsChild(new UserLevelInfoDto { Level = -1 }));
            combo.SetCurrentValue(Selector.SelectedItemProperty, userLevel);
            return true;
        }

        #endregion

        #region IWeakEventListener 成员

        /// <summary>
        /// Saved only reloads items. A project load first subscribes to the new configuration, then
        /// reloads. A project close is acknowledged with no action. Any other manager gets false,
        /// meaning the event was not handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(SavedEventManager))
            {
                RefreshItems();
            }
            else if (managerType == typeof(ProjectLoadedWeakEventManager))
            {
                ListenToUserLevelConfig();
                RefreshItems();
            }
            else if (managerType != typeof(ProjectClosedWeakEventManager))
            {
                return false;
            }

            return true;
        }

        #endregion
    }

}
