/*
 * Edits a NewAddressInfo address model. It conducts an always-present main edit part and two
 * optional children: an address-label selector and an index-address editor. It also keeps speed,
 * content, index-position and recipe state in step with the model. OnInitialize does the first
 * full pass in a fixed order. Speeds must be fetched before DoRefresh, and MainPart must be
 * resolved before DoRefresh binds it. Afterwards, property and child changes on the model go
 * through ModelOnPropertyChanged and ModelOnChildChanged to the matching Refresh methods. Locate
 * passes location requests to the child that owns the requested frame. The recipe methods flatten
 * a formula into one entry per data item and keep the model's RecipeAddress, RecipeDataId and
 * RecipePath pointing at one of those entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using Csla.Core;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Address.Editor;
using FenviDor.Models.HMI;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Formula;
using FenviDor.HMI.Formula;
using FenviDor.View;

using FenviDor.Locating;
using FenviDor.Project;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// All items activated through this conductor stay active together. After initialization, Items
    /// holds MainPart, plus the label selector and the index-address view while each exists.
    /// </summary>
    public class AddressViewModel : ConductorWithModel<object, NewAddressInfo>.Collection.AllActive,
        IHandle<AddressLabelSelectedMessage>, ILocator
    {
        /// <summary>
        /// Resolves a fresh child view model each time the label selector or index-address view is
        /// rebuilt, and MainPart once on first initialization.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// The subscription is made in OnInitialize and removed only when the view is deactivated
        /// with close set to true.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private AddressLabelSelectorViewModel _addressLabelSelectorView;
        /// <summary>
        /// Holds a Visibility enum name as text. RefreshAddressLabelSelectorView sets it to
        /// Visible, except in formula mode where it becomes Collapsed.
        /// </summary>
        private string _deviceLibAddressVisibility;
        /// <summary>
        /// Opposite of DeviceLibAddressVisibility: Collapsed by default and Visible only in formula
        /// mode.
        /// </summary>
        private string _recipeSelectionViewVisibility;

        /// <summary>
        /// The AddressLabel selector view.
        /// </summary>
        public AddressLabelSelectorViewModel AddressLabelSelectorView
        {
            get { return _addressLabelSelectorView; }
            set
            {
                if (value == _addressLabelSelectorView)
                {
                    return;
                }
                _addressLabelSelectorView = value;
                NotifyOfPropertyChange(() => AddressLabelSelectorView);
            }
        }

        public string DeviceLibAddressVisibility
        {
            get { return _deviceLibAddressVisibility; }
            set
            {
                if (value == _deviceLibAddressVisibility)
                {
                    return;
                }
                _deviceLibAddressVisibility = value;
                NotifyOfPropertyChange(() => DeviceLibAddressVisibility);
            }
        }

        public string RecipeSelectionViewVisibility
        {
            get { return _recipeSelectionViewVisibility; }
            set
            {
                if (value == _recipeSelectionViewVisibility)
                {
                    return;
                }
                _recipeSelectionViewVisibility = value;
                NotifyOfPropertyChange(() => RecipeSelectionViewVisibility);
            }
        }

        /// <summary>
        /// Resolved once in OnInitialize and kept for later initializations. DoRefresh rebinds its
        /// Model on every refresh.
        /// </summary>
        private MainPartViewModel _mainPart;


        /// <summary>
        /// The main edit view.
        /// </summary>
        public MainPartViewModel MainPart
        {
            get { return _mainPart; }
            private set
            {
                if (value == _mainPart)
                {
                    return;
                }
                _mainPart = value;
                NotifyOfPropertyChange(() => MainPart);
            }
        }

        private SmartAddressViewModel _indexAddressView;

        /// <summary>
        /// The index address view.
        /// </summary>
        public SmartAddressViewModel IndexAddressView
        {
            get { return _indexAddressView; }
            private set
            {
                if (value == _indexAddressView)
                {
                    return;
                }
                _indexAddressView = value;
                NotifyOfPropertyChange(() => IndexAddressView);
            }
        }

        /// <summary>
        /// Fetched in OnInitialize before the first refresh. RefreshSpeed reads its first entry, so
        /// it must hold at least one speed whenever speed is visible.
        /// </summary>
        private SpeedCollection _speeds;

        /// <summary>
        /// The available speeds.
        /// </summary>
        public SpeedCollection Speeds
        {
            get { return _speeds; }
            private set
            {
                if (value == _speeds)
                {
                    return;
                }
                _speeds = value;
                NotifyOfPropertyChange(() => Speeds);
            }
        }

        private bool _isSpeedVisible;

        /// <summary>
        /// Recomputed by CheckIsSpeedVisible in DoRefresh and RefreshSpeed. When it is false,
        /// RefreshSpeed clears Model.Speed.
        /// </summary>
        public bool IsSpeedVisible
        {
            get { return _isSpeedVisible; }
            private set
            {
                if (value == _isSpeedVisible)
                {
                    return;
                }
                _isSpeedVisible = value;
                NotifyOfPropertyChange(() => IsSpeedVisible);
            }
        }

        /// <summary>
        /// Fetched once in OnInitialize from Model.DataTypeCase. The refreshes that follow a model
        /// change do not fetch it again.
        /// </summary>
        private DataTypeCollection _dataTypes;

        /// <summary>
        /// Gets the data types that available for edit.
        /// </summary>
        [CanBeNull]
        public DataTypeCollection DataTypes
        {
            get { return _dataTypes; }
            set
            {
                if (value == _dataTypes)
                {
                    return;
                }
                _dataTypes = value;
                NotifyOfPropertyChange(() => DataTypes);
            }
        }

        /// <summary>
        /// Set by RefreshIsContentVisible. It is false only when the device's PLC is a tag device.
        /// </summary>
        private bool _isContentVisible;
        /// 绑定地址index时，是否显示数据类型
        public bool IsContentVisible
        {
            get { return _isContentVisible; }
            set
            {
                if (value == _isContentVisible)
                {
                    return;
                }
                _isContentVisible = value;
                NotifyOfPropertyChange(() => IsContentVisible);
            }
        }

        private bool _showIndexPositionList;
        /// 是否显示索引位置
        public bool ShowIndexPositionList
        {
            get { return _showIndexPositionList; }
            set
            {
                if (value == _showIndexPositionList)
                {
                    return;
                }
                _showIndexPositionList = value;
                NotifyOfPropertyChange(() => ShowIndexPositionList);
            }
        }


        /// <summary>
        /// Replaced by RefreshIndexPositionList whenever the tag name, main address or model is
        /// refreshed. Its count also decides ShowIndexPositionList.
        /// </summary>
        private IndexPositionCollection _indexPositionList;
        /// 索引位置列表
        public IndexPositionCollection IndexPositionList
        {
            get
            {
                return _indexPositionList;
            }
            set
            {
                if (value == _indexPositionList)
                {
                    return;
                }
                _indexPositionList = value;
                NotifyOfPropertyChange(() => IndexPositionList);
            }
        }

        /// 地址类型是否可以为
        /// true 就可编辑按钮高亮， false 不可编辑
        public bool IsitAvailable
        {
            // Evaluated on every read, and the evaluation can clear Model.UseIndex as a side
            // effect. Model_PropertyChanged re-raises it after any model property change, so
            // bindings re-run the check.
            get { return IsEnabledTag(); }
        }

        /// <summary>
        /// Unlike the other setters here, this one raises the change notification on every set,
        /// even when the value is unchanged.
        /// </summary>
        private bool _isDataTypeVisibility = true;
        /// <summary>
        /// 地址类型可编辑
        /// </summary>
        public bool IsDataTypeVisibility
        {
            get
            {
                return _isDataTypeVisibility;
            }
            set
            {
                _isDataTypeVisibility = value;
                NotifyOfPropertyChange(() => IsDataTypeVisibility);
            }
        }
        /// <summary>
        /// Copied into MainPart only in OnInitialize, so changing it later does not reach an
        /// already initialized main part.
        /// </summary>
        private bool _isWordAsBitVisibility = true;

        public bool IsWordAsBitVisibility
        {
            get
            {
                return _isWordAsBitVisibility;
            }
            set
            {
                if (value == _isWordAsBitVisibility) return;
                _isWordAsBitVisibility = value;
                NotifyOfPropertyChange(() => IsWordAsBitVisibility);
            }
        }



        /// <summary>
        /// Only stores the dependencies. Child views, speeds and subscriptions are set up later in
        /// OnInitialize.
        /// </summary>
        public AddressViewModel([NotNull] IDependencyResolver resolver, [NotNull] IEventAggregator eventAggregator)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            _resolver = resolver;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Hooked to the model in OnInitialize. Any model property change makes bindings re-read
        /// IsitAvailable.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsitAvailable);
        }


        /// <summary>
        /// 判断是否可用
        /// </summary>
        /// <returns></returns>
        private bool IsEnabledTag()
        {
            // Returns false when there is no model, or when the tag exists, an index position is
            // set and that position is invalid for the tag. Every other case returns true,
            // including a model with no Raw or no device.
            if (Model == null)
            {
                return false;
            }
            if (Model.Raw != null)
            {
                //获取当前控件地址
                if (Model.Raw.DeviceId != null && Model.Raw.DeviceId.HasValue)
                {
                    var deviceVariabletag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(Model.Raw?.TagName, Model.Raw.DeviceId.Value);
                    // -1 is the interim value RefreshIndexPositionList assigns while reloading, so
                    // validation is skipped during that step.
                    if (deviceVariabletag != null && Model.IndexPosition != -1)
                    {
                        bool isValid = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsIndexPositionValidForVariableTag(Model.Raw.DeviceId, Model.Raw?.TagName, Model.IndexPosition);
                        if (!isValid)
                        {
                            // Clearing UseIndex here raises the model's change events, so
                            // RefreshIndexAddressView removes the index view. IsitAvailable is
                            // then re-evaluated, but UseIndex is already false, so it is not set
                            // again.
                            if (Model.UseIndex)
                            {
                                //注意这的把UseIndex 设置为false, 因为tagname没有  而usenidex还为true，保存出来的数据没有用。 直接设置为false,如果跳转成功。
                                Model.UseIndex = false;
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Resolved only if absent, so a second initialization reuses the same main part
            // instance.
            if (MainPart == null)
            {
                MainPart = _resolver.Resolve<MainPartViewModel>();
            }
            MainPart.IsWordAsBitVisibility = IsWordAsBitVisibility;  //设置WordAsBit的窗口值
            Items.Add(MainPart);
            // Speeds is fetched before DoRefresh, because defaulting a label there runs
            // RefreshSpeed, which reads Speeds[0].
            Speeds = SpeedCollection.Fetch();
            DoRefresh();
            if (IsSpeedVisible)
            {
                // A visible speed with no value defaults to Normal here. Later refreshes default
                // it to the first entry of Speeds instead.
                if (!Model.Speed.HasValue)
                {
                    Model.Speed = SpeedType.Normal;
                }
            }
            // Runs after DoRefresh so it reads the DataTypeCase of the model that has just been
            // bound.
            DataTypes = DataTypeCollection.Fetch(Model.DataTypeCase);
            // Subscribing after the first refresh means AddressLabelSelectedMessage is handled
            // only once the child views exist.
            _eventAggregator.Subscribe(this);
            RefreshIsContentVisible();
            RefreshIndexPositionVisibility();
            LoadRecipeInfo();


            NotifyOfPropertyChange(() => IsitAvailable);
            // Removing before adding leaves exactly one handler on this model even if OnInitialize
            // runs more than once.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
        }


        /// <summary>
        /// A deactivation without close keeps the subscription, so the view still reacts to label
        /// messages while inactive.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                _eventAggregator.Unsubscribe(this);
            }
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Before initialization, MainPart and Speeds are not yet set up. Skipping DoRefresh then
        /// is what keeps this safe, and OnInitialize does the full refresh itself.
        /// </summary>
        protected override void OnModelChanged(NewAddressInfo oldModel, NewAddressInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            if (IsInitialized)
            {
                DoRefresh();
            }
        }

        /// <summary>
        /// The label selector is refreshed first because it may default AddressLabelId. The main
        /// part, speed visibility, index view and index positions then see the settled model. Speed
        /// visibility is recomputed here, but Speed is not defaulted.
        /// </summary>
        private void DoRefresh()
        {
            RefreshAddressLabelSelectorView();
            MainPart.Model = Model;    //设计器绑定地址时， model 赋值有问题
            IsSpeedVisible = CheckIsSpeedVisible();
            RefreshIndexAddressView();
            RefreshIndexPositionList();
        }

        /// <summary>
        /// IsLabelAddress and IsFormula both switch which source view is shown, so both rebuild the
        /// selector and re-evaluate speed. A changed label id only re-evaluates speed, and UseIndex
        /// only rebuilds the index-address view.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NewAddressInfo.IsLabelAddressProperty.Name)
            {
                RefreshAddressLabelSelectorView();
                RefreshSpeed();
            }

            if (e.PropertyName == NewAddressInfo.AddressLabelIdProperty.Name)
            {
                RefreshSpeed();
            }

            if (e.PropertyName == NewAddressInfo.UseIndexProperty.Name)
            {
                RefreshIndexAddressView();
            }

            if (e.PropertyName == NewAddressInfo.IsFormulaProperty.Name)
            {
                RefreshAddressLabelSelectorView();
                RefreshSpeed();
            }

        }

        /// <summary>
        /// Changes inside Raw arrive here. A new device or a replaced Raw re-evaluates speed,
        /// content and index-position visibility. A new tag name or main address reloads the index
        /// positions.
        /// </summary>
        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.DeviceIdProperty.Name
                    || e.PropertyChangedArgs.PropertyName == NewAddressInfo.RawProperty.Name)
                {
                    RefreshSpeed();
                    RefreshIsContentVisible();
                    RefreshIndexPositionVisibility();
                }
            }

            if (e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.TagNameProperty.Name
                    || e.PropertyChangedArgs.PropertyName == AddressRawInfo.MainAddressProperty.Name)
                {
                    RefreshIndexPositionList();
                }
            }
        }

        private void RefreshIsContentVisible()
        {
            // With no Raw, the content defaults to visible.
            if (Model?.Raw == null)
            {
                IsContentVisible = true;
                return;
            }
            // With Raw present but no DeviceId, the method returns without setting
            // IsContentVisible, so the previous value stays.
            if (Model.Raw.DeviceId != null)
            {
                var projectService = HmiServices.ProjectService.CurrentProject?.Services;
                var plcId = projectService?.DeviceService.GetPLCIdByDeviceId(Model.Raw.DeviceId.Value);
                if (plcId == null)
                {
                    IsContentVisible = true;
                    return;
                }
                // Example: a device whose PLC is a tag device hides the content. Any other PLC
                // shows it.
                IsContentVisible = !projectService.DeviceTagLibraryService.IsTagDevice(plcId.Value);
                return;
            }
            return;
        }

        private void RefreshIndexPositionVisibility()
        {
            // Reset first so every early return below leaves the list hidden.
            ShowIndexPositionList = false;

            if (Model.Raw?.DeviceId != null)
            {
                var projectService = HmiServices.ProjectService.CurrentProject?.Services;
                var plcId = projectService?.DeviceService.GetPLCIdByDeviceId(Model.Raw.DeviceId.Value);
                if (plcId == null)
                {
                    return;
                }

                // Shown only for a variable-tag PLC whose current IndexPositionList has at least
                // one entry. This uses the list as it is now, so RefreshIndexPositionList calls
                // this again after every fetch.
                ShowIndexPositionList = projectService.VariableTagLibraryService.IsVariableTagDevice(plcId.Value) &&
                    IndexPositionList?.Count > 0;
            }
        }

        private void RefreshSpeed()
        {
            // Hidden speed clears Model.Speed. A visible speed with no value takes the key of the
            // first entry in Speeds, and an existing value is kept.
            IsSpeedVisible = CheckIsSpeedVisible();
            if (!IsSpeedVisible)
            {
                Model.Speed = null;
                return;
            }
            if (Model.Speed == null)
            {
                Model.Speed = Speeds[0].Key;
            }
        }

        /// <summary>
        /// 刷新索引位置列表。
        /// </summary>
        private void RefreshIndexPositionList()
        {
            // Keeps the chosen position when the new list has entries and falls back to 0 when it
            // is empty. Example: position 3 with five fetched entries gives -1, then 3; position 3
            // with an empty list gives -1, then 0.
            if (Model?.Raw != null)
            {
                // 获取索引位置列表。
                IndexPositionList = IndexPositionCollection.Fetch(Model.Raw.TagName, Model.Raw.MainAddress, Model.Raw.DeviceId);
                RefreshIndexPositionVisibility();
                // 先保留原来选择的索引位置
                int indexPosition = Model.IndexPosition;
                // Passing through -1 makes the final assignment a real change even when the old
                // value comes back. -1 is also the value IsEnabledTag skips while this runs.
                Model.IndexPosition = -1;
                if (IndexPositionList.Count > 0)
                {
                    Model.IndexPosition = indexPosition;
                }
                else
                {
                    Model.IndexPosition = 0;
                }
            }
        }
        /// <summary>
        /// 判断是否显示速度
        /// </summary>
        /// <returns></returns>
        private bool CheckIsSpeedVisible()
        {
            // For a platform address the device comes from Raw.DeviceId. For a label address it
            // comes from the label's own address, and a null or empty label id hides speed.
            if (!Model.IsLabelAddress)
            {
                //平台地址
                return Model.Raw != null && CheckIsSpeedVisible(Model.Raw.DeviceId, Model.DeviceService);
            }

            if (Model.AddressLabelId == null || Model.AddressLabelId == Guid.Empty)
            {
                return false;
            }
            IAddressLabel addressLabel = Model.AddressLabelService.Labels.TryGetValue((Guid)Model.AddressLabelId);
            return addressLabel != null && CheckIsSpeedVisible(addressLabel.Address.DeviceId, Model.DeviceService);
        }

        /// <summary>
        /// Speed is visible only for a device found in the device service whose type is neither
        /// Undefined nor Recipe. A null id or an unknown device hides it.
        /// </summary>
        private static bool CheckIsSpeedVisible(Guid? deviceId, IReadonlyDeviceService deviceService)
        {
            if (deviceId == null)
            {
                return false;
            }
            IDevice device = deviceService.Devices.TryGetValue((Guid)deviceId);
            if (device == null)
            {
                return false;
            }

            return device.DeviceType != DeviceType.Undefined && device.DeviceType != DeviceType.Recipe;
        }

        /// <summary>
        /// Selectors broadcast this message to every subscriber. Comparing the model reference
        /// limits the refresh to the editor that owns the selected model.
        /// </summary>
        public void Handle(AddressLabelSelectedMessage message)
        {
            if (message.Model == this.Model)
            {
                RefreshSpeed();
            }
        }

        private void RefreshIndexAddressView()
        {
            // Each time UseIndex is true, a new SmartAddressViewModel is resolved, bound to
            // Model.IndexAddress and activated alongside the other children.
            if (Model.UseIndex)
            {
                var indexAddressView = _resolver.Resolve<SmartAddressViewModel>();
                indexAddressView.Model = Model.IndexAddress;
                ActivateItem(indexAddressView);
                IndexAddressView = indexAddressView;
            }
            else
            {
                // Turning UseIndex off closes the current index view and removes it from the
                // conductor before the reference is cleared.
                DeactivateItem(IndexAddressView, true);
                IndexAddressView = null;
            }
        }

        /// <summary>
        /// 刷新AddressLabel地址选择控件的显示。
        /// </summary>
        private void RefreshAddressLabelSelectorView()
        {
            // Both visibilities are reset to the non-formula defaults first, and only the formula
            // branch overrides them.
            RecipeSelectionViewVisibility = Visibility.Collapsed.ToString();
            DeviceLibAddressVisibility = Visibility.Visible.ToString();

            if (Model.IsLabelAddress)
            {
                // A label address gets a newly resolved selector bound to this model and its label
                // service, with IsMqttLabel set to false.
                var addressLabelView = _resolver.Resolve<AddressLabelSelectorViewModel>();
                addressLabelView.Model = Model;
                addressLabelView.AddressType = Model.AddressType;
                addressLabelView.AddressLabelService = Model.AddressLabelService;
                addressLabelView.IsMqttLabel = false;

                ActivateItem(addressLabelView);
                // When no label is chosen yet, the first available label is picked. Setting
                // AddressLabelId raises ModelOnPropertyChanged, which runs RefreshSpeed.
                if (!Model.AddressLabelId.HasValue)
                {
                    if (addressLabelView.AddressLabels?.Count > 0)
                    {
                        Model.AddressLabelId = addressLabelView.AddressLabels[0].Id;
                    }
                }
                AddressLabelSelectorView = addressLabelView;
            }
            else
            {
                if (Model.IsFormula)
                {
                    // Formula mode removes the selector and swaps the device-library input for the
                    // recipe selection view.
                    DeactivateItem(AddressLabelSelectorView, true);
                    AddressLabelSelectorView = null;
                    RecipeSelectionViewVisibility = Visibility.Visible.ToString();
                    DeviceLibAddressVisibility = Visibility.Collapsed.ToString();
                }
                else
                {
                    DeactivateItem(AddressLabelSelectorView, true);
                    AddressLabelSelectorView = null;
                }
            }

        }
        /// <summary>
        /// The next frame on the context picks the child. An AddressLabel frame is left on the
        /// context for the selector. An AddressReference frame is removed before the index view
        /// gets the context. Any other frame goes to MainPart. The chosen child must exist at that
        /// point.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            var identityLocationFrame = locatingContext.Peek<IdentityLocationFrame>();

            if (identityLocationFrame == AddressLocationTable.AddressLabel)
            {
                return AddressLabelSelectorView.Locate(locatingContext, token, errorCallback);
            }
            if (identityLocationFrame == AddressLocationTable.AddressReference)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                return IndexAddressView.Locate(locatingContext, token, errorCallback);
            }
            return MainPart.Locate(locatingContext, token, errorCallback);
        }

        /// <summary>
        /// AddressLabels的值改变时，isFormula的值改变
        /// </summary>
        public void IsLabelAddressChecked()
        {
            // Keeps label mode and formula mode mutually exclusive. Clearing IsFormula raises
            // ModelOnPropertyChanged, which rebuilds the selector and speed.
            if (Model.IsLabelAddress && Model.IsFormula)
            {
                Model.IsFormula = false;
            }
        }
        /// <summary>
        /// isFormula的值改变时，AddressLabels的值改变
        /// </summary>
        public void IsFormulaChecked()
        {
            // Mirror of IsLabelAddressChecked: turning on formula mode clears label mode, which
            // triggers the same refresh.
            if (Model.IsFormula && Model.IsLabelAddress)
            {
                Model.IsLabelAddress = false;
            }
        }

        /// <summary>
        /// 配方包列表
        /// </summary>
        private FormulaCollection _recipeInfos;

        /// <summary>
        /// Holds all formulas in the project's formula library and is assigned by LoadRecipeInfo.
        /// </summary>
        public FormulaCollection RecipeInfos
        {
            get { return _recipeInfos; }
            private set
            {
                if (value == _recipeInfos)
                    return;
                _recipeInfos = value;
                NotifyOfPropertyChange(() => RecipeInfos);
            }
        }

        /// <summary>
        /// 配方数据列表
        /// </summary>
        private List<RecipeDataInfo> _formulaDataInfos;

        /// <summary>
        /// Holds one entry per recipe data item, with each data-group element as its own entry.
        /// Entries are matched to the model by RecipePath.
        /// </summary>
        public List<RecipeDataInfo> FormulaDataInfos
        {
            get { return _formulaDataInfos; }
            set
            {
                if (value == _formulaDataInfos)
                    return;
                _formulaDataInfos = value;
                NotifyOfPropertyChange(() => FormulaDataInfos);

            }
        }


        /// <summary>
        /// 配方ID
        /// </summary>
        private Guid _recipeId;

        public Guid RecipeId
        {
            get { return _recipeId; }
            private set
            {
                if (value == _recipeId) return;
                _recipeId = value;
                NotifyOfPropertyChange(() => RecipeId);
            }
        }


        private void LoadRecipeInfo()
        {
            // If Model.RecipeId is empty, the first formula is selected. That formula is looked up
            // and its data items are flattened into FormulaDataInfos. The model's recipe selection
            // is then kept if its path still exists, or moved to the first entry. If no formula is
            // found, FormulaDataInfos keeps its previous content.
            var formulaservice = HmiServices.ProjectService.CurrentProject.Services.FormulaService;

            RecipeInfos = FsProjectService.CurrentProject.FormulaLib.Formulas;  /// 所有配方包

            if (Model.RecipeId == Guid.Empty)
            {
                if (RecipeInfos.Count > 0)
                {
                    Model.RecipeId = (RecipeInfos.FirstOrDefault()).Id;
                }
            }
            this.NotifyOfPropertyChange("RecipeInfos");

            // Parsing the Guid's own text yields the same Guid.
            var formulaItem = formulaservice.GetFormula(Guid.Parse(Model.RecipeId.ToString()));
            if (formulaItem != null)
            {
                if (formulaItem.DataProperty.FormulaDataInfos is FormulaDataInfoCollection)
                {
                    FormulaDataInfos = new List<RecipeDataInfo>();
                    // When the formula's DisContinNumber is 1, register names come from its
                    // CommandOperationAddress plus an offset. Otherwise each attribute's own
                    // address is used.
                    int DisContinNumber = 0;
                    AddressInfo commandOperationAddress = AddressInfo.CreateAsChild();
                    if (formulaItem.DataProperty is FormulaDataPropertyInfo)
                    {
                        var formulaDataPropertyInfo = formulaItem.DataProperty as FormulaDataPropertyInfo;
                        DisContinNumber = formulaDataPropertyInfo.DisContinNumber;
                        if (DisContinNumber == 1)
                        {
                            commandOperationAddress = formulaDataPropertyInfo.CommandOperationAddress;
                        }
                    }

                    // sernumber is a 1-based running count over all entries. Stringk plus
                    // GroNumber gives each entry's AddressRawNumber, which is the previous entry's
                    // raw number plus the previous entry's string length.
                    int sernumber = 0;
                    int GroNumber = 0;
                    int Stringk = 0;
                    foreach (var item in formulaItem.DataProperty.FormulaDataInfos)
                    {
                        if (item is FormulaDataInfo attribute)
                        {
                            if (attribute.IsDataGroup)
                            {
                                // Example: a plain item with StringLength 4, then a group with
                                // StringLength 2 and GroupLength 3. The raw numbers come out as 0,
                                // 4, 6 and 8, and the recipe addresses end in 0 to 3.
                                int stringLen = attribute.StringLength * attribute.GroupLength;

                                for (int i = 0; i < item.GroupLength; i++)
                                {
                                    sernumber++;
                                    RecipeDataInfo recipeDataInfo = new RecipeDataInfo();
                                    recipeDataInfo.Id = attribute.Id;
                                    // Including the running sernumber makes each key unique across
                                    // the whole list, even when one group id repeats for each
                                    // element.
                                    recipeDataInfo.UnionKey = attribute.Id.ToString() + "_" + i + "_" + sernumber; //唯一Key值，一般构成形式为：id_index
                                    recipeDataInfo.AdressNum = attribute.AdressNum;
                                    recipeDataInfo.SerialNumber = sernumber;
                                    recipeDataInfo.Name = attribute.Name + string.Format("[{0}]", i);
                                    recipeDataInfo.DisContinNumber = attribute.DisContinNumber;
                                    recipeDataInfo.IndexAddress = string.Format("{0}_{1}_{2}", attribute.IndexAddress, i, Stringk + GroNumber);
                                    // The recipe address index is zero-based, so the first entry
                                    // ends in _0.
                                    recipeDataInfo.RecipeAddress = string.Format("RPWI_{0}_{1}", formulaItem.DataProperty.FormulaName, sernumber - 1);
                                    recipeDataInfo.RecipePath = string.Format("{0}_{1}_{2}", attribute.Id, i, Stringk + GroNumber);
                                    recipeDataInfo.IsDataGroup = true;
                                    recipeDataInfo.AddressRawNumber = Stringk + GroNumber;
                                    Stringk = stringLen / attribute.GroupLength;
                                    GroNumber = recipeDataInfo.AddressRawNumber;
                                    if (DisContinNumber == 0)
                                    {
                                        // Element i of a group names the register i places past
                                        // the attribute's own address.
                                        recipeDataInfo.AddressName = attribute.Address.GetRegAbbreviation(Convert.ToUInt32(i));
                                    }
                                    else
                                    {
                                        // Example: with AdressNum 10 and a two-word data type,
                                        // element 2 names offset 10 + 2 × 2 = 14 from the command
                                        // address.
                                        recipeDataInfo.AddressName = commandOperationAddress.GetRegAbbreviation(Convert.ToUInt32(attribute.AdressNum + (attribute.DataType.GetWordCount()) * i));
                                    }
                                    recipeDataInfo.DataType = attribute.DataType;
                                    FormulaDataInfos.Add(recipeDataInfo);
                                }
                            }
                            else
                            {
                                sernumber++;
                                RecipeDataInfo re = new RecipeDataInfo();
                                re.SerialNumber = sernumber;
                                re.Id = attribute.Id;
                                re.UnionKey = attribute.Id.ToString() + "_" + sernumber;
                                re.AdressNum = attribute.AdressNum;
                                re.Name = attribute.Name;
                                re.DisContinNumber = attribute.DisContinNumber;
                                re.IndexAddress = string.Format("{0}_{1}", attribute.IndexAddress, Stringk + GroNumber);
                                re.RecipeAddress = string.Format("RPWI_{0}_{1}", formulaItem.DataProperty.FormulaName, sernumber - 1);
                                re.DataType = attribute.DataType;
                                re.IsDataGroup = false;
                                re.RecipePath = string.Format("{0}_{1}", attribute.Id, Stringk + GroNumber);
                                re.AddressRawNumber = Stringk + GroNumber;
                                Stringk = attribute.StringLength;
                                GroNumber = re.AddressRawNumber;
                                if (DisContinNumber == 0)
                                {
                                    // A plain item uses its address with no offset. With
                                    // discontinuous addressing it uses the attribute's stored
                                    // AddressName instead.
                                    re.AddressName = attribute.Address.GetRegAbbreviation(0);
                                }
                                else
                                {
                                    re.AddressName = attribute.AddressName;
                                }
                                FormulaDataInfos.Add(re);
                            }
                        }
                    }
                }

                // An empty RecipePath takes the first entry. A path with no matching entry also
                // falls back to the first entry. A matching path keeps its entry and refreshes its
                // address and id.
                if (string.IsNullOrEmpty(Model.RecipePath))
                {
                    if (FormulaDataInfos.Count > 0)
                    {
                        Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress; //索引地址
                        Model.RecipeDataId = FormulaDataInfos.FirstOrDefault().Id;
                        Model.RecipePath = FormulaDataInfos.FirstOrDefault().RecipePath;
                    }
                }
                else
                {
                    var item = FormulaDataInfos.FirstOrDefault(x => x.RecipePath == Model.RecipePath);
                    if (item == null)
                    {
                        if (FormulaDataInfos.Count > 0)
                        {
                            Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress;//索引地址
                            Model.RecipeDataId = FormulaDataInfos.FirstOrDefault().Id;
                            Model.RecipePath = FormulaDataInfos.FirstOrDefault().RecipePath;
                        }
                    }
                    else
                    {
                        Model.RecipeAddress = item.IndexAddress;//索引地址
                        Model.RecipeDataId = item.Id;
                        Model.RecipePath = item.RecipePath;
                    }
                }
                // Raised on this view model under the member names, so bindings to these names
                // re-read after the selection is rewritten.
                NotifyOfPropertyChange(() => FormulaDataInfos);
                NotifyOfPropertyChange(() => Model.RecipeAddress);
                NotifyOfPropertyChange(() => Model.RecipePath);
            }
        }

        /// <summary>
        /// Holds the selection passed to the most recent recipe dialog.
        /// </summary>
        private RecipeSelectionInfo recipeSelection { get; set; }  //配方选择的模型

        /// <summary>
        /// 点击打开配方页面
        /// </summary>
        public void OpenRecipe()
        {
            // The current recipe selection is copied into a new RecipeSelectionInfo and shown in a
            // modal dialog. Only a true result copies the chosen data type and recipe fields back,
            // so cancelling leaves the model unchanged.
            recipeSelection = new RecipeSelectionInfo();

            var service = IoC.Get<IWindowManager>();
            recipeSelection.RecipeId = Model.RecipeId; //配方包ID
            recipeSelection.RecipeAddress = Model.RecipeAddress; //配方包的配方地址

            recipeSelection.RecipeIdDataId = Model.RecipeDataId; //当前选择的对应的配方数据的ID
            recipeSelection.RecipePath = Model.RecipePath;
            RecipeSelectionViewModel dialog = new RecipeSelectionViewModel(recipeSelection);

            var result = service.ShowDialog(dialog, null, WindowManagerSettings.DefaultShowDialogSettings);

            if (result == true)
            {
                Model.DataType = dialog.Model.DataType;
                Model.RecipeId = dialog.Model.RecipeId;
                Model.RecipeAddress = dialog.Model.RecipeAddress;
                Model.RecipeDataId = dialog.Model.RecipeIdDataId;
                Model.RecipePath = dialog.Model.RecipePath;
            }
        }

        /// <summary>
        /// 配方包修改时，配方值时间发生改变
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateRecipesCheck(object obj)
        {
            // Only a FormulaInfo argument changes the selection. Any other value just re-raises
            // the two notifications at the end.
            var value = obj as FormulaInfo;
            if (value != null)
            {
                Model.RecipeId = value.Id;
                LoadRecipeInfo();
                NotifyOfPropertyChange(() => FormulaDataInfos);

                // The matching entry is looked up before RecipePath is blanked. Blanking and
                // restoring it forces a change notification even when the path is the same.
                var item = FormulaDataInfos.FirstOrDefault(x => x.RecipePath == Model.RecipePath);
                var temp = Model.RecipePath;
                Model.RecipePath = "";
                Model.RecipePath = temp;

                if (item == null)           //没有找到 默认第一个
                {
                    if (FormulaDataInfos.FirstOrDefault() != null)
                    {
                        Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress; //索引地址
                        Model.RecipeDataId = FormulaDataInfos.FirstOrDefault().Id;
                        Model.RecipePath = FormulaDataInfos.FirstOrDefault().RecipePath;
                    }
                }
                else
                {
                    Model.RecipeAddress = item.IndexAddress;//索引地址
                    Model.RecipeDataId = item.Id;
                    Model.RecipePath = item.RecipePath;
                }
            }
            NotifyOfPropertyChange(() => Model.RecipeAddress);
            NotifyOfPropertyChange(() => Model.RecipePath);
        }

        /// <summary>
        /// 配方值的改变
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateRecipeAddress(object obj)
        {
            // Only in formula mode, and only with a non-empty list, the data type, data id and
            // address are synced from the entry matching RecipePath. No match leaves the model
            // unchanged, and the argument is not read.
            if (FormulaDataInfos.FirstOrDefault() != null && Model.IsFormula)
            {
                var Item = FormulaDataInfos.FirstOrDefault(x => x.RecipePath == Model.RecipePath);
                if (Item != null)
                {
                    Model.DataType = Item.DataType;
                    Model.RecipeDataId = Item.Id;
                    Model.RecipeAddress = Item.IndexAddress;
                }
            }

            NotifyOfPropertyChange(() => FormulaDataInfos);
            NotifyOfPropertyChange(() => Model.RecipeAddress);
            NotifyOfPropertyChange(() => Model.RecipePath);
        }

    }
}
