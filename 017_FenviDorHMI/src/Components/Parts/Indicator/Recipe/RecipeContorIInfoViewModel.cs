/*
 * Edits a recipe-bound indicator. It maps a Model of type RecipeIndicatorInfo onto child view
 * models for the operating address, invalid-input handling, word statuses and bit statuses, and
 * activates them as children of an all-active conductor. OnInitialize builds those children, and
 * LoadRecipeInfo then flattens the selected formula's data items into FormulaDataInfos. The chosen
 * RecipeAddress is written into Model.Address and its Raw part, together with the recipe device,
 * the data type and a formula register key. ModelOnPropertyChanged repeats that address mapping
 * when RecipeAddress changes, while OpenRecipe and UpdateRecipesCheck switch the recipe and reload
 * the list. Locate routes a location request to a freshly resolved child view model, chosen by the
 * frames it dequeues.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ContinuousLinq;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.Indicator.Bit;
using FenviDor.Hmi.Components.Parts.Indicator.Word;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator.Recipe
{
    /// <summary>
    /// 配方指示器的逻辑层
    /// </summary>
    public class RecipeContorIInfoViewModel : View.ConductorWithModel<object, RecipeIndicatorInfo>.Collection.AllActive, ILocator
    {
        /// <summary>
        /// Creates every child view model and status item. It is kept for the object's lifetime
        /// because children are resolved again on selection and in Locate.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Used only to publish TagStatusCountChangedMessage when the status count changes.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// 实际操作地址绑定对象
        /// </summary>
        private SmartAddressViewModel _addressView;

        /// <summary>
        /// 异常提示绑定对象
        /// </summary>
        private InvalidInputViewModel _invalidInputView;
        /// <summary>
        /// 字状态集合绑定对象
        /// </summary>
        private ReadOnlyContinuousCollection<WordStatusItem> _wordStatusCollection;
        /// <summary>
        /// 位状态集合绑定对象
        /// </summary>
        private ReadOnlyContinuousCollection<BitStatusViewModel> _bitStatusCollection;
        /// <summary>
        /// 当前字状态
        /// </summary>
        private WordStatusItem _selectedStatus;
        /// <summary>
        /// 字状态绑定对象
        /// </summary>
        private WordStatusViewModel _statusView;
        /// <summary>
        /// 状态个数
        /// </summary>
        private int _statusCount;
        /// <summary>
        /// 字状态组件是否可见
        /// </summary>
        private Visibility _visStatusView;
        /// <summary>
        /// 位状态组件是否可见
        /// </summary>
        private Visibility _conditionView;
        /// <summary>
        /// 位状态当前记录
        /// </summary>
        private BitStatusViewModel _currentItem;


        /// <summary>
        /// 实际操作地址绑定对象
        /// </summary>
        [NotNullAttribute]
        public SmartAddressViewModel AddressView
        {
            get { return _addressView; }
            private set
            {
                // The same-reference check skips a needless change notification. The other
                // property setters below follow this pattern.
                if (value == _addressView)
                {
                    return;
                }
                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }
        /// <summary>
        /// 异常提示绑定对象
        /// </summary>
        public InvalidInputViewModel InvalidInputView
        {
            get { return _invalidInputView; }
            private set
            {
                if (value == _invalidInputView)
                {
                    return;
                }
                _invalidInputView = value;
                NotifyOfPropertyChange(() => InvalidInputView);
            }
        }
        /// <summary>
        /// 字状态集合绑定对象
        /// </summary>
        public ReadOnlyContinuousCollection<WordStatusItem> WordStatusCollection
        {
            get { return _wordStatusCollection; }
            private set
            {
                if (value == _wordStatusCollection)
                {
                    return;
                }
                _wordStatusCollection = value;
                NotifyOfPropertyChange(() => WordStatusCollection);
            }
        }
        /// <summary>
        /// 位状态集合绑定对象
        /// </summary>
        public ReadOnlyContinuousCollection<BitStatusViewModel> BitStatusCollection
        {
            get { return _bitStatusCollection; }
            private set
            {
                if (value == _bitStatusCollection)
                {
                    return;
                }
                _bitStatusCollection = value;
                NotifyOfPropertyChange(() => BitStatusCollection);
            }
        }
        /// <summary>
        /// 当前字状态
        /// </summary>
        public WordStatusItem SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                if (value == _selectedStatus)
                {
                    return;
                }
                // The field is stored before the IsInitialized check. A selection made before
                // initialization is therefore kept, but it builds no StatusView.
                _selectedStatus = value;
                if (IsInitialized)
                {
                    // A non-null item that is not in error shows its Model in StatusView. The view
                    // is created and activated only once, and after that only its Model is
                    // swapped. A null item or an item in error removes the view.
                    if (value != null && !value.IsError)
                    {
                        if (StatusView == null)
                        {
                            StatusView = _resolver.Resolve<WordStatusViewModel>();
                            StatusView.Model = value.Model;
                            ActivateItem(StatusView);
                        }
                        else
                        {
                            StatusView.Model = value.Model;
                        }
                    }
                    else
                    {
                        // Passing true asks the conductor to close the view, not just deactivate
                        // it, so a new one is resolved the next time a valid item is selected.
                        DeactivateItem(StatusView, true);
                        StatusView = null;
                    }
                }
                NotifyOfPropertyChange(() => SelectedStatus);
            }
        }
        /// <summary>
        /// 字状态绑定对象
        /// </summary>
        public WordStatusViewModel StatusView
        {
            get { return _statusView; }
            private set
            {
                if (value == _statusView)
                {
                    return;
                }
                _statusView = value;
                NotifyOfPropertyChange(() => StatusView);
            }
        }
        /// <summary>
        /// 状态个数
        /// </summary>
        public int StatusCount
        {
            get { return _statusCount; }
            set
            {
                if (value == _statusCount)
                {
                    return;
                }
                _statusCount = value;
                // The model list is resized before listeners hear of the change, so bound views
                // see the new item count together with the new value.
                OnStatusCountChanged();
                NotifyOfPropertyChange(() => StatusCount);
            }
        }
        /// <summary>
        /// 字状态组件是否可见
        /// </summary>
        public Visibility VisStatusView
        {
            get { return _visStatusView; }
            set
            {
                if (value == _visStatusView)
                {
                    return;
                }
                _visStatusView = value;
                NotifyOfPropertyChange(() => VisStatusView);
            }
        }
        /// <summary>
        /// 位状态组件是否可见
        /// </summary>
        public Visibility ConditionView
        {
            get { return _conditionView; }
            set
            {
                if (value == _conditionView)
                {
                    return;
                }
                _conditionView = value;
                NotifyOfPropertyChange(() => ConditionView);
            }
        }
        /// <summary>
        /// 位状态当前记录
        /// </summary>
        public BitStatusViewModel CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (value == _currentItem)
                {
                    return;
                }
                _currentItem = value;
                NotifyOfPropertyChange(() => CurrentItem);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecipeContorIInfoViewModel"/> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <param name="eventAggregator"></param>
        public RecipeContorIInfoViewModel(
            [NotNullAttribute] IDependencyResolver resolver,
            [NotNullAttribute] IEventAggregator eventAggregator)
        {
            // Both dependencies are required. Null is rejected here at construction, not at first
            // use in OnInitialize.
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            _resolver = resolver;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Override this to add custom initialization for when the item is activated. Requires base call.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Both panels start visible. The data-type check at the end of this method then
            // collapses one of them.
            VisStatusView = Visibility.Visible;
            ConditionView = Visibility.Visible;

            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            // The address kind is cleared before the address view binds to it. The recipe-specific
            // address fields are filled in further down this method.
            Model.Address.DataTypeCase = DataTypeCase.None;
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);

            InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
            InvalidInputView.Model = Model.InvalidInput;
            ActivateItem(InvalidInputView);

            // One extra item, initialized with no info and no address, is appended after the items
            // built from Model.WordStatusList. WordStatusCollection therefore has one more entry
            // than the list, which matches the StatusCount + 1 that OnStatusCountChanged
            // publishes.
            var collection = new ObservableCollection<WordStatusItem>
            {
                _resolver.Resolve<WordStatusItem>().Initialize(null,null)
            };
            // ContinuousLinq Select and Concat produce a read-only collection that follows later
            // additions and removals on WordStatusList. OnStatusCountChanged therefore only has to
            // edit the model list.
            WordStatusCollection = Model.WordStatusList.Select(t =>CreateWordStatusItem(t))
                                        .Concat(collection.AsReadOnly());
            // Because of the appended item the count is at least 1, so the first entry is selected
            // when nothing has been selected yet.
            if (WordStatusCollection.Count > 0 && SelectedStatus == null)
            {
                SelectedStatus = WordStatusCollection[0];
            }
            // Assigning the current list size lets OnStatusCountChanged find no difference, so
            // nothing is added, removed or published. When the list is empty, the setter returns
            // early because the field is already 0.
            StatusCount = Model.WordStatusList.Count;

            // Each bit status model is wrapped in a new BitStatusViewModel. The first one becomes
            // CurrentItem when any exist.
            BitStatusCollection = Model.BitStatusList.Select(t => new BitStatusViewModel(t));
            if (BitStatusCollection.Count > 0)
            {
                CurrentItem = BitStatusCollection[0];
            }

            // The handler is attached before the recipe address is written into
            // AddressView.Description further down.
            AddressView.DescriptionChanged += AddressViewOnDescriptionChanged;
            //初始化时绑定配方数据
            LoadRecipeInfo();

            Model.Address.IsFormula = true;
            // FormulaDataInfos has just been filled by LoadRecipeInfo. The entry whose
            // IndexAddress equals RecipeAddress supplies the data type; when none matches,
            // Model.DataType keeps its current value.
            var curr = FormulaDataInfos.FirstOrDefault(x => x.IndexAddress == Model.RecipeAddress);
            if (curr != null)
                Model.DataType = curr.DataType;
            ////赋值绑定
            //根据配方数据地址赋值实际操作地址绑定对象
            Model.Address.RecipeId = Model.RecipeId;
            //原始地址(=地址)
            Model.Address.RecipeAddress = Model.RecipeAddress;
            // The first device of type Recipe becomes the target device of the raw address.
            var folDevice =
                FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(
                    x => x.DeviceType == DeviceType.Recipe);
            Model.Address.DataType = Model.DataType;
            Model.Address.Raw.DeviceId = folDevice.Id;
            // The register key pairs the recipe id with the Word register type, whatever
            // Model.DataType is.
            var currKey = new FormulaRegisterKey(Model.RecipeId, FormulaRegisterType.Word);
            Model.Address.Raw.DeviceId = folDevice.Id; //注入(默认选择虚拟寄存器)
            Model.Address.Raw.DataType = Model.DataType; 
            Model.Address.Raw.FormulaRegisterId = currKey; //注入
            // MainAddress is the number after the last underscore. For an IndexAddress built by
            // LoadRecipeInfo, such as base_4 or base_1_6 for a group element, this is the raw
            // offset 4 or 6. Convert.ToUInt32 throws FormatException if that segment is not
            // numeric.
            if (!string.IsNullOrEmpty(Model.RecipeAddress))
                Model.Address.Raw.MainAddress = Convert.ToUInt32(Model.RecipeAddress.Split('_').LastOrDefault());
            //原始地址(=地址)
            AddressView.Description = Model.RecipeAddress;
            //根据显示条件赋值
            if (Model.DataType == DataType.Bit)
            {
                // Bit data shows only the bit condition panel. Every other data type shows only
                // the word status panel.
                VisStatusView = Visibility.Collapsed;
                ConditionView = Visibility.Visible;
            }
            else
            {
                VisStatusView = Visibility.Visible;
                ConditionView = Visibility.Collapsed;
            }

            Model.BitStatusList.ChildChanged += BitStatusList_ChildChanged;
        }

        private void BitStatusList_ChildChanged(object sender, ChildChangedEventArgs e)
        {
        }

        /// <summary>
        /// 实际操作地址描述改变时赋值
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void AddressViewOnDescriptionChanged(object sender, EventArgs eventArgs)
        {
            // Abbreviations are refreshed from the new description first. The description is then
            // set back to RecipeAddress, so the address view keeps showing the recipe address
            // instead of what was entered.
            UpdateAbbreviations();
            AddressView.Description = Model.RecipeAddress;
        }

        /// <summary>
        /// 缩写化状态信息中地址的描述
        /// </summary>
        private void UpdateAbbreviations()
        {
            // Bit indicators copy the description into each bit status. Word indicators re-run
            // each status item's condition provider with its own model and the current
            // Model.Address.
            if (Model.DataType == DataType.Bit)
            {
                foreach (var item in BitStatusCollection)
                {
                    item.AddressAbbreviation = AddressView.Description;
                }
            }
            else
            {
                foreach (var item in WordStatusCollection)
                {
                    item.ConditionProvider.Initialize(item.Model, Model.Address);
                }
            }

        }

        /// <summary>
        /// Models the on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first. After that, a change of Address rebinds the address
            // view to the new Address object.
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == RecipeIndicatorInfo.AddressProperty.Name)
            {
               AddressView.Model = Model.Address; 
            }

            // Only a RecipeAddress change raised by a RecipeIndicatorInfo re-runs the mapping from
            // the end of OnInitialize. That mapping covers the data type lookup, recipe fields,
            // recipe device, register key, main address and panel visibility.
            if (e.PropertyName == RecipeIndicatorInfo.RecipeAddressProperty.Name && sender is RecipeIndicatorInfo)
            {
            ////配方重新地址赋值
                var curr = FormulaDataInfos.FirstOrDefault(x => x.IndexAddress == Model.RecipeAddress);
                if (curr != null)
                    Model.DataType = curr.DataType;
                Model.Address.IsFormula = true;
                Model.Address.RecipeId = Model.RecipeId;
                Model.Address.RecipeAddress = Model.RecipeAddress;
                var currDevice =
                     FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(
                    x => x.DeviceType == DeviceType.Recipe);
                Model.Address.Raw.DeviceId = currDevice.Id;//注入(默认选择虚拟寄存器)
                var currKey = new FormulaRegisterKey(Model.RecipeId, FormulaRegisterType.Word);
                Model.Address.Raw.DeviceId = currDevice.Id; //注入(默认选择虚拟寄存器)
                Model.Address.Raw.DataType = Model.DataType;
                Model.Address.Raw.FormulaRegisterId = currKey; //注入
                // Parses the same way as OnInitialize: the number after the last underscore of
                // RecipeAddress.
                Model.Address.Raw.MainAddress = Convert.ToUInt32(Model.RecipeAddress.Split('_').LastOrDefault());
                AddressView.Description = Model.RecipeAddress;
                if (Model.DataType == DataType.Bit)
                {
                VisStatusView = Visibility.Collapsed;
                ConditionView = Visibility.Visible;
                }
                else
                {
                    VisStatusView = Visibility.Visible;
                    ConditionView = Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// 创建一个字状态项
        /// </summary>
        private WordStatusItem CreateWordStatusItem(WordStatusInfo info)
        {
            // Each status item gets its info plus the shared Model.Address, which
            // UpdateAbbreviations later passes to its condition provider.
            return _resolver.Resolve<WordStatusItem>()
                .Initialize(info, Model.Address);
        }

        /// <summary>
        /// 状态个数改变时，更改状态集合
        /// </summary>
        private void OnStatusCountChanged()
        {
            // Resizes Model.WordStatusList to StatusCount. Growth appends new items numbered from
            // the old count, and shrinking removes items from the end. For example, going from 2
            // to 5 adds indices 2, 3 and 4, and going from 5 to 3 removes the last two.
            WordStatusList statusList = Model.WordStatusList;
            int currentCount = statusList.Count;
            if (StatusCount > currentCount)
            {
                int addCount = StatusCount - currentCount;
                // The data type is read once and given to every added item, along with the model's
                // device and address label services.
                DataType dataType = Model.GetDataType();
                for (int i = 0; i < addCount; i++)
                {
                    // Convert.ToUInt16 throws OverflowException if an index passes 65535.
                    statusList.Add(
                        _resolver.Resolve<WordStatusInfo>()
                            .Load(new WordStatusData(Convert.ToUInt16(i + currentCount)), dataType,
                                Model.DeviceService, Model.AddressLabelService));
                }
            }
            else if (StatusCount < currentCount)
            {
                var removeCount = currentCount - StatusCount;
                for (var i = 0; i < removeCount; i++)
                {
                    statusList.RemoveAt(statusList.Count - 1);
                }
            }

            // The message carries StatusCount + 1, which is the size of WordStatusCollection
            // including its trailing item. Nothing is sent when the count did not change.
            if (StatusCount != currentCount)
            {
                _eventAggregator.Publish(new TagStatusCountChangedMessage
                {
                    StatusCount = StatusCount + 1
                });
            }
        }

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="token">The token.</param>
        /// <param name="errorCallback">The error callback.</param>
        /// <returns></returns>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The first frame chooses the child. Each branch resolves a new child view model that
            // replaces the current one, binds it to the matching model part, and hands the rest of
            // the context to it.
            IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The address branch is skipped when Model.IsSameAsSwitchAddress is set. Such a
            // request falls through to the completed task at the end.
            if (frame == IndicatorWordLocationTable.Address && !Model.IsSameAsSwitchAddress)
            {
                AddressView = _resolver.Resolve<SmartAddressViewModel>();
                AddressView.Model = Model.Address;
                return AddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == IndicatorWordLocationTable.InvalidAddress)
            {
                InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
                InvalidInputView.Model = Model.InvalidInput;
                return InvalidInputView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == IndicatorWordLocationTable.Statuses)
            {
                // A second frame gives the index into Model.WordStatusList.
                IndexLocationFrame indexFrame = locatingContext.Dequeue<IndexLocationFrame>();
                StatusView = _resolver.Resolve<WordStatusViewModel>();
                StatusView.Model = Model.WordStatusList[indexFrame.Index];
                return StatusView.Locate(locatingContext, token, errorCallback);
            }

            // Unrecognised or skipped frames finish with an already completed task, so callers can
            // await every result.
            return FenviDor.TaskExtensions.FromResult();
        }

        #region 配方绑定OnInitialize

        /// <summary>
        /// 配方信息
        /// </summary>
        public FormulaCollection RecipeInfos
        {
            get { return _recipeInfos; }
            private set
            {
                if (value == _recipeInfos)
                {
                    return;
                }
                _recipeInfos = value;
                NotifyOfPropertyChange(() => RecipeInfos);
            }
        }
        private FormulaCollection _recipeInfos;

        /// <summary>
        /// 数据项信息
        /// </summary>
        public List<FormulaDataInfo> FormulaDataInfos
        {
            get { return _formulaDataInfos; }
            private set
            {
                if (value == _formulaDataInfos)
                {
                    return;
                }
                _formulaDataInfos = value;
                NotifyOfPropertyChange(() => _formulaDataInfos);
            }
        }
        /// <summary>
        /// Starts as an empty list, so the lookups in OnInitialize and ModelOnPropertyChanged work
        /// before any formula is loaded. LoadRecipeInfo replaces it only when the formula's data
        /// infos are a FormulaDataInfoCollection.
        /// </summary>
        private List<FormulaDataInfo> _formulaDataInfos = new List<FormulaDataInfo>();

        /// <summary>
        /// 绑定配方信息，地址
        /// </summary>
        private void LoadRecipeInfo()
        {
            // The formula list for RecipeInfos comes from FsProjectService, while the details of
            // one formula are looked up through the HMI project's FormulaService.
            var currService = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            RecipeInfos = FenviDor.Project.FsProjectService.CurrentProject.FormulaLib.Formulas;
            // When no recipe is chosen yet, the first formula becomes the recipe. With an empty
            // library, RecipeId stays empty.
            if (Model.RecipeId == Guid.Empty && RecipeInfos.Count > 0)
            {
                Model.RecipeId = RecipeInfos.FirstOrDefault().Id;
            }
            NotifyOfPropertyChange("RecipeInfos");

              // When GetFormula finds nothing, FormulaDataInfos and RecipeAddress are left as they
              // were.
              var currFormula = currService.GetFormula(Guid.Parse(Model.RecipeId.ToString()));
               //绑定数据地址信息列表
                if (currFormula != null)
                {
                    if (currFormula.DataProperty.FormulaDataInfos is FormulaDataInfoCollection)
                    {
                    FormulaDataInfos = new List<FormulaDataInfo>();
                    // disCont, read from FormulaDataPropertyInfo, picks how register names are
                    // built. With 0, each item's own address is used; with 1,
                    // CommandOperationAddress becomes the base for group elements.
                    var disCont = 0;
                    AddressInfo commandIns = AddressInfo.CreateAsChild();
                    if (currFormula.DataProperty is FormulaDataPropertyInfo)
                    {
                        var curr = currFormula.DataProperty as FormulaDataPropertyInfo;

                        disCont = curr.DisContinNumber;
                        if (disCont == 1)
                        {
                            commandIns = curr.CommandOperationAddress;
                        }
                    }
                        // Three running counters lay the entries out in sequence. nombreIndex
                        // numbers produced entries from 1, nombreLastIndex holds the previous
                        // entry's raw offset, and currAddress holds the previous entry's length.
                        // Each entry's AddressRawNumber is the sum of the last two.
                        var nombreIndex = 0;
                    var nombreLastIndex = 0;
                    var currAddress = 0;
                    foreach (var item in currFormula.DataProperty.FormulaDataInfos)
                    {
                        var currTemp = item as FormulaDataInfo;
                        if (currTemp != null)
                        {
                            // A data group expands into GroupLength entries named Name[i].
                            // Example: a plain item with StringLength 4 gets offset 0 and
                            // RecipeAddress suffix 0. A following group with StringLength 2 and
                            // GroupLength 3 yields offsets 4, 6 and 8 with suffixes 1, 2 and 3,
                            // because currAddress becomes 6 / 3 = 2 after each element.
                            if (currTemp.IsDataGroup)
                            {
                                var tempNumber = currTemp.StringLength * currTemp.GroupLength;
                                for (int i = 0; i < item.GroupLength; i++)
                                {
                                    nombreIndex++;
                                    FormulaDataInfo currData = FormulaDataInfo.CreateAsChild();
                                    currData.UnionKey = currTemp.Id + "_" + i + "_" + nombreIndex;
                                    currData.AdressNum = currTemp.AdressNum;
                                    currData.SerialNumber = nombreIndex;
                                    currData.Name = currTemp.Name + $"[{i}]";
                                    currData.DisContinNumber = currTemp.DisContinNumber;
                                    // IndexAddress carries the element index and the raw offset,
                                    // for example base_1_6. The address mapping parses that last
                                    // segment as MainAddress.
                                    currData.IndexAddress = currTemp.IndexAddress + $"_{i}" + $"_{currAddress + nombreLastIndex}";
                                    currData.RecipeAddress = $"RPWI_{currFormula.DataProperty.FormulaName}" + "_" + (nombreIndex - 1);

                                    currData.IsDataGroup = true;
                                    currData.AddressRawNumber = currAddress + nombreLastIndex; //缓存前一个
                                    //算一下堆栈简单
                                    currAddress = tempNumber / currTemp.GroupLength;
                                    nombreLastIndex = currData.AddressRawNumber;
                                    if (disCont == 0)
                                    {
                                        currData.AddressName = currTemp.Address.GetRegAbbreviation(Convert.ToUInt32(i));
                                    } //连续
                                    else
                                    {
                                        // In the non-continuous layout, the register is offset
                                        // from the command address by the item's AdressNum plus i
                                        // times the word count of its data type. For example,
                                        // AdressNum 10 with a two-word type at i = 2 gives 14.
                                        currData.AddressName = commandIns.GetRegAbbreviation(Convert.ToUInt32(currTemp.AdressNum + currTemp.DataType.GetWordCount() * i));
                                    } //非连续
                                    currData.DataType = currTemp.DataType;
                                    FormulaDataInfos.Add(currData);
                                }
                            } //自组
                            else
                            {
                                //算一下整个序列信息
                                nombreIndex++;
                                FormulaDataInfo currData = FormulaDataInfo.CreateAsChild();
                                currData.SerialNumber = nombreIndex;
                                currData.UnionKey = currTemp.Id + "_" + nombreIndex;
                                currData.AdressNum = currTemp.AdressNum;
                                currData.Name = currTemp.Name;
                                currData.DisContinNumber = currTemp.DisContinNumber;
                                currData.IndexAddress = currTemp.IndexAddress + $"_{currAddress + nombreLastIndex}";
                                currData.RecipeAddress = $"RPWI_{currFormula.DataProperty.FormulaName}" + "_" + (nombreIndex - 1);
                                currData.DataType = currTemp.DataType;
                                currData.IsDataGroup = false;
                                currData.AddressRawNumber = currAddress + nombreLastIndex;
                                // A plain item advances the next offset by its StringLength.
                                currAddress = currTemp.StringLength;
                                nombreLastIndex = currData.AddressRawNumber;
                                if (disCont == 0)
                                {
                                    currData.AddressName = currTemp.Address.GetRegAbbreviation(0); 
                                } 
                                else
                                {
                                    // Non-continuous plain items keep their own AddressName.
                                    currData.AddressName = currTemp.AddressName;
                                }
                                FormulaDataInfos.Add(currData);
                            } //自出
                        }
                    }
                }

                // An empty RecipeAddress, or one not found among the rebuilt IndexAddress values,
                // falls back to the first entry. With no entries, it is left unchanged.
                if (string.IsNullOrEmpty(Model.RecipeAddress))
                {
                    if (FormulaDataInfos.Count > 0)
                    {
                        Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress;
                    }
                }
                else
                {
                    var curr = FormulaDataInfos.FirstOrDefault(x => x.IndexAddress == Model.RecipeAddress);
                    if (curr == null && FormulaDataInfos.Count > 0)
                    {
                            Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().IndexAddress;  
                    }
                }
                NotifyOfPropertyChange(() => FormulaDataInfos);
                NotifyOfPropertyChange(() => Model.RecipeAddress);
              
            }
        }
        #endregion

        /// <summary>
        /// 刷新数据地址
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateRecipesCheck(object obj)
        {
            // Any object that is not a FormulaInfo is ignored.
            FormulaInfo currFormula = obj as FormulaInfo;
            if (currFormula != null)
            {
                Model.RecipeId = currFormula.Id;
                LoadRecipeInfo();

                // Only a null RecipeAddress is replaced here. It takes the entry's RecipeAddress
                // form, with the RPWI_ prefix, rather than its IndexAddress.
                if (FormulaDataInfos.FirstOrDefault() != null && Model.RecipeAddress == null)
                {
                    Model.RecipeAddress = FormulaDataInfos.FirstOrDefault().RecipeAddress;  
                }
            }
        }

        /// <summary>
        /// Holds the selection passed to the most recent dialog opened by OpenRecipe.
        /// </summary>
        FenviDor.Components.Parts.RecipePart.RecipeSelectionInfo recipeSelection { get; set; }

        /// <summary>
        /// 打开配方编辑器
        /// </summary>
        public void OpenRecipe()
        {
             recipeSelection = new FenviDor.Components.Parts.RecipePart.RecipeSelectionInfo();

            // The window manager comes from the Caliburn.Micro IoC container, not from _resolver.
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            recipeSelection.RecipeId = Model.RecipeId;
            recipeSelection.RecipeAddress = Model.RecipeAddress;
            var viewModel = new RecipeSelectionViewModel(recipeSelection);

            // The dialog is modal. The model changes only when it returns true; a false or null
            // result leaves everything as it was.
            var result = windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                Model.RecipeId = viewModel.Model.RecipeId;
                Model.DataType = viewModel.Model.DataType;
                // LoadRecipeInfo runs before RecipeAddress is assigned. Any fallback it picks is
                // then overwritten by the address chosen in the dialog.
                LoadRecipeInfo();
                Model.RecipeAddress = viewModel.Model.RecipeAddress;
            }
        }
    }
}
