/*
 * Keeps a language drop-down and the integer SelectedLanguageId property in step, filling the list
 * from the language service for the current project. OnApplyTemplate finds the combo box and the
 * settings button, then calls Refresh. The constructor's weak-event subscription and the button
 * also call Refresh. Selection changes flow into SelectedLanguageId, and outside changes to that
 * property flow back into the combo box. Two flags mark which side started a change so neither
 * path echoes into the other, and a third flag stops Clear from resetting the id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Core;
using FenviDor.Project;
using System.ComponentModel;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "Part_Languages", Type = typeof(ComboBox))]
    [TemplatePart(Name = "Part_Setting", Type = typeof(Button))]
    public class LanguageComboBox : ContentControl, IWeakEventListener
    {
        #region Fields

        /// <summary>
        /// Holds one list entry; the combo box shows Name and reports Id as its SelectedValue, as
        /// set up in OnApplyTemplate.
        /// </summary>
        public class LanguageItem
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string DisplayName { get { return Id + "-" + Name; } }
        }
        public static ResourceKey ToolBarStyleKey = new ComponentResourceKey(typeof(LanguageComboBox), "ToolBarStyle");
        /// <summary>
        /// Defaults to 0 and is inherited by descendants, so a value set on a container reaches
        /// nested controls; bindings to it are two-way unless stated otherwise.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageIdProperty = DependencyProperty.Register(
          "SelectedLanguageId", typeof(Int32), typeof(LanguageComboBox),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedLanguageIdPropertyChanged));

        /// <summary>
        /// True while the property callback moves the combo selection, so the SelectionChanged
        /// handler ignores that move.
        /// </summary>
        private bool _selectedLanguageIdChanging;
        /// <summary>
        /// True while the SelectionChanged handler writes SelectedLanguageId, so the property
        /// callback raises SelectedLanguageIdChanged instead of reselecting.
        /// </summary>
        private bool _cbxLanguageChanging;
        private ComboBox _cbxLanguage;
        private Button _btnSetting;
        /// <summary>
        /// Last selected language id; 0 or less means none, and Refresh then falls back to the
        /// project's current language.
        /// </summary>
        private int _lastSN;
        /// <summary>
        /// True only inside Clear, so removing the items does not write 0 into SelectedLanguageId.
        /// </summary>
        private bool _cleaning;
        #endregion Fields

        #region Construction
        static LanguageComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanguageComboBox), new FrameworkPropertyMetadata(typeof(LanguageComboBox)));
        }

        public LanguageComboBox()
        {
            // Weak registration lets the manager notify this control without keeping it alive;
            // notifications arrive in ReceiveWeakEvent.
            LanguageChangedWeakEventManager.AddListener(this);
        }

        #endregion Construction

        #region Properties
        public int SelectedLanguageId
        {
            get { return (int)GetValue(SelectedLanguageIdProperty); }
            set { SetValue(SelectedLanguageIdProperty, value); }
        }

        /// <summary>
        /// Does nothing until the template has supplied the combo box, and returns early when the
        /// old and new ints are equal. For example, setting 3 from outside selects the item with Id
        /// 3, or clears the selection if no item has that id. A change started by the combo box
        /// instead raises the event with the old and new ids.
        /// </summary>
        private static void OnSelectedLanguageIdPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as LanguageComboBox;
            if (item != null && item._cbxLanguage != null)
            {
                Int32 newValue = 0;
                if (e.NewValue != null) newValue = Int32.Parse(e.NewValue.ToString());

                Int32 oldvValue = 0;
                if (e.OldValue != null) oldvValue = Int32.Parse(e.OldValue.ToString());
                if (oldvValue == newValue) return;
                if (!item._cbxLanguageChanging)
                {
                    foreach (LanguageItem comboBoxItem in item._cbxLanguage.Items)
                    {
                        if (comboBoxItem.Id == newValue)
                        {
                            item._selectedLanguageIdChanging = true;
                            item._cbxLanguage.SelectedItem = comboBoxItem;
                            item._selectedLanguageIdChanging = false;
                            return;
                        }
                    }
                    item._selectedLanguageIdChanging = true;
                    item._cbxLanguage.SelectedIndex = -1;
                    item._selectedLanguageIdChanging = false;
                }
                else
                {
                    item.OnSelectedLanguageIdChanged(new SelectedLanguageIdChangedEventArgs(oldvValue, newValue));
                }


            }
        }

        public event EventHandler<SelectedLanguageIdChangedEventArgs> SelectedLanguageIdChanged;
        protected virtual void OnSelectedLanguageIdChanged(SelectedLanguageIdChangedEventArgs args)
        {
            if (SelectedLanguageIdChanged != null)
                SelectedLanguageIdChanged(this, args);
        }
        #endregion Properties

        #region Override Methods
        public override void OnApplyTemplate()
        {

            base.OnApplyTemplate();
            // Both template parts are needed here, since the lines below call into them directly.
            this._cbxLanguage = GetTemplateChild("Part_Languages") as ComboBox;
            _cbxLanguage.SelectedValuePath = "Id";
            _cbxLanguage.DisplayMemberPath = "Name";
            _cbxLanguage.SelectionChanged += new SelectionChangedEventHandler(_cbxLanguage_SelectionChanged);
            // Refresh runs after the SelectionChanged handler is attached, so the selection it
            // makes reaches SelectedLanguageId.
            Refresh();

            _btnSetting = GetTemplateChild("Part_Setting") as Button;
            _btnSetting.Click += new RoutedEventHandler(_btnSetting_Click);
        }
        #endregion Override Methods

        #region Event Handlers

        private void _btnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Opens a configuration view through the application service with a fixed identifier,
            // then reloads the list so it reflects the language service's current items.
            Torvoto.Core.AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("3872b68c-2e31-4cd0-9c56-6718b7835ce5") });
            Refresh();
        }

        private void _cbxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips selections made by Clear or by the property callback; an empty selection is
            // treated as id 0.
            if (_cleaning || _selectedLanguageIdChanging) return;
            if (_cbxLanguage.SelectedValue == null)
            {
                _lastSN = 0;
            }
            else
            {
                _lastSN = (int)_cbxLanguage.SelectedValue;
            }
            _cbxLanguageChanging = true;
            SelectedLanguageId = _lastSN;
            // SelectedLanguageId is not changed, to fire SelectedLanguageIdChanged event.
            if (SelectedLanguageId == _lastSN)
            {
                // Uses 0 as the old id; when the assignment above did change the value, the
                // property callback has already raised the event with the real old id.
                OnSelectedLanguageIdChanged(new SelectedLanguageIdChangedEventArgs(0, _lastSN));
            }
            _cbxLanguageChanging = false;
        }
        #endregion Event Handlers      

        #region Methods
        /// <summary>
        /// Rebuilds the list and restores a selection. With _lastSN at 0, project language 2 and
        /// items 1, 2 and 3, item 2 is selected. With project language 5, _lastSN becomes 1 and the
        /// first item is selected. Each selection passes through SelectionChanged and so updates
        /// SelectedLanguageId. Without a template it does nothing; without a current project it
        /// only empties the list.
        /// </summary>
        public void Refresh()
        {
            if (this._cbxLanguage != null)
            {
                Clear();
                if (FsProjectService.CurrentProject != null)
                {
                    if (_lastSN <= 0) _lastSN = FsProjectService.CurrentProject.CurrentLanguageId;
                    foreach (Csla.NameValueListBase<Int32, String>.NameValuePair nameValuePair in LanguageService.GetLanguageItems())
                    {
                        this._cbxLanguage.Items.Add(new LanguageItem() { Id = nameValuePair.Key, Name = nameValuePair.Value });
                    }
                    if (_cbxLanguage.Items.Count > 0)
                    {
                        foreach (LanguageItem comboBoxItem in _cbxLanguage.Items)
                        {
                            if (comboBoxItem.Id == _lastSN)
                            {
                                _cbxLanguage.SelectedItem = comboBoxItem;
                                return;
                            }
                        }
                        _lastSN = (_cbxLanguage.Items[0] as LanguageItem).Id;
                        _cbxLanguage.SelectedItem = _cbxLanguage.Items[0];
                    }
                }
            }
        }

        public void Clear()
        {
            if (_cbxLanguage != null)
            {
                _cleaning = true;
                // The finally resets the flag even if clearing throws, so later selections are
                // still handled.
                try
                {
                    _cbxLanguage.Items.Clear();
                }
                finally
                {
                    _cleaning = false;
                }
            }
        }
        #endregion Methods

        #region IWeakEventListener 成员

        /// <summary>
        /// Refreshes on notifications from LanguageChangedWeakEventManager and returns true; for
        /// any other manager it returns false to report the event as unhandled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(LanguageChangedWeakEventManager))
            {
                Refresh();
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
