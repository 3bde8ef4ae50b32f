/*
 * Provides the toolbar check boxes, menu builders and commands for the window and graph designers.
 * They cover grid display and alignment, window shadows, screen language and state, zoom, snapline
 * snapping, build mode, layout reset and window creation and removal. Most controls bind IsChecked
 * two-way to a shared settings object: GridSettingInfo.Instance, HmiServices.WindowDesignerOptions
 * or a DesignerSettings resolved from IoC. Because of this, a menu item and a toolbar box for the
 * same property show the same value, and several clicks persist it with Save. The host calls
 * UpdateStatus to refresh the enabled and checked state from the active designer or open project,
 * and UpdateText to refresh tooltips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.AddIn.Commands.Window;
using FenviDor.AddIn.Conditions;
using FenviDor.GraphicsDesigner.Settings.Grid;
using FenviDor.HMI.Window.Conditions;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.Window
{
    /// <summary>
    /// Toolbar toggle for grid visibility. Its check state is the shared IsShow setting, which
    /// GridAlignmentCheckBox reads on its next UpdateStatus.
    /// </summary>
    public class ShowGridCheckBox : CheckBox, IStatusUpdate
    {
        public ShowGridCheckBox()
        {
            // Keeps the tooltip visible while the box is disabled, so the button's purpose can
            // still be read when no designer is active.
            ToolTipService.SetShowOnDisabled(this, true);
            var image = PresentationResourceService.GetImage(StringParser.Parse("Icon.FenviDor.ShowHideGrid"));
            image.Height = 16;
            // The icon and checkbox styles are resource references rather than fixed values, so a
            // resource change restyles the button without rebuilding it.
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            // The binding path is taken from IsShowProperty.Name rather than a literal string. The
            // source is the shared GridSettingInfo instance, so any other control bound to it sees
            // the change.
            SetBinding(IsCheckedProperty, new Binding(GridSettingInfo.IsShowProperty.Name) { Source = GridSettingInfo.Instance, Mode = BindingMode.TwoWay });
            UpdateText();
            Margin = new Thickness(0, 0, 1, 0);

        }

        protected override void OnClick()
        {
            // base.OnClick toggles IsChecked, and the two-way binding pushes the new value into
            // GridSettingInfo.Instance. Only after that does Save persist it, so swapping these
            // two lines would save the previous value.
            base.OnClick();

            GridSettingInfo.Instance.Save();
        }

        #region IStatusUpdate 成员

        public void UpdateStatus()
        {
            // Enabled only while a window or graph designer is active.
            IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
        }

        public void UpdateText()
        {
            ToolTip = StringParser.Parse("${res:XML.Toolbar.Window.ShowGrid}");
        }

        #endregion
    }
    /// <summary>
    /// Toolbar toggle for snapping items to the grid, bound two-way to the shared AutoAlign setting
    /// and saved on click in the same order as the grid box.
    /// </summary>
    public class GridAlignmentCheckBox : CheckBox, IStatusUpdate
    {
        public GridAlignmentCheckBox()
        {
            ToolTipService.SetShowOnDisabled(this, true);
            var image = PresentationResourceService.GetImage(StringParser.Parse("Icon.FenviDor.GridAlignment"));
            image.Height = 16;
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            SetBinding(IsCheckedProperty, new Binding(GridSettingInfo.AutoAlignProperty.Name) { Source = GridSettingInfo.Instance, Mode = BindingMode.TwoWay });
            UpdateText();
        }

        protected override void OnClick()
        {
            base.OnClick();

            GridSettingInfo.Instance.Save();
        }

        #region IStatusUpdate 成员

        public void UpdateStatus()
        {
            // Alignment depends on the grid being shown. For example, with IsShow false the box is
            // disabled and unchecked, and the two-way binding then sets AutoAlign to false in the
            // shared settings. This method does not save that change.
            IsEnabled = GridSettingInfo.Instance.IsShow && IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;

            if (!GridSettingInfo.Instance.IsShow)
            {
                this.IsChecked = false;
            }
        }

        public void UpdateText()
        {
            ToolTip = StringParser.Parse("${res:XML.Toolbar.Window.GridAlignment}");
        }

        #endregion
    }
    /// <summary>
    /// Builds two checkable menu items that show and change the public-window and background-window
    /// shadow options.
    /// </summary>
    public class ShowOrHideWindowMenuItemBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            return new MenuItem[]
                       {
                           CreateMenuItem("ShowPublicWindowShadow", "${res:ShowPublicWindowMessage}"),
                           CreateMenuItem("ShowBackgroundWindowShadow", "${res:ShowBackgroundWindowMessage}")
                       };
        }

        /// <summary>
        /// propertyName is a binding path on HmiServices.WindowDesignerOptions, and messageKey is
        /// passed through StringParser to form the header text.
        /// </summary>
        private MenuItem CreateMenuItem(string propertyName, string messageKey)
        {
            var setting = new MenuItem
                              {
                                  IsCheckable = true,
                                  Header = StringParser.Parse(messageKey)
                              };
            // The designer's options, which the window designer reads (IWindowDesignerOptions).
            setting.SetBinding(MenuItem.IsCheckedProperty, new Binding(propertyName)
            {
                Source = HmiServices.WindowDesignerOptions,
                Mode = BindingMode.TwoWay
            });
            // The enabled state is taken once, when the menu is built, from whether a project is
            // open.
            setting.IsEnabled = FsProjectService.IsProjectOpened;
            return setting;
        }
    }
    /// <summary>
    /// Toolbar counterpart of the shadow menu items. It binds to the same option properties, so
    /// toggling either view changes the value the other shows.
    /// </summary>
    public class ShowOrHideWindowCheckBox : CheckBox, IStatusUpdate
    {
        private readonly string _checkMessageKey;
        private readonly string _unCheckedMessageKey;
        private readonly string _settingPropertyName;

        /// <summary>
        /// checkMessageKey is the tooltip while checked and unCheckedMessageKey the tooltip while
        /// unchecked. settingPropertyName serves both as the binding path and as the selector in
        /// UpdateText.
        /// </summary>
        public ShowOrHideWindowCheckBox(string iconKey, string settingPropertyName, string checkMessageKey, string unCheckedMessageKey)
        {
            _checkMessageKey = checkMessageKey;
            _unCheckedMessageKey = unCheckedMessageKey;
            _settingPropertyName = settingPropertyName;
            ToolTipService.SetShowOnDisabled(this, true);
            var image = PresentationResourceService.GetImage(StringParser.Parse(iconKey));
            image.Height = 16;
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            SetBinding(IsCheckedProperty, new Binding(settingPropertyName) { Source = HmiServices.WindowDesignerOptions, Mode = BindingMode.TwoWay });
            UpdateText();
            Margin = new Thickness(0, 0, 1, 0);
        }

        /// <summary>
        /// Each toggle refreshes the tooltip. Through UpdateText it also writes the option and
        /// saves.
        /// </summary>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            UpdateText();
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            UpdateText();
        }

        public void UpdateStatus()
        {
            IsEnabled = FsProjectService.IsProjectOpened;
        }

        public void UpdateText()
        {
            // IsChecked is nullable, and here and below a null (indeterminate) value counts as
            // unchecked.
            ToolTip = IsChecked == true
                ? StringParser.Parse(_checkMessageKey)
                : StringParser.Parse(_unCheckedMessageKey);

            // Only the two property names that ShowOrHideWindowToolbarBuilder passes set an option
            // here. Any other name still updates the tooltip and saves.
            if (_settingPropertyName == "ShowPublicWindowShadow")
            {
                HmiServices.WindowDesignerOptions.ShowPublicWindowShadow = (IsChecked == true);
            }

            if (_settingPropertyName == "ShowBackgroundWindowShadow")
            {
                HmiServices.WindowDesignerOptions.ShowBackgroundWindowShadow = (IsChecked == true);
            }

            // Runs on every toggle and also from the constructor, so building a box also triggers
            // a save.
            GridSettingInfo.Instance.Save();
        }
    }
    /// <summary>
    /// Builds the two shadow toggles, pairing each icon with its option property and its hide and
    /// show tooltip keys.
    /// </summary>
    public class ShowOrHideWindowToolbarBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            return new[] {
                         new ShowOrHideWindowCheckBox("Icon.FenviDor.PublicHMIWindow", "ShowPublicWindowShadow",
                                                      "${res:HidePublicWindowMessage}",
                                                      "${res:ShowPublicWindowMessage}"),
                         new ShowOrHideWindowCheckBox("Icon.FenviDor.BasicHMIWindow", "ShowBackgroundWindowShadow",
                                                      "${res:HideBackgroundWindowMessage}",
                                                      "${res:ShowBackgroundWindowMessage}")
                     };
        }
    }
    /// <summary>
    /// Toggle for one language slot by position. The language key at that slot is read again from
    /// LanguageService on each UpdateStatus.
    /// </summary>
    public class LanguageToolBarCheckBox : CheckBox, IStatusUpdate
    {
        /// <summary>
        /// Zero-based slot position. Icon and tooltip names use position + 1, so index 0 gives
        /// "Icon.FenviDor.Screen_Lang1" and "XML.Toolbar.Screen.Lang1".
        /// </summary>
        private readonly int _stateIndex;
        /// <summary>
        /// Key of the language at this slot, cached by UpdateStatus and sent to LanguageService on
        /// click. It remains 0 until a language is found at the slot.
        /// </summary>
        private int _key;

        public LanguageToolBarCheckBox(int stateIndex)
        {
            _stateIndex = stateIndex;
            ToolTipService.SetShowOnDisabled(this, true);
            var image = PresentationResourceService.GetImage(StringParser.Parse("Icon.FenviDor.Screen_Lang" + (stateIndex + 1)));
            image.Height = 16;
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            // Reads the language list during construction, so the initial enabled state, check
            // state and _key match the current project before the box is shown.
            UpdateStatus();
            UpdateText();
        }

        protected override void OnClick()
        {
            base.OnClick();
            // A click selects this slot's language even if the box was already checked.
            // base.OnClick may toggle the box off, but the next UpdateStatus recomputes IsChecked
            // from the current language.
            LanguageService.SetCurrentLanguageSn(_key);
        }

        #region IStatusUpdate 成员

        public void UpdateStatus()
        {
            LanguageItems languageItems = LanguageService.GetLanguageItems();
            // With no list, or fewer languages than slots (for example two languages and slot
            // index 3), the box is unchecked and disabled. _key keeps whatever value it had
            // before.
            if (languageItems == null)
            {
                IsChecked = false;
                IsEnabled = false;
                return;
            }
            var item = languageItems.ElementAtOrDefault(_stateIndex);
            if (item == null)
            {
                IsChecked = false;
                IsEnabled = false;
                return;
            }
            _key = item.Key;
            IsEnabled = IsWindowDesignerActiveEvaluator.IsWindowDesignerActive;
            // Checked only when the cached key equals the SN of LanguageService.CurrentLanguage,
            // read through NullSafely.
            IsChecked = _key == (LanguageService.CurrentLanguage.NullSafely(x => x.SN));
        }

        public void UpdateText()
        {
            ToolTip = StringParser.Parse("${res:XML.Toolbar.Screen.Lang" + (_stateIndex + 1) + "}");
        }

        #endregion
    }
    /// <summary>
    /// Toggle for an HMI screen state. Unlike the language boxes, the index passed in is itself the
    /// state value handed to StateService.
    /// </summary>
    public class StateToolBarCheckBox : CheckBox, IStatusUpdate
    {
        private readonly int _stateIndex;

        public StateToolBarCheckBox(int stateIndex)
        {
            _stateIndex = stateIndex;
            ToolTipService.SetShowOnDisabled(this, true);
            // Icon and tooltip names use the index unchanged, so state 2 gives
            // "Icon.FenviDor.Screen_State2".
            var image = PresentationResourceService.GetImage(StringParser.Parse("Icon.FenviDor.Screen_State" + stateIndex));
            image.Height = 16;
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            UpdateStatus();
            UpdateText();
        }

        protected override void OnClick()
        {
            base.OnClick();
            // As with the language boxes, a click sets the state whatever the toggled value is,
            // and UpdateStatus then derives the check from StateService.CurrentState.
            StateService.SetCurrentState(_stateIndex);
        }

        #region IStatusUpdate 成员

        public void UpdateStatus()
        {
            IsEnabled = IsWindowDesignerActiveEvaluator.IsWindowDesignerActive;
            // Only the box whose index equals the current state is checked.
            IsChecked = _stateIndex == StateService.CurrentState;
        }

        public void UpdateText()
        {
            ToolTip = StringParser.Parse("${res:XML.Toolbar.Screen.State" + _stateIndex + "}");
        }

        #endregion
    }
    /// <summary>
    /// Builds one checkable menu item per zoom level in ZoomCollection, labelled with the pair's
    /// value and keyed by its double zoom factor.
    /// </summary>
    public class ZoomBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var arrayList = new ArrayList();
            foreach (Csla.NameValueListBase<double, string>.NameValuePair item in FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomCollection.Instance)
            {
                var menuItem = new MenuItem
                {
                    IsChecked = item.Key == FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.Instance.CurrentZoom,
                    IsCheckable = true,
                    Header = item.Value,
                    Tag = item.Key
                };
                menuItem.Click += item_Click;

                arrayList.Add(menuItem);
            }
            return arrayList;
        }


        private void item_Click(object sender, RoutedEventArgs e)
        {
            // This handler is attached only to the menu items built above, so the sender is a
            // MenuItem whose Tag holds a double.
            var zoom = (double)(sender as MenuItem).Tag;
            FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.Instance.CurrentZoom = zoom;
        }
    }
    public class ZoomDroplistCommand : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
    public class ZoomInCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.Instance.ZoomIn();
        }
    }
    public class ZoomOutCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.Instance.ZoomOut();
        }
    }
    /// <summary>
    /// Builds one checkable menu item for snapline snapping, bound two-way to SnapToSnapline on the
    /// DesignerSettings resolved from IoC.
    /// </summary>
    public class SnapToSnaplineMenu : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var arrayList = new ArrayList();
            var menuItem = new MenuItem
                               {
                                   IsCheckable = true, Header = StringParser.Parse("${res:SnapToSnapline}")
                               };
            FenviDor.GraphicsDesigner.Settings.DesignerSettings designerSettings = IoC.Resolve<FenviDor.GraphicsDesigner.Settings.DesignerSettings>();
            menuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding("SnapToSnapline")
                                                                {
                                                                    Source =
                                                                        designerSettings,
                                                                    Mode =
                                                                        BindingMode.
                                                                        TwoWay
                                                                });
            // The enabled state is taken once, when the menu is built, from whether a window or
            // graph designer is active.
            menuItem.IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;

            arrayList.Add(menuItem);
            return arrayList;
        }
    }
    /// <summary>
    /// Toolbar toggle for snapline snapping, with a tooltip that names the action a click would
    /// perform.
    /// </summary>
    public class SnapToSnaplineSettingCheckBox : CheckBox, IStatusUpdate
    {
        private readonly FenviDor.GraphicsDesigner.Settings.DesignerSettings _designerSettings;
        /// <summary>
        /// Parameterless constructor for the host, which passes in the DesignerSettings resolved
        /// from IoC.
        /// </summary>
        public SnapToSnaplineSettingCheckBox() : this(IoC.Resolve<FenviDor.GraphicsDesigner.Settings.DesignerSettings>())
        {
        }

        public SnapToSnaplineSettingCheckBox([NotNull]FenviDor.GraphicsDesigner.Settings.DesignerSettings designerSettings)
        {
            // Rejects null so that OnChecked and OnUnchecked can always write to
            // _designerSettings.
            if (designerSettings == null)
            {
                throw new System.ArgumentNullException("designerSettings");
            }
            _designerSettings = designerSettings;
            ToolTipService.SetShowOnDisabled(this, true);
            var image = PresentationResourceService.GetImage(StringParser.Parse("Icons.16x16.GuideSnap"));
            image.Height = 16;
            image.SetResourceReference(StyleProperty, ToolBarService.ImageStyleKey);
            Content = image;
            SetResourceReference(StyleProperty, System.Windows.Controls.ToolBar.CheckBoxStyleKey);
            // The binding has no explicit Source, so it reads and writes SnapToSnapline on the
            // DesignerSettings resolved here and set as DataContext. The handlers below also set
            // the value on _designerSettings.
            var setting = IoC.Resolve<FenviDor.GraphicsDesigner.Settings.DesignerSettings>();
            DataContext = setting;
            SetBinding(IsCheckedProperty, new Binding("SnapToSnapline") { Mode = BindingMode.TwoWay });
            UpdateText();
            Margin = new Thickness(0, 0, 1, 0);
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            // Sets the flag on the injected settings, then switches the tooltip to the disable
            // message.
            _designerSettings.SnapToSnapline = true;
            UpdateText();
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            _designerSettings.SnapToSnapline = false;
            UpdateText();
        }

        public void UpdateStatus()
        {
            IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
        }

        public void UpdateText()
        {
            // The tooltip describes what a click would do: the disable message while checked, the
            // enable message otherwise.
            ToolTip = IsChecked == true ? StringParser.Parse("${res:DisableSnapToSnapline}") : StringParser.Parse("${res:EnableSnapToSnapline}");
        }
    }
    public class RemoveWindowCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Deletes the model of the active graphics view content through HMIWindowService.
            FenviDor.HMI.Window.HMIWindowService.DeleteWindow(FenviDor.HMI.Window.HMIWindowService.GetActiveGraphicsViewContent().Model);

        }
    }
    public class NewWindowCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            FenviDor.HMI.Window.HMIWindowService.CreateBasicOrKeyboardWindow();
        }
    }
    public class EditLogoWindowCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Opens the splash-screen configuration view by invoking the app service registered as
            // "OpenConfigSplashScreen".
            Torvoto.Core.AppService.Invoke<ICSharpCode.SharpDevelop.Gui.IViewContent>("OpenConfigSplashScreen");
        }
    }
}

namespace FenviDor.AddIn.Commands.View
{
    /// <summary>
    /// Supplies language toggles for slots 0 to 3.
    /// </summary>
    public class LanguageToolBarBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// The boxes are added to this list held in a field, and the list itself is returned to the
        /// host.
        /// </summary>
        private readonly ObservableCollection<LanguageToolBarCheckBox> _list =
            new Csla.Core.ObservableBindingList<LanguageToolBarCheckBox>();

        public ICollection BuildItems(Codon codon, object owner)
        {
            // The slot count is fixed at four. Languages beyond the fourth get no button, and
            // UpdateStatus disables slots that have no language.
            for (var i = 0; i < 4; i++)
            {
                _list.Add(new LanguageToolBarCheckBox(i));
            }
            return _list;
        }

    }
    /// <summary>
    /// Lists the build modes as checkable menu items, checking the mode stored for the current
    /// project.
    /// </summary>
    public class ModeTypeBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// The order of the menu items.
        /// </summary>
        private List<ModeType> ModeList = new List<ModeType>()
        {
            ModeType.Compatible,
            ModeType.LessThan3,
            ModeType.MoreThan3,
        };
        public ICollection BuildItems(Codon codon, object owner)
        {
            var arrayList = new ArrayList();
            // Without a current project the returned list is empty.
            if (FsProjectService.CurrentProject != null)
            {
                // The stored mode comes from the DAL as a number and is cast to ModeType. Each
                // item's Tag keeps the int so the click handler can store it directly.
                ModeType BuildMode = (ModeType)FenviDor.DAL.BuildModeTypeDAL.GetBuildModeTypeInfo();
                foreach (ModeType item in ModeList)
                {
                    var menuItem = new MenuItem
                    {
                        IsChecked = item == BuildMode,
                        IsCheckable = true,
                        Header = ModeStringConvert(item),
                        Tag = (int)item
                    };
                    menuItem.Click += item_Click;
                    arrayList.Add(menuItem);
                }
            }
            return arrayList;
        }
        /// <summary>
        /// Compatible mode gets a localized label and the two version modes use fixed text. Any
        /// other value falls back to the compatible label.
        /// </summary>
        private string ModeStringConvert(ModeType type)
        {
            switch (type)
            {
                case ModeType.Compatible:
                    return FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Build.BuilderMode.Compatible}");
                case ModeType.LessThan3:
                    return "Version<3.1";
                case ModeType.MoreThan3:
                    return "Version>=3.1";
                default:
                    return FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Build.BuilderMode.Compatible}");
            }
        }

        void item_Click(object sender, RoutedEventArgs e)
        {
            // Selecting a mode sets FsProjectService.ProjectBuildModeId and stores the same
            // number, as a string, through UpdataBuildModeTypeInfo.
            var Key = (int)(sender as MenuItem).Tag;
            FsProjectService.ProjectBuildModeId = Key;
            FenviDor.DAL.BuildModeTypeDAL.UpdataBuildModeTypeInfo(Key.ToString(), false);
        }

    }
    /// <summary>
    /// Restores layouts. For each known layout that has a default copy in DataLayoutPath, it
    /// deletes the user's copy in ConfigLayoutPath, then reloads the default layout.
    /// </summary>
    public class RestoreDefaultViewCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            foreach (var item in LayoutConfiguration.Layouts)
            {
                string destPath = LayoutConfiguration.ConfigLayoutPath;
                // A user file is deleted only when its default file exists, so a layout with no
                // default copy keeps its user file.
                if (System.IO.File.Exists(System.IO.Path.Combine(LayoutConfiguration.DataLayoutPath, item.FileName)))
                {
                    if (System.IO.File.Exists(System.IO.Path.Combine(destPath, item.FileName)))
                    {
                        try
                        {
                            System.IO.File.Delete(System.IO.Path.Combine(destPath, item.FileName));
                        }
                        catch (Exception ex)
                        {
                            // A failed delete is logged and the loop moves on, and the reload
                            // still runs.
                            FenviDor.Services.Fs.LoggingService.Error("ResetDefaultLayout Failed.", ex);
                        }
                    }
                }
            }
            LayoutConfiguration.ReloadDefaultLayout();
        }
    }
    /// <summary>
    /// Builds toolbar boxes for states from StateService, each created with its state's Key.
    /// </summary>
    public class StateToolBarBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            var arrayList = new ArrayList();
            // Take(4) limits the toolbar to the first four states, and fewer states give fewer
            // boxes.
            var states = StateService.GetStateItems().AsEnumerable().Take(4);
            foreach (var state in states)
            {
                var checkBox = new StateToolBarCheckBox(state.Key);
                arrayList.Add(checkBox);
            }
            return arrayList;
        }
    }
}
