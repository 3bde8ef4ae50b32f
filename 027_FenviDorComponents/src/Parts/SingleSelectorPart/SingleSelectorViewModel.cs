/*
 * Top-level editor view model for the single selector part, conducting six tab view models built
 * in a fixed order: normal, setting, graph property, control settings, communication and display.
 * The settings tab's flags are derived from NormalInfo. They are computed once in the constructor
 * and recomputed by handlers that are attached in OnViewOpened and removed in OnViewClosed.
 * LocateItem picks a tab by matching a location frame to a child view model type. OK stores the
 * part's comment for the current language before the base confirm logic runs.
 */
using Csla.Core;
using Torvoto;
using Torvoto.Core;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    [ImmutableKey("SingleSelectorView")]
    public class SingleSelectorViewModel : ComponentConductorBase<SingleSelectorInfo>
    {
        private readonly GraphPropertyViewModel _graphPropertyViewModel;

        /// <summary>
        /// Kept as a field so the NormalInfo handlers can update its flags after construction.
        /// </summary>
        private readonly SingleSelectorSettingViewModel SettingVM;

        public SingleSelectorViewModel(SingleSelectorInfo item)
            : base(item)
        {
            #region 创建下级视图模型
            // The normal tab shares the same NormalInfo instance, so its edits raise the events
            // this class subscribes to when the view opens.
            Items.Add(new SingleSelectorNormalViewModel(Model.NormalInfo));
            // The root type is copied before the settings view model is built so that its
            // initializer below reads the current value.
            Model.SettingInfo.CurrentDataSourceRootType = Model.NormalInfo.DataSourceRootType;
            // Example: a RecipeGroupName source gives IsUseItemCount false and IsUseSelectedBox
            // false. A VariableAddress source gives both true.
            SettingVM = new SingleSelectorSettingViewModel(Model.SettingInfo, Model.NormalInfo.ReadAddress.DataType)
            {
                IsCheckList = Model.NormalInfo.StateAttribType == StateAttribType.ListingAndCheckBox,
                IsDropList = Model.NormalInfo.StateAttribType == StateAttribType.DropDownListing,
                IsUseItemCount = Model.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.VariableAddress,
                IsUseSelectedBox = !(Model.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.RecipeGroupName)
            };
            Items.Add(SettingVM);
            _graphPropertyViewModel = new GraphPropertyViewModel(Model.GraphProperty,
                                          new GraphPropertyViewNew());
            Items.Add(_graphPropertyViewModel);
            Items.Add(new ControlSettingsPropertyViewModel(Model.ControlSettingsProperty, ControlSettings.MinimunPressTime));
            Items.Add(new CommunicationSettingsViewModel(Model.CommunicationSettings));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
            // Hidden, unlike Collapsed, still reserves the layout space of the arrow and roll
            // width controls when no scroll bar is used.
            SettingVM.ArrowAndRollWidthVisibility = Model.NormalInfo.IsUseScrollBar
                       ? (Visibility.Visible)
                       : (Visibility.Hidden);
            #endregion
        }

        private void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to either property recomputes all four flags, using the same formulas as
            // the constructor.
            if (e.PropertyName == SingleSelectorNormalInfo.DataSourceRootTypeProperty.Name
                || e.PropertyName == SingleSelectorNormalInfo.StateAttribTypeProperty.Name)
            {
                Model.SettingInfo.CurrentDataSourceRootType = Model.NormalInfo.DataSourceRootType;
                SettingVM.IsUseItemCount = Model.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.VariableAddress;
                SettingVM.IsUseSelectedBox = !(Model.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.RecipeGroupName);
                SettingVM.IsCheckList = Model.NormalInfo.StateAttribType == StateAttribType.ListingAndCheckBox;
                SettingVM.IsDropList = Model.NormalInfo.StateAttribType == StateAttribType.DropDownListing;
            }

            // Checked separately from the block above, so each change only updates the settings it
            // affects.
            if (e.PropertyName == SingleSelectorNormalInfo.IsUseScrollBarProperty.Name)
                SettingVM.ArrowAndRollWidthVisibility = Model.NormalInfo.IsUseScrollBar
                                                        ? (Visibility.Visible)
                                                        : (Visibility.Hidden);
        }

        private void NormalInfo_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Any child change of NormalInfo re-reads the read address data type, even when a
            // different child raised the event.
            SettingVM.AddressDataType = Model.NormalInfo.ReadAddress.DataType;
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.SingleSelectorViewModel.DisplayName}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Handlers exist only while the view is open. Changes made while it is closed are
            // picked up only by the constructor's initial values.
            Model.NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
            Model.NormalInfo.ChildChanged += NormalInfo_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;
            Model.NormalInfo.ChildChanged -= NormalInfo_ChildChanged;
        }

        protected override object CreateView()
        {
            return new ConductorBaseView(false, new Thickness(8d));
        }

        protected override object LocateItem(Locating.TabItemLocationFrame locationFrame)
        {
            // First throws if no child of that type exists. The constructor adds each matched type
            // exactly once, so a match is found here.
            if (locationFrame == SingleSelectorLocationTable.NormalInfo)
            {
                return Items.First(t => t is SingleSelectorNormalViewModel);
            }

            if (locationFrame == SingleSelectorLocationTable.SettingInfo)
            {
                return Items.First(t => t is SingleSelectorSettingViewModel);
            }

            if (locationFrame == SingleSelectorLocationTable.GraphProperty)
            {
                return Items.First(t => t is GraphPropertyViewModel);
            }

            if (locationFrame == SingleSelectorLocationTable.ControlSettingsProperty)
            {
                return Items.First(t => t is ControlSettingsPropertyViewModel);
            }

            if (locationFrame == SingleSelectorLocationTable.DisplaySettings)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }

            if (locationFrame == SingleSelectorLocationTable.CommunicationSetting)
            {
                return Items.First(t => t is CommunicationSettingsViewModel);
            }
            // Frames not matched above are left to the base class.
            return base.LocateItem(locationFrame);
        }

        public override void OK()
        {
            // The current language's SN, the part's UniqueId and its Comment are passed to the
            // operation record text library update.
            var language = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
            var effectCount = OperationRecordDAL.UpdateOperationRecordTextLib(Model.UniqueId.ToString(),
                                                                              language.SN,
                                                                              Model.Comment);
            // The record update runs before the base confirm logic.
            base.OK();
        }
    }
}
