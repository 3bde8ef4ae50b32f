/*
 * A WPF templated control that edits a HistoryDataSaveInfo model: where history data is saved, how
 * much is kept, what happens when the limit is reached, the warning and clean registers, and CSV
 * export. OnApplyTemplate fetches the named template parts, sets the model as the DataContext of
 * the root grid and two-way binds each part to a model property by that property's registered
 * name. It then shows or hides storage targets according to the current HMI's configuration. Event
 * handlers on the radio buttons, up-down boxes and combo box keep the visibility of panels, hint
 * texts and labels in step with the chosen values. Through ILocator, the two register selectors
 * can be found by the project's locating service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using static Torvoto.Boxes;
using Torvoto.Core;
using FenviDor.Hmi;
using Csla;
using FenviDor.Models.HMI;
using Csla.Xaml;
using Caliburn.Micro;
using FenviDor.Hmi.Services;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Models;
using FenviDor.View;

using HMIConfigCollection = FenviDor.HMIWizard.Configurations.HMIConfigCollection;
using Path = System.IO.Path;
using File = System.IO.File;
using Microsoft.Windows.Controls;
using System.Windows.Interop;
using System.IO;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Threading;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using FenviDor.Hmi.Models;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 依照您最後一個動作以後執行步驟 1a 或 1b，以便套用此自訂控制項的 XAML 檔時，
    /// 您可能需要在 XAML 檔中指定此自訂控制項的命名空間: 
    ///
    /// 步驟 1a) 於使用目前的專案時。 
    /// 在您的 XAML 檔案中加入此 XmlNamespace 屬性，讓此屬性位在您標記的根項目上。
    ///
    ///     xmlns:MyNamespace="clr-namespace:FenviDor.HMI.Controls;assembly=FenviDor.HMI.Controls"
    ///
    ///
    /// 步驟 1b) 於使用其他專案內所存在的 XAML 檔。 
    /// 在您的 XAML 檔案中加入此 XmlNamespace 屬性，
    /// 然後重建專案以免發生編譯錯誤: 
    ///
    ///     xmlns:MyNamespace="clr-namespace:FenviDor.HMI.Controls;assembly=FenviDor.HMI.Controls"
    ///
    ///
    /// 您也可以 XAML 根項目上放置此
    /// 自訂類型的項目: 
    ///
    ///     <MyNamespace:HistoryDataSaveBox/>
    ///
    /// </summary>
    /// 
    
    [TemplatePart(Name = "root", Type = typeof(Grid))]

    [TemplatePart(Name = "rbUnSave", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbSaveToHMI", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbSaveToSD", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbSaveToUSB1", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbSaveToUSB2", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbSaveToUSB3", Type = typeof(RadioButton))]
    [TemplatePart(Name = "chkExportCSV", Type = typeof(CheckBox))]
    
    [TemplatePart(Name = "txtSubDirectoryName", Type = typeof(TextBox))]
    
    [TemplatePart(Name="lblMaxLimit",Type=typeof(Label))]
    [TemplatePart(Name = "txtMaxLimit", Type = typeof(IntegerUpDown))]

    [TemplatePart(Name = "cbxCacheAction", Type = typeof(ComboBox))]
    [TemplatePart(Name = "cbxLeavingsLimit", Type = typeof(ComboBox))]
    [TemplatePart(Name = "txtWarningRegister", Type = typeof(SmartAddressSelector))]

    [TemplatePart(Name = "txtCleanRegister", Type = typeof(SmartAddressSelector))]

    [TemplatePart(Name = "pnlMain", Type = typeof(StackPanel))]
    [TemplatePart(Name = "pnlMaxMemory", Type = typeof(DockPanel))]
    [TemplatePart(Name = "updMaxMemory", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "txtMsg1", Type = typeof(Label))]
    [TemplatePart(Name = "txtMsg2", Type = typeof(Label))]
    [TemplatePart(Name = "chkSaveAsCsv", Type = typeof(ComboBox))]

    [TemplatePart(Name = "rdbMaxLimitUnit", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rdbMaxItems", Type = typeof(RadioButton))]
    [TemplatePart(Name = "updMaxItems", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "maxLimitUnitPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "maxItemsPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "unlimitText", Type = typeof(TextBlock))]
    [TemplatePart(Name = "chbAutoDelete", Type = typeof(CheckBox))]
    [TemplatePart(Name = "lblCacheAction", Type = typeof(Label))]
    [TemplatePart(Name = "rdAllGroup", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rdSingleGroup", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rdSingleNum", Type = typeof(RadioButton))]
    [TemplatePart(Name = "spDeleteMethod", Type = typeof(StackPanel))]
    [TemplatePart(Name = "buttonCsvFormat", Type = typeof(Button))]
    public class HistoryDataSaveBox : Control, ILocator
    {
        // Template parts, all null until OnApplyTemplate runs outside design mode. Most are
        // dereferenced there and in the handlers without null checks, so a template that lacks one
        // of the named parts throws a NullReferenceException.
        Grid _root;

        RadioButton _rbUnSave;
        RadioButton _rbSaveToHMI;
        RadioButton _rbSaveToSD;
        RadioButton _rbSaveToUSB1;
        RadioButton _rbSaveToUSB2;
        RadioButton _rbSaveToUSB3;
        TextBox _txtSubDirectoryName;
        IntegerUpDown _txtMaxLimit;
        SmartAddressSelector _txtWarningRegister;
        CheckBox _chkCleanRegister;
        SmartAddressSelector _txtCleanRegister;
        ComboBox _cbxCacheAction;
        CheckBox _chkLeavingsLimit;
        ComboBox _cbxLeavingsLimit;
        Label _lblMaxLimit;

        PropertyStatus status_WarningRegister;
        PropertyStatus status_CleanRegister;

        Panel _pnlMain;
        DockPanel _pnlMaxMemory;
        IntegerUpDown _updMaxMemory;
        Label _txtMsg1;
        Label _txtMsg2;
        CheckBox _chkSaveAsCsv;

        Label _rdbMaxLimitUnit;
        Label _rdbMaxItems;
        IntegerUpDown _updMaxItems;
        StackPanel _maxLimitUnitPanel;
        StackPanel _maxItemsPanel;
        TextBlock _unlimitText;
        CheckBox _chbAutoDelete;
        Label _lblCacheAction;
        RadioButton _rdAllGroup;
        RadioButton _rdSingleGroup;
        RadioButton _rdSingleNum;
        StackPanel _spDeleteMethod;
        Button _buttonCsvFormat;

        public static readonly DependencyProperty IsWarningRegisterLocatedProperty = DependencyProperty.Register(
            "IsWarningRegisterLocated", typeof(bool), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(False));

        // Has no change callback. The value is consulted in Locate-independent layout code only
        // through the template, so it should be set before the template is applied.
        public bool IsWarningRegisterLocated
        {
            get { return (bool)this.GetValue(IsWarningRegisterLocatedProperty); }
            set { this.SetValue(IsWarningRegisterLocatedProperty, value); }
        }

        public static readonly DependencyProperty IsMaxItemsEnabledProperty = DependencyProperty.Register(
            "IsMaxItemsEnabled", typeof(bool), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(False));

        // Read only in OnApplyTemplate. There it picks between the day-based limit panel and the
        // item-count panel, and chooses the auto-delete and cache-action label texts. Because it
        // has no change callback, changing it afterwards does not relayout the control.
        public bool IsMaxItemsEnabled
        {
            get { return (bool)this.GetValue(IsMaxItemsEnabledProperty); }
            set { this.SetValue(IsMaxItemsEnabledProperty, value); }
        }


        public static readonly DependencyProperty IsHasDeleteGroupProperty = DependencyProperty.Register(
           "IsHasDeleteGroup", typeof(bool), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(False));

        // Read once in OnApplyTemplate to show or collapse the delete-method radio group. Later
        // changes have no effect because there is no change callback.
        public bool IsHasDeleteGroup
        {
            get { return (bool)this.GetValue(IsHasDeleteGroupProperty); }
            set { this.SetValue(IsHasDeleteGroupProperty, value); }
        }



        // Evaluated on every read by asking AppService for the current HMI project info. It is
        // true only when that info exists and its configuration's Limfun flag is set, and false
        // when no project info is returned.
        public bool IsSaveAsCsvDisabled
        {
            get
            {
                var hmiInfo = AppService.Invoke<HMIWizard.HMIProjectInfo>("GetCurrentHMIInfo");
                return hmiInfo != null && hmiInfo.HMIConfig.Limfun;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In the designer the method stops here. The part fields stay null and no bindings or
            // handlers are attached.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }


            _root = this.GetTemplateChild("root") as Grid;
            _rbUnSave = this.GetTemplateChild("rbUnSave") as RadioButton;
            _rbSaveToHMI = this.GetTemplateChild("rbSaveToHMI") as RadioButton;
            _rbSaveToSD = this.GetTemplateChild("rbSaveToSD") as RadioButton;
            _rbSaveToUSB1 = this.GetTemplateChild("rbSaveToUSB1") as RadioButton;
            _rbSaveToUSB2 = this.GetTemplateChild("rbSaveToUSB2") as RadioButton;
            _rbSaveToUSB3 = this.GetTemplateChild("rbSaveToUSB3") as RadioButton;
            _txtSubDirectoryName = this.GetTemplateChild("txtSubDirectoryName") as TextBox;
            _txtMaxLimit = this.GetTemplateChild("txtMaxLimit") as IntegerUpDown;
            _cbxCacheAction = this.GetTemplateChild("cbxCacheAction") as ComboBox;
            _chkLeavingsLimit = this.GetTemplateChild("chkLeavingsLimit") as CheckBox;
            _cbxLeavingsLimit = this.GetTemplateChild("cbxLeavingsLimit") as ComboBox;
            _txtWarningRegister = this.GetTemplateChild("txtWarningRegister") as SmartAddressSelector;
            _chkCleanRegister = this.GetTemplateChild("chkCleanRegister") as CheckBox;
            _txtCleanRegister = this.GetTemplateChild("txtCleanRegister") as SmartAddressSelector;
            _lblMaxLimit = this.GetTemplateChild("lblMaxLimit") as Label;
            
            _pnlMain = this.GetTemplateChild("pnlMain") as Panel;
            _pnlMaxMemory = this.GetTemplateChild("pnlMaxMemory") as DockPanel;
            _updMaxMemory = this.GetTemplateChild("updMaxMemory") as IntegerUpDown;
            _txtMsg1 = this.GetTemplateChild("txtMsg1") as Label;
            _txtMsg2 = this.GetTemplateChild("txtMsg2") as Label;
            _chkSaveAsCsv = this.GetTemplateChild("chkSaveAsCsv") as CheckBox;

            _rdbMaxLimitUnit = this.GetTemplateChild("rdbMaxLimitUnit") as Label;
            _rdbMaxItems = this.GetTemplateChild("rdbMaxItems") as Label;
            _updMaxItems = this.GetTemplateChild("updMaxItems") as IntegerUpDown;
            _maxLimitUnitPanel = this.GetTemplateChild("maxLimitUnitPanel") as StackPanel;
            _maxItemsPanel = this.GetTemplateChild("maxItemsPanel") as StackPanel;
            _unlimitText = this.GetTemplateChild("unlimitText") as TextBlock;
            _chbAutoDelete = this.GetTemplateChild("chbAutoDelete") as CheckBox;
            _lblCacheAction = this.GetTemplateChild("lblCacheAction") as Label;
            _rdAllGroup = this.GetTemplateChild("rdAllGroup") as RadioButton;
            _rdSingleGroup = this.GetTemplateChild("rdSingleGroup") as RadioButton;
            _rdSingleNum = this.GetTemplateChild("rdSingleNum") as RadioButton;
            _spDeleteMethod = this.GetTemplateChild("spDeleteMethod") as StackPanel;
            _buttonCsvFormat = this.GetTemplateChild("buttonCsvFormat") as Button;

            Binding itemSourceBinding;

            // The null-conditional chain makes the flag false when there is no current project, no
            // local device or no configuration. A true value later hides every save target except
            // UnSave and hides the main panel.
            bool IsGimped = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice()?.TryGetConfiguration()?.IsGimped ?? false;

            {
                // The item lists come from a binding with a fixed Source rather than a Path, so
                // they don't depend on the DataContext set below.
                itemSourceBinding = new Binding
                {
                    Source = MemoryNumber2Collection.Fetch(),
                };

                _cbxLeavingsLimit.SetBinding(ComboBox.ItemsSourceProperty, itemSourceBinding);
            }

            {
                itemSourceBinding = new Binding
                {
                    Source = EnumNameValueList<HistoryDataCacheAction>.Fetch(),
                };

                _cbxCacheAction.SetBinding(ComboBox.ItemsSourceProperty, itemSourceBinding);
            }

            // Every Path-only binding below resolves against this DataContext. If
            // HistoryDataSaveInfo was set before the template existed,
            // OnHistoryDataSaveInfoChanged returned early, and this line is where the model is
            // attached. Later changes go through that callback.
            _root.DataContext = HistoryDataSaveInfo;

            //===============================================
            //UnSave
            {
                // All six target radio buttons bind IsChecked to the same Target property. Each
                // uses an enum-to-bool converter whose parameter names the enum member that button
                // represents, so checking one button writes its member to the model.
                // SaveTarget_Checked is attached before the binding is set.
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "UnSave",
                };
                _rbUnSave.Checked += SaveTarget_Checked;
                _rbUnSave.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
            //Save to HMI
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "HMI",
                };
                _rbSaveToHMI.Checked += SaveTarget_Checked;
                _rbSaveToHMI.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
            //Save to SD
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "SD",
                };
                _rbSaveToSD.Checked += SaveTarget_Checked;
                _rbSaveToSD.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
            //Save to USB1
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "USB1",
                };
                _rbSaveToUSB1.Checked += SaveTarget_Checked;
                _rbSaveToUSB1.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
            //Save to USB2
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "USB2",
                };
                _rbSaveToUSB2.Checked += SaveTarget_Checked;
                _rbSaveToUSB2.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
            //Save to USB3
            {
                var binding = new Binding
                {
                    Path = new PropertyPath(HistoryDataSaveInfo.TargetProperty.Name),
                    Mode = BindingMode.TwoWay,
                    Converter = new Converters.EnumToBoolConverter<HistoryDataSaveTarget>(),
                    ConverterParameter = "USB3",
                };
                _rbSaveToUSB3.Checked += SaveTarget_Checked;
                _rbSaveToUSB3.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }





            // The SD button depends on the HMI model's HasSDCard entry. All three USB buttons
            // start collapsed and are re-shown below according to the port count.
            _rbSaveToSD.Visibility = HasSDCard() ? Visibility.Visible : Visibility.Collapsed;
            _rbSaveToUSB1.Visibility = Visibility.Collapsed;
            _rbSaveToUSB2.Visibility = Visibility.Collapsed;
            _rbSaveToUSB3.Visibility = Visibility.Collapsed;


            // Each USB button is shown when the port count reaches its index. For example, a count
            // of 2 shows USB1 and USB2 and leaves USB3 collapsed. A count of 0, which is also the
            // result when no matching HMI configuration is found, shows none.
            if (!IsGimped)
            {
                var usbCount = UsbHostCount();

                if (usbCount >= 1)
                {
                    _rbSaveToUSB1.Visibility = Visibility.Visible;
                }
                if (usbCount >= 2)
                {
                    _rbSaveToUSB2.Visibility = Visibility.Visible;
                }
                if (usbCount >= 3)
                {
                    _rbSaveToUSB3.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // On a gimped device, SD and HMI are also hidden. With the USB buttons still
                // collapsed, only UnSave can remain visible.
                _rbSaveToSD.Visibility = Visibility.Collapsed;
                _rbSaveToHMI.Visibility = Visibility.Collapsed;
            }
            // This is the same layout that SaveTarget_Checked produces, applied here for the value
            // that was already loaded. Comparing with == true treats an unset (null) IsChecked as
            // not checked. Hidden rather than Collapsed keeps the panel's space, so the layout
            // does not jump when the target changes.
            _pnlMain.Visibility = _rbUnSave.IsChecked == true || IsGimped ? Visibility.Hidden : Visibility.Visible;

            // Like SaveTarget_Checked, this initial layout consults HideMaxMemoryPanel.
            _pnlMaxMemory.Visibility = _rbUnSave.IsChecked == true && !HideMaxMemoryPanel ? Visibility.Visible : Visibility.Hidden;

            // The first message shows only for UnSave. The second is shown for any real target and
            // collapsed for UnSave or a gimped device.
            _txtMsg1.Visibility = _rbUnSave.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

            _txtMsg2.Visibility = _rbUnSave.IsChecked == true || IsGimped ? Visibility.Collapsed : Visibility.Visible;

            // SelectedValue binds the chosen list entry to the model, so the items' value member
            // must match the type of LeavingsLimit and CacheAction.
            var BIndingdd = new Binding
            {
                Path = new PropertyPath(HistoryDataSaveInfo.LeavingsLimitProperty.Name),
                Mode = BindingMode.TwoWay,
            };
            _cbxLeavingsLimit.SetBinding(ComboBox.SelectedValueProperty, BIndingdd);
            BIndingdd = new Binding
            {
                Path = new PropertyPath(HistoryDataSaveInfo.CacheActionProperty.Name),
                Mode = BindingMode.TwoWay,
            };
            _cbxCacheAction.SetBinding(ComboBox.SelectedValueProperty, BIndingdd);

            // The register selectors are bound after DataContext is set, the same as the other
            // bindings.
            BindStationAddress();

            _txtSubDirectoryName.SetBinding(TextBox.TextProperty,
                new Binding(HistoryDataSaveInfo.SubDirectoryNameProperty.Name) { Mode = BindingMode.TwoWay });       

            _txtMaxLimit.SetBinding(IntegerUpDown.ValueProperty,
                new Binding(HistoryDataSaveInfo.MaxLimitProperty.Name) { Mode = BindingMode.TwoWay });

            _chkLeavingsLimit.SetBinding(CheckBox.IsCheckedProperty,
                new Binding(HistoryDataSaveInfo.IsLeavingsLimitProperty.Name) { Mode = BindingMode.TwoWay });

            _chkCleanRegister.SetBinding(CheckBox.IsCheckedProperty,
                new Binding(HistoryDataSaveInfo.IsCleanRegisterProperty.Name) { Mode = BindingMode.TwoWay });

            // The max-memory box gets a LostFocus handler that replaces an empty value with 1. The
            // other two limit boxes instead fall back to 0, meaning unlimited.
            _updMaxMemory.SetBinding(IntegerUpDown.ValueProperty,
                new Binding(HistoryDataSaveInfo.MaxMemoryProperty.Name) { Mode = BindingMode.TwoWay });
            _updMaxMemory.LostFocus += UpdMaxMemoryLostFocus;

            

            _chkSaveAsCsv.SetBinding(CheckBox.IsCheckedProperty,
                new Binding(HistoryDataSaveInfo.IsSaveAsCsvProperty.Name) { Mode = BindingMode.TwoWay });

            _updMaxItems.SetBinding(IntegerUpDown.ValueProperty,
                new Binding(HistoryDataSaveInfo.MaxItemsProperty.Name) { Mode = BindingMode.TwoWay });

            _chbAutoDelete.SetBinding(CheckBox.IsCheckedProperty,
                new Binding(HistoryDataSaveInfo.IsAutoDeleteProperty.Name) { Mode = BindingMode.TwoWay });

            // When CSV export is disabled by the HMI configuration, both the checkbox and the
            // format button are collapsed, though IsSaveAsCsv stays bound.
            if (IsSaveAsCsvDisabled)
            {
                _chkSaveAsCsv.Visibility = Visibility.Collapsed;
                _buttonCsvFormat.Visibility = Visibility.Collapsed;
            }
            else
            {
                _chkSaveAsCsv.Visibility = Visibility.Visible;
                _buttonCsvFormat.Visibility = Visibility.Visible;
            }
            // Exactly one of the two limit panels is visible. The ValueChanged handlers check this
            // visibility, so only the handler of the visible panel updates the unlimited hint and
            // label.
            _maxLimitUnitPanel.Visibility = IsMaxItemsEnabled ? Visibility.Collapsed : Visibility.Visible;
            _maxItemsPanel.Visibility = IsMaxItemsEnabled ? Visibility.Visible : Visibility.Collapsed;
            _chbAutoDelete.Content = IsMaxItemsEnabled ? StringParser.Parse("${res:AutoDeleteItems}") : StringParser.Parse("${res:AutoDeleteDays}");
            _lblCacheAction.Content = IsMaxItemsEnabled ? StringParser.Parse("${res:ReachMaxItems}") : StringParser.Parse("${res:ReachMaxDays}");

            // The handlers are attached after the bindings are set.
            _txtMaxLimit.LostFocus += TxtMaxLimitLostFocus;
            _txtMaxLimit.ValueChanged += TxtMaxLimitValueChanged;
            _updMaxItems.LostFocus += UpdMaxItemsLostFocus;
            _updMaxItems.ValueChanged += UpdMaxItemsValueChanged;
            _cbxCacheAction.SelectionChanged += CacheActionSelectionChanged;

            // The three delete-method radio buttons share one GroupDeleteType property through the
            // same converter pattern as the save targets. Checking one of them resets the
            // item-count range in _rdDeleteMethod_Checked.
            _rdAllGroup.Checked += _rdDeleteMethod_Checked;
            _rdAllGroup.SetBinding(ToggleButton.IsCheckedProperty, new Binding()
            {
                Path = new PropertyPath(HistoryDataSaveInfo.DeleteMethodProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new Converters.EnumToBoolConverter<GroupDeleteType>(),
                ConverterParameter = "AllDelete",
            });
            _rdSingleGroup.Checked += _rdDeleteMethod_Checked;
            _rdSingleGroup.SetBinding(ToggleButton.IsCheckedProperty, new Binding()
            {
                Path = new PropertyPath(HistoryDataSaveInfo.DeleteMethodProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new Converters.EnumToBoolConverter<GroupDeleteType>(),
                ConverterParameter = "GroupDelete",
            });
            _rdSingleNum.Checked += _rdDeleteMethod_Checked;
            _rdSingleNum.SetBinding(ToggleButton.IsCheckedProperty, new Binding()
            {
                Path = new PropertyPath(HistoryDataSaveInfo.DeleteMethodProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new Converters.EnumToBoolConverter<GroupDeleteType>(),
                ConverterParameter = "SingleDelete",
            });
            // The delete-method group is shown only when IsHasDeleteGroup is true.
            _spDeleteMethod.Visibility = IsHasDeleteGroup ? Visibility.Visible : Visibility.Collapsed;


            _buttonCsvFormat.Click += _buttonCsvFormat_Click;
           

        }

        // Opens the CSV header editor as a modal dialog through Caliburn's window manager, passing
        // the current CustomizeHeader. That value is null unless a caller has set it, because the
        // property is registered without a default.
        private void _buttonCsvFormat_Click(object sender, RoutedEventArgs e)
        {
            var wm = IoC.Get<IWindowManager>();

            var viewModel = new DataSample.DataSampleCSVFormatViewModel(CustomizeHeader);
            wm.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        // Sets the allowed item count according to the delete method. All-group deletion allows 0
        // to 99999, and the other methods allow 0 to 9999. A value that no longer fits is reset to
        // 1000, not clamped. For example, 15000 becomes 1000 when switching to GroupDelete, while
        // 5000 is kept.
        private void _rdDeleteMethod_Checked(object sender, RoutedEventArgs e)
        {
            if (Equals(sender as RadioButton, _rdAllGroup))
            {
                
                _updMaxItems.Maximum = 99999;
                _updMaxItems.Minimum = 0;
            }
            else
            {
                _updMaxItems.Maximum = 9999;
                _updMaxItems.Minimum = 0;
                if (_updMaxItems.Value > 9999)
                {
                    _updMaxItems.Value = 1000;
                }
            }
        }

        private void CacheActionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A missing selection shows the auto-delete checkbox. DeleteOldRecord hides it with Hidden,
            // which keeps its space. Discard shows it, and any other action leaves it as it was.
            var item = _cbxCacheAction.SelectedItem as NameValueListBase<HistoryDataCacheAction, string>.NameValuePair;
            if (item == null)
            {
                _chbAutoDelete.Visibility = Visibility.Visible;
                return;
            }

            if (item.Key == HistoryDataCacheAction.DeleteOldRecord)
            {
                _chbAutoDelete.Visibility = Visibility.Hidden;
            }
            else if (item.Key == HistoryDataCacheAction.Discard)
            {
                _chbAutoDelete.Visibility = Visibility.Visible;
            }
        }

        // Runs on every value change, including the ones caused by bindings. It is ignored while
        // the item-count panel isn't shown. A value of 0 means unlimited: the unlimited hint is
        // shown and the unlimited suffix is appended to the label. Any other value, including
        // null, removes both.
        private void UpdMaxItemsValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_maxItemsPanel.Visibility != Visibility.Visible)
                return;

            if (_updMaxItems.Value != 0)
            {
                _unlimitText.Visibility = Visibility.Collapsed;
                _rdbMaxItems.Content = ICSharpCode.Core.StringParser.Parse("${res:HistoryDataSaveMaxItems}");
            }
            else
            {
                _unlimitText.Visibility = Visibility.Visible;
                _rdbMaxItems.Content = ICSharpCode.Core.StringParser.Parse("${res:HistoryDataSaveMaxItems}") + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_UnLimit}");
            }
        }

        // A cleared box leaves null. This replaces it with 0 (unlimited) and shows the hint. The
        // assignment also raises ValueChanged, which sets the label.
        private void UpdMaxItemsLostFocus(object sender, RoutedEventArgs e)
        {
            if (_updMaxItems.Value == null)
            {
                _updMaxItems.Value = 0;
                _unlimitText.Visibility = Visibility.Visible;
            }
        }
        



        // Exposed for the template to bind. It defaults to Visible.
        public static readonly DependencyProperty AutoSuspendVisibilityProperty = DependencyProperty.Register(
         "AutoSuspendVisibility", typeof(Visibility), typeof(HistoryDataSaveBox), new PropertyMetadata(Visibility.Visible));

        public Visibility AutoSuspendVisibility
        {
            get
            {
                return (Visibility)GetValue(AutoSuspendVisibilityProperty);
            }
            set
            {
                SetValue(AutoSuspendVisibilityProperty, value);
            }
        }

        // Exposed for the template to bind. It defaults to Collapsed.
        public static readonly DependencyProperty AutoSaveCSVfileVisibilityProperty = DependencyProperty.Register(
          "AutoSaveCSVfileVisibility", typeof(Visibility), typeof(HistoryDataSaveBox), new PropertyMetadata(Visibility.Collapsed));

        public Visibility AutoSaveCSVfileVisibility
        {
            get
            {
                return (Visibility)GetValue(AutoSaveCSVfileVisibilityProperty);
            }
            set
            {
                SetValue(AutoSaveCSVfileVisibilityProperty, value);
            }
        }

        /// <summary>
        /// CSV表頭項目編輯
        /// </summary>
        public static readonly DependencyProperty CustomizeHeaderProperty = DependencyProperty.Register(
            "CustomizeHeader", typeof(CustomizeHeaderInfo), typeof(HistoryDataSaveBox));

        public CustomizeHeaderInfo CustomizeHeader
        {
            get { return (CustomizeHeaderInfo)GetValue(CustomizeHeaderProperty); }
            set { SetValue(CustomizeHeaderProperty, value); }
        }

        /// <summary>
        /// 無法支援匯出功能時顯示的訊息
        /// </summary>
        public static readonly DependencyProperty NoStorageHintTextProperty = DependencyProperty.Register(
            "NoStorageHintText", typeof(string), typeof(HistoryDataSaveBox), new PropertyMetadata(String.Empty));

        public string NoStorageHintText
        {
            get { return (string)GetValue(NoStorageHintTextProperty); }
            set { SetValue(NoStorageHintTextProperty, value); }
        }

        // The model that the whole control edits. Its change callback moves the root grid's
        // DataContext to the new value once the template exists.
        public static readonly DependencyProperty HistoryDataSaveInfoProperty = DependencyProperty.Register(
            "HistoryDataSaveInfo", typeof(HistoryDataSaveInfo), typeof(HistoryDataSaveBox),
            new UIPropertyMetadata(null, OnHistoryDataSaveInfoChanged));

        public HistoryDataSaveInfo HistoryDataSaveInfo
        {
            get { return (HistoryDataSaveInfo)GetValue(HistoryDataSaveInfoProperty); }
            set { SetValue(HistoryDataSaveInfoProperty, value); }
        }

        /// <summary>
        /// Handles changes to the HistoryDataSaveInfo property.
        /// </summary>
        private static void OnHistoryDataSaveInfoChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Before OnApplyTemplate, or in design mode, _root is null and the change is picked up
            // later by OnApplyTemplate. Afterwards, every binding rooted at the grid follows the
            // new model without being recreated.
            var hdsBox = sender as HistoryDataSaveBox;
            if (hdsBox?._root == null) return;
            hdsBox._root.DataContext = e.NewValue;
        }


        public static readonly DependencyProperty HideMaxMemoryPanelProperty = DependencyProperty.Register(
            "HideMaxMemoryPanel", typeof(bool), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(false));

        // Consulted when the template is applied and each time UnSave is checked. It decides
        // whether the max-memory panel appears for the UnSave target. Changing it while UnSave is
        // already selected has no effect until the next check.
        public bool HideMaxMemoryPanel
        {
            get { return (bool)GetValue(HideMaxMemoryPanelProperty); }
            set { SetValue(HideMaxMemoryPanelProperty, value); }
        }

        // Default 99999. _rdDeleteMethod_Checked sets its own literal bounds for the item count.
        public static readonly DependencyProperty MaxItemsForAllGroupsProperty = DependencyProperty.Register(
           "MaxItemsForAllGroups", typeof(int), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(99999));

        public int MaxItemsForAllGroups
        {
            get { return (int)GetValue(MaxItemsForAllGroupsProperty); }
            set { SetValue(MaxItemsForAllGroupsProperty, value); }
        }

        // Default 9999.
        public static readonly DependencyProperty MaxItemsForGroupProperty = DependencyProperty.Register(
            "MaxItemsForGroup", typeof(int), typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(9999));

        public int MaxItemsForGroup
        {
            get { return (int)GetValue(MaxItemsForGroupProperty); }
            set { SetValue(MaxItemsForGroupProperty, value); }
        }

        // Tells WPF to look up this control's default style, and with it the template holding the
        // named parts, under the HistoryDataSaveBox type key.
        static HistoryDataSaveBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HistoryDataSaveBox), new FrameworkPropertyMetadata(typeof(HistoryDataSaveBox)));
        }

        public bool HasHMIConfigurationViewContainer { get; private set; }

        // Two-way binds the warning and clean register selectors to their model properties through
        // the root grid's DataContext. It needs the parts to be fetched first.
        private void BindStationAddress()
        {
            _txtWarningRegister.SetBinding(SmartAddressSelector.AddressProperty,
                new Binding(HistoryDataSaveInfo.WarningRegisterProperty.Name) { Mode = BindingMode.TwoWay });

            _txtCleanRegister.SetBinding(SmartAddressSelector.AddressProperty,
                new Binding(HistoryDataSaveInfo.CleanRegisterProperty.Name) { Mode = BindingMode.TwoWay });
        }

        // Shared by all six target radio buttons, with sender identifying which one was checked.
        // On a gimped device, UnSave is forced on whatever was chosen. Checking it raises Checked
        // on _rbUnSave and re-enters this handler. Both passes then apply the UnSave layout: the
        // main panel is hidden, the max-memory panel appears unless HideMaxMemoryPanel is set, and
        // only the first message is visible.
        private void SaveTarget_Checked(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            var IsGimped = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice()?.TryGetConfiguration()?.IsGimped ?? false;
            if (IsGimped) _rbUnSave.IsChecked = true;
            if (Equals(radioButton, _rbUnSave)|| IsGimped)
            {
                _pnlMain.Visibility = Visibility.Hidden;
                _pnlMaxMemory.Visibility = HideMaxMemoryPanel ? Visibility.Hidden : Visibility.Visible;
                _txtMsg1.Visibility = Visibility.Visible;
                _txtMsg2.Visibility = Visibility.Collapsed;
            }
            else
            {
                _pnlMain.Visibility = Visibility.Visible;
                _pnlMaxMemory.Visibility = Visibility.Hidden;
                _txtMsg1.Visibility = Visibility.Collapsed;
                _txtMsg2.Visibility = Visibility.Visible;
            }
        }

        // A cleared day limit becomes 0 (unlimited), and the hint is shown. The assignment also
        // raises TxtMaxLimitValueChanged, which updates the unit label.
        private void TxtMaxLimitLostFocus(object sender, RoutedEventArgs e)
        {
            if (_txtMaxLimit.Value == null)
            {
                _txtMaxLimit.Value = 0;
                _unlimitText.Visibility = Visibility.Visible;
            }
        }

        // This mirrors UpdMaxItemsValueChanged for the day-based panel and is ignored while that
        // panel isn't visible. For example, 30 shows only the day unit, and 0 shows the unlimited
        // hint and appends the unlimited suffix to the day unit.
        private void TxtMaxLimitValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_maxLimitUnitPanel.Visibility != Visibility.Visible)
                return;

            if (_txtMaxLimit.Value != 0)
            {
                _unlimitText.Visibility = Visibility.Collapsed;
                _rdbMaxLimitUnit.Content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_Day}");
            }
            else
            {
                _unlimitText.Visibility = Visibility.Visible;
                _rdbMaxLimitUnit.Content = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_Day}") + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_UnLimit}");
            }
        }

        // An empty max-memory value falls back to 1. Unlike the two limit boxes, it has no
        // unlimited meaning for 0 and no hint.
        private void UpdMaxMemoryLostFocus(object sender, RoutedEventArgs e)
        {
            if (_updMaxMemory.Value == null)
            {
                _updMaxMemory.Value = 1;
            }
        }

        // Finds the HMI model entry whose ID matches the current project's HMI and returns its
        // HasSDCard flag. When no entry matches, FirstOrDefault yields false. It throws if there
        // is no current project, because that chain has no null checks.
        private bool HasSDCard()
        {
            return HMIConfigCollection.Instance.Where(i => i.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
                .Select(i => i.HasSDCard).FirstOrDefault();
        }

        /// <summary>
        /// USB 主機埠數量
        /// </summary>
        /// <returns></returns>
        private int UsbHostCount()
        {
            // Same lookup as HasSDCard, returning the USB host port count. A missing entry yields
            // 0, so no USB targets are shown.
            return HMIConfigCollection.Instance
                .Where(i => i.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
                .Select(i => i.USBHostCount).FirstOrDefault();
        }

        #region Implementation of ILocator
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Hands the view to LocatingHelper with a map from the two register location frames to
            // their selectors. The map is built by a lambda, so the part fields are read when the
            // helper invokes it, presumably once the view has loaded and the template has filled
            // them, not when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, ()=>new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { HistoryDataSaveLocationTable.WarningRegister,this._txtWarningRegister},
                {HistoryDataSaveLocationTable.CleanRegister,this._txtCleanRegister}
            });
        }
        #endregion
    }
}
