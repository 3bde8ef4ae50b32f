/*
 * Builds the tabbed property editor for a switch-change component. The constructor adds child
 * screens to Items for the normal, bit, word, appearance, dynamic graph, operation, communication
 * and display settings, and records some of them in _modelViewList so that ItemsShow can switch
 * the bit and word screens on and off by SwitchChangeType. While the view is open, handlers on
 * SwitchChangeNormalInfo re-run ItemsShow, refresh the text library of the active screen and pass
 * the read word address data type to the word screen. OK can resize the component before it saves
 * the operation-record text, and LocateItem maps location frames to child screens.
 */
using FenviDor.Components.Parts.SwitchPart;
using ICSharpCode.Core;
using System;
using System.Linq;
using FenviDor.Hmi.Services;
using System.Collections.Generic;
using Caliburn.Micro;
using FenviDor.Components.Parts;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using System.ComponentModel;
using FenviDor.Components.Text;
using FenviDor.DAL;
using FenviDor.View;
using FenviDor.Hmi.Project;
using Csla.Core;
using FenviDor.Locating;
using FenviDor.HMIConfiguration;
using System.Windows;
using Torvoto;
using Torvoto.Core;
using Torvoto.Annotations;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [ImmutableKey("SwitchChangeView")]
    public class SwitchChangeViewModel : ComponentConductorBase<SwitchChangeInfo>
    {
        public bool AutoShowFirstSwitchActionSetting
        {
            get;
            set;
        }

        void ShowViewModel(Type vmType, bool show)
        {
            // Matching uses the exact runtime type, so a subclass is not found; if no recorded
            // screen has that type, nothing changes.
            var vm = _modelViewList.FirstOrDefault(o => o.GetType() == vmType);
            if (vm == null)
            {
                return;
            }
            // The visibility flag is set by reflection, so vmType must expose a public settable
            // IsVisible of type bool; if the property is absent, GetProperty returns null and the
            // call throws.
            vmType.GetProperty("IsVisible").SetValue(vm, show, null);
        }

        void ShowSwitchChangeBitPropertyView(bool show)
        {
            ShowViewModel(typeof(SwitchChangeBitViewModel), show);
        }

        void ShowSwitchChangeWordPropertyView(bool show)
        {
            ShowViewModel(typeof(SwitchChangeWordViewModel), show);
        }

        void ShowControlSettingPropertyView(bool show)
        {
             ShowViewModel(typeof(ControlSettingsPropertyViewModel), show);
        }

        /// <summary>
        /// 组按键模型
        /// </summary>
        [NotNull]
        public GraphPropertyViewModel GraphPropertyViewModel
        {
            get { return _graphPropertyViewModel; }
        }

        /// <summary>
        /// Uses the project that is current in HmiServices when no project is given.
        /// </summary>
        public SwitchChangeViewModel(SwitchChangeInfo item) : this(item, HmiServices.ProjectService.CurrentProject)
        {
        }

        private readonly List<IScreen> _modelViewList = new List<IScreen>();//动态按键在样式改变后要显示哪些视图设置
        /// <summary>
        /// 钮子元件类型的item
        /// </summary>
        /// <param name="item"></param>
        public SwitchChangeViewModel(SwitchChangeInfo item, [NotNull] IHmiProject project)
            : base(item)
        {
            // The project is required because OK reads its language and text-library services.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            _project = project;
            //_itemList等价于Items，只是为了方便书写
            var _itemList = Items;

            #region 基本设置

            //正常开关设置
            _itemList.Add(new SwitchChangeNormalViewModel(Model.SwitchChangeNormalInfo));
            // Last() is the screen added on the line above, so the list records exactly that
            // screen.
            _modelViewList.Add(_itemList.Last());

            //钮子按钮 Bit位点局部视图
            _bitVm = new SwitchChangeBitViewModel(Model.SwitchChangeBitInfo);
            _itemList.Add(_bitVm);
            _modelViewList.Add(_itemList.Last());

            //钮子按钮 Word位点局部视图
            _wordVm = new SwitchChangeWordViewModel(Model.SwitchChangeWordInfo, Model.SwitchChangeNormalInfo.ReadWordAddress.DataType);
            _itemList.Add(_wordVm);
            _modelViewList.Add(_itemList.Last());
            #endregion

            #region 外观设置
             _graphPropertyViewModel = new GraphPropertyViewModel(
                Model.GraphProperty,
                new GraphPropertyViewNew(),
                false);

            // The appearance screen goes into Items but not into _modelViewList, so ShowViewModel
            // can never hide it.
            _itemList.Add(_graphPropertyViewModel);//添加 组按钮
            _itemList.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            _modelViewList.Add(_itemList.Last());

            #endregion

            #region 行为设置
            //启用操作设置
            _itemList.Add(new ControlSettingsPropertyViewModel(Model.ControlSettingsProperty, ControlSettings.All));//操作设置
            //通讯设置
            _itemList.Add(new CommunicationSettingsViewModel(Model.CommunicationSettings));
            //显示设置
            _itemList.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings,false));//显示设置
            #endregion

            // Runs once at construction so that the first display already matches the stored
            // switch type, before any change event arrives.
            InitDisplaySettingView();
        }

        /// <summary>
        /// 在窗体加载的时候调用ItemsShow方法
        /// </summary>
        void InitDisplaySettingView()
        {
            ItemsShow();
        }


        /// <summary>
        /// Any property change on the normal info triggers this, not only a type change, so the
        /// visibility and text library are re-applied often.
        /// </summary>
        private void SwitchChangeNormalInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemsShow();
            //初始化多语言
            if (Model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
            {
                _bitVm.AdjustTextLib();
            }

            if (Model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
            {
                _wordVm.AdjustTextLib();
            }
        }
        /// <summary>
        /// 控制显示某些视图
        /// </summary>
        void ItemsShow()
        {
            // Bit shows the bit screen and hides the word screen; every other type, Word included,
            // does the reverse.
            if (Model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
            {
                ShowSwitchChangeBitPropertyView(true);
                ShowControlSettingPropertyView(true);
                ShowSwitchChangeWordPropertyView(false);
                ShowControlSettingPropertyView(false);
            }
            else
            {
                ShowSwitchChangeBitPropertyView(false);
                ShowControlSettingPropertyView(false);
                ShowSwitchChangeWordPropertyView(true);
                ShowControlSettingPropertyView(true);
            }
        }

        void SwitchChangeNormalInfoChildChanged(object sender, ChildChangedEventArgs e)
        {
            // The data type is pushed only when the type is Word, because only the word screen
            // uses it.
            if (Model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
            {
                _wordVm.AddressDataType = Model.SwitchChangeNormalInfo.ReadWordAddress.DataType;
            }
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.Name}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handlers live only while the view is open and are removed in OnViewClosed in the
            // same pairing.
            Model.SwitchChangeNormalInfo.PropertyChanged += SwitchChangeNormalInfoPropertyChanged;
            Model.SwitchChangeNormalInfo.ChildChanged += SwitchChangeNormalInfoChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.SwitchChangeNormalInfo.PropertyChanged -= SwitchChangeNormalInfoPropertyChanged;
            Model.SwitchChangeNormalInfo.ChildChanged -= SwitchChangeNormalInfoChildChanged;
        }

        public override void OK()
        {
            // Sizing happens only when this flag is set; otherwise the stored position is kept as
            // it is.
            if (AutoShowFirstSwitchActionSetting)
            {
                var sizeLimit = ComponentSizeLimtFactory.CreateForSwitchChange(Model.GetTextModel(), _project.Services.LanguageConfigurationService, _project.Services.TextLibraryService);

                // Each side is the text minimum plus 20, but never below 50: a MinWidth of 24
                // gives 44, which is raised to 50, while 60 gives 80.
                double width = sizeLimit.MinWidth + 20;
                if (width < 50)
                {
                    width = 50;
                }
                double height = sizeLimit.MinHeight + 20;
                if (height < 50)
                {
                    height = 50;
                }
                Model.DisplaySettings.Position.Width = width;
                Model.DisplaySettings.Position.Height = height;
            }
            // The comment is saved against the component's unique id under the current language SN
            // before base.OK runs.
            var currentLanguageInfo=AppService.Invoke<FenviDor.HMI.LanguageInfo>("GetCurrentLanguageInfo");
            OperationRecordDAL.UpdateOperationRecordTextLib(Model.UniqueId.ToString(), currentLanguageInfo.SN, Model.Comment);
            base.OK();
        }

        protected override object CreateView()
        {
            return new ConductorBaseView(false, new Thickness(8), null, false);
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each branch's First finds a screen because the constructor adds one of every type;
            // frames not listed here fall through to the base class.
            if (locationFrame == SwitchChangeLocationTable.SwitchChangeNormalInfo)
            {
                return Items.First(t => t is SwitchChangeNormalViewModel);

            }
            else if (locationFrame == SwitchChangeLocationTable.SwitchChangeBitInfo)
            {
                return Items.First(t => t is SwitchChangeBitViewModel);

            }
            else if (locationFrame == SwitchChangeLocationTable.SwitchChangeWordInfo)
            {
                return Items.First(t => t is SwitchChangeWordViewModel);

            }
            else if (locationFrame == SwitchChangeLocationTable.GraphProperty)
            {
                return Items.First(t => t is GraphPropertyViewModel);
            }
            else if (locationFrame == SwitchChangeLocationTable.ControlSettingsProperty)
            {
                return Items.First(t => t is ControlSettingsPropertyViewModel);
            }
            else if (locationFrame == SwitchChangeLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            else if (locationFrame == SwitchChangeLocationTable.DisplaySettings)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            else if (locationFrame == SwitchChangeLocationTable.CommunicationSetting)
            {
                return Items.First(t => t is CommunicationSettingsViewModel);
            }
            return base.LocateItem(locationFrame);
        }
        /// <summary>
        /// Set once in the constructor; _bitVm and _wordVm are kept so the change handlers can
        /// reach those screens directly.
        /// </summary>
        private readonly IHmiProject _project;
        private readonly SwitchChangeBitViewModel _bitVm;
        private readonly SwitchChangeWordViewModel _wordVm;
        private readonly GraphPropertyViewModel _graphPropertyViewModel;
    }
}
