/*
 * Screen view model that edits a ControlSettingsPropertyInfo. The constructor sets the title,
 * collapses the parts flagged in collapsedParts, and loads the key texts of the project's active
 * keyboard configuration. OperationMsg resolves the operation text for the current language, taken
 * either from the model's per-language entries or from the text library. SetOperationMsg and
 * Locate both open the title-setting dialog. While the view is open, IsEnabled changes on the
 * model are relayed as IsVisible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Csla.Core;
using Torvoto.Core;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.HMI.Controls;
using FenviDor.View;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Locating;

namespace FenviDor.Components.Parts
{
    public class ControlSettingsPropertyViewModel : ScreenBase<ControlSettingsPropertyInfo>
    {

        /// <summary>
        /// Optional ready-made view. CreateView returns it when it is not null.
        /// </summary>
        private readonly object _view;
        /// <summary>
        /// Chains to the private constructor first, so every part already has a Visible entry
        /// before collapsedParts is applied.
        /// </summary>
        public ControlSettingsPropertyViewModel(ControlSettingsPropertyInfo controlSettingsProperty,ControlSettings collapsedParts = ControlSettings.None,object view=null)
            : this()
        {

            _view = view;
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Part.ControlSettingsPropertyView.ControlSetting}");
            Model = controlSettingsProperty;

            foreach (ControlSettings part in Enum.GetValues(typeof(ControlSettings)))
            {
                // A part is collapsed when it shares at least one bit with collapsedParts. If two
                // parts are combined into collapsedParts, both of them are collapsed.
                if ((part & collapsedParts) != 0)
                {
                    PartsVisibility[part] = Visibility.Collapsed;
                }
            }


            // The project is read outside the try block, so a failure here is not turned into
            // FsDataErrorException.
            var current = FsProjectService.CurrentProject;
            var keyboardInfo = current.HMIInfo.KeyboardInfo;


            try
            {
                // Keys is assigned before the lookup, so it is an empty dictionary rather than
                // null when no configuration matches and the constructor returns early.
                Keys = new Dictionary<int, string>();
                var keyboardConfig = keyboardInfo.KeyboardConfigs.FirstOrDefault(t => t.ID == keyboardInfo.KeyboardID);
                if (keyboardConfig == null)
                    return;

                // Any exception in this block, including Add on a duplicate key Id, is replaced by
                // FsDataErrorException with a resource message.
                foreach (var t in keyboardConfig.GetKeyConfigSettings())
                    Keys.Add(t.Id, t.Text);

            }
            catch (Exception)
            {
                throw new Torvoto.FsDataException.FsDataErrorException(StringParser.Parse("${res:DriveNotFoundException}"));
            }


        }

        /// <summary>
        /// Re-runs the rules for one address property only, then refreshes the model so bound
        /// values update. The other three methods do the same for their own property.
        /// </summary>
        public void IsNoticeBitAddressBeforeChanged()
        {
            Model.CheckRules(ControlSettingsPropertyInfo.BeforeBitAddressProperty);
            Model.Refresh();
        }
        public void IsNoticeWordAddressBeforeChanged()
        {
            Model.CheckRules(ControlSettingsPropertyInfo.BeforeWordAddressProperty);
            Model.Refresh();
        }
        public void IsNoticeBitAddressAfterChanged()
        {
            Model.CheckRules(ControlSettingsPropertyInfo.AfterBitAddressProperty);
            Model.Refresh();
        }
        public void IsNoticeWordAddressAfterChanged()
        {
            Model.CheckRules(ControlSettingsPropertyInfo.AfterWordAddressProperty);
            Model.Refresh();
        }


        /// <summary>
        /// Gives every ControlSettings member a Visible entry, so PartsVisibility has a key for
        /// every part.
        /// </summary>
        private ControlSettingsPropertyViewModel()
        {
            PartsVisibility = new Dictionary<ControlSettings, Visibility>();
            foreach (ControlSettings part in Enum.GetValues(typeof(ControlSettings)))
            {
                PartsVisibility.Add(part, Visibility.Visible);
            }
        }

        /// <summary>
        /// Maps key Id to key text for the active keyboard configuration.
        /// </summary>
        public Dictionary<int, string> Keys { get; private set; }

        protected override object CreateView()
        {
            return _view ?? new ControlSettingsPropertyView(); ;
        }


        public string OperationMsg
        {
            get
            {
                // The language SN is matched against both sources below. If no entry matches, the
                // result is an empty string.
                var SelectedLanguageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");

                // If the type is not TextLib, the text is stored on the model for each language.
                if (Model.OperationMsg.Type != TitleSettingType.TextLib)
                {
                    var selectedItem = Model.OperationMsg.TitleSettingContentInfos.FirstOrDefault(o => o.LanguageSN == SelectedLanguageInfo.SN);
                    return selectedItem != null ? selectedItem.LabelContent : "";
                }
                else
                {
                    // 从文本库里如取title显示
                    var titleSettingMsgInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", Model.OperationMsg.TextLibID);
                    if (titleSettingMsgInfo != null)
                    {
                        // Only the first text status of the library item is read.
                        var selectedItem = titleSettingMsgInfo.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(o => o.LanguageSN == SelectedLanguageInfo.SN);
                        return selectedItem != null ? selectedItem.LanguageText : "";
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        public void SetOperationMsg()
        {
            ShowTitleSettingView(GetTitleSettingViewModel());
        }

        /// <summary>
        /// Builds the dialog with its font section hidden. Both SetOperationMsg and Locate use it.
        /// </summary>
        private TitleSettingViewModel GetTitleSettingViewModel()
        {
            return new TitleSettingViewModel(Model.OperationMsg)
            {
                ShowFontSetting = Visibility.Collapsed,
                DisplayName = ICSharpCode.Core.StringParser.Parse("${res:设置操作信息}")
            };
        }

        private void ShowTitleSettingView(TitleSettingViewModel propertyViewModel)
        {
            WindowManager.ShowDialog(propertyViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            // Raised after ShowDialog returns, so the shown text reflects any edit made in the
            // dialog.
            NotifyOfPropertyChange(() => OperationMsg);
        }

       

        private GuiQueryElementType _elementType;

        public GuiQueryElementType ElementType
        {
            get { return _elementType; }
            set
            {
                // Change notification fires only when the value differs.
                if (value == _elementType) return;
                _elementType = value;
                NotifyOfPropertyChange(() => ElementType);
            }
        }

        public Dictionary<ControlSettings,Visibility> PartsVisibility { get; private set; }

        /// <summary>
        /// Pass-through to Model.IsEnabled. OnModelPropertyChanged covers changes made on the model
        /// directly.
        /// </summary>
        public bool IsVisible
        {
            get { return Model.IsEnabled; }
            set
            {
                Model.IsEnabled = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.CheckKeyIdRule();
            // This subscription is paired with the removal in OnViewClosed.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ControlSettingsPropertyInfo.IsEnabledProperty.Name)
                NotifyOfPropertyChange(() => IsVisible);
        }

        public string HelpContextKey
        {
            get
            {
                return "ControlSettings";
            }
        }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The OperationMsg frame is consumed here. The dialog is posted to the message loop
            // instead of being shown inline, so this method can return the dialog's own locate
            // task for the remaining frames without waiting for the dialog to close.
            if (locatingContext.Peek() as IdentityLocationFrame == ControlSettingsPropertyLocationTable.OperationMsg)
            {
                locatingContext.Dequeue();
                var propertyViewModel = GetTitleSettingViewModel();
                MessageLoop.InvokeAsyncAndForget(() =>
                {
                    ShowTitleSettingView(propertyViewModel);
                });
                return propertyViewModel.Locate(locatingContext, token, errorCallback);
            }

            // Every other frame goes to the base locating.
            return base.Locate(locatingContext, token, errorCallback);
        }
    }
}
