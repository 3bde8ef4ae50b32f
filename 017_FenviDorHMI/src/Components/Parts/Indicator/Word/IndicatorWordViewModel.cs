/*
 * Drives the editor for a word indicator part, hosting an address editor, an invalid-input editor
 * and a per-status editor as active children of this conductor, each bound to a piece of the
 * IndicatorWordInfo model. OnInitialize wires the children up, projects Model.Statuses into a live
 * list of status items with one blank item appended, and subscribes to address and model changes.
 * When the address points into a recipe (formula), LoadRecipeInfo flattens that recipe's data
 * entries into FormulaDataInfos. The entry matching the address then decides whether the status
 * editor or the character-condition editor is visible, and an ASCII entry pins the status count at
 * 2. StatusCount grows or trims Model.Statuses and announces the change through the event
 * aggregator, and Locate rebuilds whichever child editor a location path points to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.Indicator.Word;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class IndicatorWordViewModel : ConductorWithModel<object, IndicatorWordInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private readonly IEventAggregator _eventAggregator;
        private SmartAddressViewModel _addressView;
        private InvalidInputViewModel _invalidInputView;
        /// <summary>
        /// Live projection of Model.Statuses plus one trailing blank item, so it always holds one
        /// more entry than the model list.
        /// </summary>
        private ReadOnlyContinuousCollection<WordStatusItem> _statuses;
        private WordStatusItem _selectedStatus;
        private WordStatusViewModel _statusView;
        /// <summary>
        /// Starts at 0 and normally mirrors Model.Statuses.Count, but the ASCII formula rule can
        /// force it to 2.
        /// </summary>
        private int _statusCount;
        private Visibility _visStatusView;
        private Visibility _conditionView;
        public IndicatorWordViewModel([NotNull] IDependencyResolver resolver, [NotNull] IEventAggregator eventAggregator)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

            _resolver = resolver;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            VisStatusView = Visibility.Visible;
            ConditionView = Visibility.Visible;

            // The address model gets the coil data type and the visible formula option before it
            // is handed to the editor, so the editor binds to those settings.
            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            Model.Address.DataTypeCase = DataTypeCase.Coil;
            Model.Address.IsFormulaIsVisibilit = true;
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);

            InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
            InvalidInputView.Model = Model.InvalidInput;
            ActivateItem(InvalidInputView);

            // The trailing item is initialized with no status info and no address, and it sits
            // after every real status.
            var initialStatus = new ObservableCollection<WordStatusItem> { _resolver.Resolve<WordStatusItem>().Initialize(null,null) };
            // ContinuousLinq keeps this projection in step as items are added to or removed from
            // Model.Statuses, so OnStatusCountChanged needs no manual resync.
            Statuses = Model.Statuses.Select(t => CreateWordStatusItem(t)).Concat(initialStatus.AsReadOnly());
            // Always true because of the appended blank item, so the first entry is always
            // selected.
            if (Statuses.Count > 0)
                SelectedStatus = Statuses[0];

            // Because the field starts at 0, a non-empty model list runs OnStatusCountChanged
            // here; when the counts already match, it adds, removes and publishes nothing.
            StatusCount = Model.Statuses.Count;

            AddressView.DescriptionChanged += AddressViewOnDescriptionChanged;

            // Detaching first keeps a repeated initialization from subscribing the handler twice.
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;
            //公式
            if (Model.Address.IsFormula)
            {
                this.RecipeId = Model.Address.RecipeId;
                this.LoadRecipeInfo();

                // If no recipe detail was ever loaded, the list stays null and both views keep the
                // Visible state set at the top of this method.
                if (this.FormulaDataInfos != null)
                {
                    var formulaDataInfo =
                        this.FormulaDataInfos.FirstOrDefault(x => x.IndexAddress == Model.Address.RecipeAddress);

                    if (formulaDataInfo != null)
                    {
                        if (formulaDataInfo.DataType == DataType.ASCII)
                        {
                            this.VisStatusView = Visibility.Collapsed;
                            this.ConditionView = Visibility.Visible;
                            // An ASCII recipe entry is edited through character conditions, so the
                            // status editor is hidden and the count is fixed at 2.
                            this.StatusCount = 2;
                        }
                        else
                        {
                            this.VisStatusView = Visibility.Visible;
                            this.ConditionView = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        this.VisStatusView = Visibility.Visible;
                        this.ConditionView = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                this.VisStatusView = Visibility.Visible;
                this.ConditionView = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 状态视图可视性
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
        /// 字符条件可视性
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
        /// Assigned only in Model_ChildChanged; OnStatusCountChanged reads it to keep ASCII formula
        /// addresses at two statuses.
        /// </summary>
        private DataType FormulaDataType { get; set; }

        /// <summary>
        /// Reacts when the model's child address is replaced by a NewAddressInfo. For formula
        /// addresses it points the raw address at the project's recipe device and derives the main
        /// address, then recomputes which editor is visible. For plain addresses it only clears the
        /// formula flag, leaving visibility and count as they were.
        /// </summary>
        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            NewAddressInfo newAddressInfo = e.ChildObject as NewAddressInfo;
            if (newAddressInfo != null)
            {
                if (newAddressInfo.IsFormula)
                {
                    Model.Address.IsFormula = true;
                    Model.Address.RecipeId = newAddressInfo.RecipeId;
                    // Takes the first device of recipe type. With none, the device id, register
                    // key, main address and FormulaDataType all stay unchanged.
                    var deviceId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(x => x.DeviceType == DeviceType.Recipe);
                    if (deviceId != null)
                    {
                        Model.Address.Raw.DeviceId = deviceId.Id;
                        var register = new FormulaRegisterKey(
                            newAddressInfo.RecipeId,
                            FormulaRegisterType.Word);
                        Model.Address.Raw.DeviceId = deviceId.Id;
                        // Nullable .Value throws InvalidOperationException if the new address
                        // carries no data type. This assignment must come before StatusCount is
                        // set below, because that setter runs OnStatusCountChanged, which reads
                        // FormulaDataType.
                        FormulaDataType = newAddressInfo.DataType.Value;

                        if (newAddressInfo.DataType == DataType.ASCII)
                        {
                            this.VisStatusView = Visibility.Collapsed;
                            this.ConditionView = Visibility.Visible;
                            this.StatusCount = 2;
                        }
                        else
                        {
                            this.VisStatusView = Visibility.Visible;
                            this.ConditionView = Visibility.Collapsed;
                        }
                        Model.Address.Raw.FormulaRegisterId = register;
                        uint mainAddress;

                        // Uses the last underscore-separated segment as the main address; for
                        // example, "RPWI_Mix_7" gives 7. If that segment does not parse as uint,
                        // MainAddress keeps its old value.
                        if (uint.TryParse(newAddressInfo.RecipeAddress.Split('_').LastOrDefault(),
                            out mainAddress))
                        {
                            Model.Address.Raw.MainAddress = mainAddress;
                        }
                    }
                    // Reloads the recipe and repeats the visibility choice using the model's
                    // recipe address, so its result overrides the choice made just above.
                    this.RecipeId = Model.Address.RecipeId;
                    this.LoadRecipeInfo();
                    if (this.FormulaDataInfos != null)
                    {
                        var formulaDataInfo =
                            this.FormulaDataInfos.FirstOrDefault(x => x.IndexAddress == Model.Address.RecipeAddress);

                        if (formulaDataInfo != null)
                        {
                            if (formulaDataInfo.DataType == DataType.ASCII)
                            {
                                this.VisStatusView = Visibility.Collapsed;
                                this.ConditionView = Visibility.Visible;
                                FormulaDataType = newAddressInfo.DataType.Value;
                                this.StatusCount = 2;
                            }
                            else
                            {
                                this.VisStatusView = Visibility.Visible;
                                this.ConditionView = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            this.VisStatusView = Visibility.Visible;
                            this.ConditionView = Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    Model.Address.IsFormula = false;
                }
            }
        }

        private void AddressViewOnDescriptionChanged(object sender, EventArgs eventArgs)
        {
            UpdateAbbreviations();
        }

        /// <summary>
        /// Re-initializes every status item's condition provider against the current address, so
        /// condition labels follow the address editor's description.
        /// </summary>
        private void UpdateAbbreviations()
        {
            foreach (var status in Statuses)
            {
                status.ConditionProvider.Initialize(status.Model, Model.Address);
            }
        }

        /// <summary>
        /// When the whole Address object is replaced, the address editor is rebound to the new
        /// instance; changes inside the same instance need no rebinding.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);

            if (e.PropertyName == IndicatorWordInfo.AddressProperty.Name)
                AddressView.Model = Model.Address;
        }

        /// <summary>
        /// Each real status item is resolved fresh and bound to its info together with the shared
        /// model address.
        /// </summary>
        private WordStatusItem CreateWordStatusItem(WordStatusInfo info)
        {
            return _resolver.Resolve<WordStatusItem>().Initialize(info, Model.Address);
        }

        [NotNull]
        public SmartAddressViewModel AddressView
        {
            get { return _addressView; }
            private set
            {
                if (value == _addressView)
                    return;

                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        public InvalidInputViewModel InvalidInputView
        {
            get { return _invalidInputView; }
            private set
            {
                if (value == _invalidInputView)
                    return;

                _invalidInputView = value;
                NotifyOfPropertyChange(() => InvalidInputView);
            }
        }

        public ReadOnlyContinuousCollection<WordStatusItem> Statuses
        {
            get { return _statuses; }
            private set
            {
                if (value == _statuses)
                    return;

                _statuses = value;
                NotifyOfPropertyChange(() => Statuses);
            }
        }

        /// <summary>
        /// A status editor is created and activated on the first selection of a valid item, and
        /// later selections only swap its Model. Before initialization, the selection is only
        /// stored.
        /// </summary>
        public WordStatusItem SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                if (value == _selectedStatus)
                    return;

                _selectedStatus = value;

                if (IsInitialized)
                {
                    // A null value closes the editor, as an error item does.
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
                        // Closes the editor (the second argument true) and drops it, so the next
                        // valid selection creates a new one.
                        DeactivateItem(StatusView, true);
                        StatusView = null;
                    }
                }

                NotifyOfPropertyChange(() => SelectedStatus);
            }
        }

        public WordStatusViewModel StatusView
        {
            get { return _statusView; }
            private set
            {
                if (value == _statusView)
                    return;

                _statusView = value;
                NotifyOfPropertyChange(() => StatusView);
            }
        }

        /// <summary>
        /// Setting a different value resizes Model.Statuses through OnStatusCountChanged before
        /// change notification is raised.
        /// </summary>
        public int StatusCount
        {
            get { return _statusCount; }
            set
            {
                if (value == _statusCount)
                    return;

                _statusCount = value;
                OnStatusCountChanged();
                NotifyOfPropertyChange(() => StatusCount);
            }
        }

        /// <summary>
        /// Reconciles Model.Statuses with StatusCount, using count, the list size captured before
        /// any change. For an ASCII formula address, the count is assigned 2 through the setter,
        /// which re-enters this method when the stored value differs.
        /// </summary>
        private void OnStatusCountChanged()
        {
            var statuses = Model.Statuses;
            var count = statuses.Count;
            if (this.Model.Address.IsFormula &&
                FormulaDataType == DataType.ASCII)
            {
                StatusCount = 2;
            }

            if (StatusCount > count)
            {
                var diff = StatusCount - count;
                var wordType = Model.GetDataType();

                // New items take consecutive indices after the existing ones; for example, going
                // from 3 to 5 adds items with indices 3 and 4, each loaded with the model's word
                // data type and services.
                for (int i = 0; i < diff; i++)
                    statuses.Add(_resolver.Resolve<WordStatusInfo>().Load(new WordStatusData((ushort)(i + count)), wordType, Model.DeviceService, Model.AddressLabelService));
            }
            else if (StatusCount < count)
            {
                var diff = count - StatusCount;

                // Shrinking always removes from the end; for example, going from 5 to 2 removes
                // the last three items.
                for (int i = 0; i < diff; i++)
                    statuses.RemoveAt(statuses.Count - 1);
            }

            // The published count is one more than StatusCount; for example, 3 statuses publish 4,
            // the same size as the Statuses list with its blank item.
            if (StatusCount != count)
            {
                _eventAggregator.Publish(new TagStatusCountChangedMessage
                {
                    StatusCount = StatusCount + 1,
                });
            }
        }

        /// <summary>
        /// Consumes location frames in order: first an identity frame naming the target editor,
        /// then, for statuses, an index frame. The remaining context is forwarded to the rebuilt
        /// child editor's Locate.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var location = locatingContext.Dequeue<IdentityLocationFrame>();

            // The address target is skipped while the model reports the same address as the
            // switch; in that case the method falls through to an already-completed task.
            if (location == IndicatorWordLocationTable.Address && !Model.IsSameAsSwitchAddress)
            {
                if (AddressView != null)
                {
                    // The old editor is unsubscribed and closed before being replaced, so
                    // description events come only from the new instance.
                    AddressView.DescriptionChanged -= AddressViewOnDescriptionChanged;
                    DeactivateItem(AddressView, true);
                }
                AddressView = _resolver.Resolve<SmartAddressViewModel>();
                AddressView.DescriptionChanged += AddressViewOnDescriptionChanged;
                AddressView.Model = Model.Address;
                ActivateItem(AddressView);
                return AddressView.Locate(locatingContext, token, errorCallback);
            }
            else if (location == IndicatorWordLocationTable.InvalidAddress)
            {
                // The invalid-input editor is rebuilt and bound, but not activated here.
                InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
                InvalidInputView.Model = Model.InvalidInput;
                return InvalidInputView.Locate(locatingContext, token, errorCallback);
            }
            else if (location == IndicatorWordLocationTable.Statuses)
            {
                var nextLocation = locatingContext.Dequeue<IndexLocationFrame>();
                StatusView = _resolver.Resolve<WordStatusViewModel>();
                // The index must lie within Model.Statuses, or the indexer throws.
                StatusView.Model = Model.Statuses[nextLocation.Index];
                return StatusView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }

        #region 配方
        /// <summary>
        /// Formulas from the current project's formula library, offered as recipe choices.
        /// </summary>
        private FormulaCollection _recipeInfos;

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
        /// 选中配方数据
        /// </summary>
        private RecipeSelectionInfo recipeSelection { get; set; }

        /// <summary>
        /// Flattened recipe entries, one per plain entry and one per group element, built by
        /// LoadRecipeInfo and searched by IndexAddress.
        /// </summary>
        private List<RecipeDataInfo> _formulaDataInfos;
        public List<RecipeDataInfo> FormulaDataInfos
        {
            get { return _formulaDataInfos; }
            private set
            {
                if (value == _formulaDataInfos)
                    return;
                _formulaDataInfos = value;
                NotifyOfPropertyChange(() => FormulaDataInfos);
            }
        }

        private Guid RecipeId { get; set; }

        /// <summary>
        /// Reads the project's formulas and picks the recipe by RecipeId, falling back to the first
        /// formula when the id is empty. It then rebuilds FormulaDataInfos, giving each entry a
        /// running raw offset, a display name and a register abbreviation.
        /// </summary>
        private void LoadRecipeInfo()
        {
            var serviceInfo = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            this.RecipeInfos = FsProjectService.CurrentProject.FormulaLib.Formulas;
            if (this.RecipeId == Guid.Empty && this.RecipeInfos.Count > 0)
            {
                this.RecipeId = this.RecipeInfos.FirstOrDefault().Id;
            }

            this.NotifyOfPropertyChange("RecipeInfos");
            // Guid.Parse of ToString yields the same Guid, so the lookup uses RecipeId as is.
            var recipeDetail = serviceInfo.GetFormula(Guid.Parse(this.RecipeId.ToString()));
            // If no recipe is found, FormulaDataInfos is left as it was, so callers still see any
            // previously loaded list.
            if (recipeDetail != null)
            {
                if (recipeDetail.DataProperty.FormulaDataInfos is FormulaDataInfoCollection)
                {
                    this.FormulaDataInfos = new List<RecipeDataInfo>();
                    int disContinNumber = 0;
                    // A detached child address is used by default; only a DisContinNumber of
                    // exactly 1 swaps in the recipe's command operation address, and any other
                    // nonzero value keeps the default.
                    var address = AddressInfo.CreateAsChild();
                    if (recipeDetail.DataProperty is FormulaDataPropertyInfo)
                    {
                        var dataProperty = (recipeDetail.DataProperty as FormulaDataPropertyInfo);
                        disContinNumber = dataProperty.DisContinNumber;
                        if (disContinNumber == 1)
                        {
                            address = dataProperty.CommandOperationAddress;
                        }
                    }


                    // i is a 1-based serial shared across all entries. AddressRawNumber for each
                    // entry is the previous entry's offset plus its width, so entries pack one
                    // after another.
                    int i = 0, lastAddress = 0, lastDataTypeCount = 0; ;


                    foreach (var item in recipeDetail.DataProperty.FormulaDataInfos)
                    {
                        // Items that are not FormulaDataInfo are skipped and do not advance the
                        // serial.
                        var dataInfo = item as FormulaDataInfo;

                        if (dataInfo != null)
                        {
                            if (dataInfo.IsDataGroup)
                            {
                                // Each group element is StringLength wide; for example,
                                // StringLength 2 with GroupLength 3 starting at offset 4 places
                                // elements at 4, 6 and 8, and the next entry at 10.
                                var allDataTypeCount = dataInfo.StringLength * dataInfo.GroupLength;

                                for (int j = 0; j < item.GroupLength; j++)
                                {
                                    i++;

                                    // Group elements get keys of the form id_j_serial and index
                                    // addresses of the form index_j_offset, and the recipe address
                                    // suffix is the zero-based serial i - 1.
                                    RecipeDataInfo newDataInfo = new RecipeDataInfo()
                                    {
                                        UnionKey = dataInfo.Id.ToString() + "_" + j.ToString() + "_" + i.ToString(),
                                        AdressNum = dataInfo.AdressNum,
                                        SerialNumber = i,
                                        Name = dataInfo.Name + string.Format("[{0}]", j),
                                        DisContinNumber = dataInfo.DisContinNumber,
                                        IndexAddress = string.Format("{0}_{1}_{2}",
                                            dataInfo.IndexAddress, j, lastAddress + lastDataTypeCount),
                                        RecipeAddress = "RPWI_" + recipeDetail.DataProperty.FormulaName + "_" + (i - 1).ToString(),
                                        IsDataGroup = true,
                                        AddressRawNumber = lastAddress + lastDataTypeCount
                                    };

                                    lastDataTypeCount = allDataTypeCount / dataInfo.GroupLength;
                                    lastAddress = newDataInfo.AddressRawNumber;
                                    if (disContinNumber == 0)
                                    {
                                        newDataInfo.AddressName =
                                            dataInfo.Address.GetRegAbbreviation(Convert.ToUInt32(j));
                                    }
                                    else
                                    {
                                        // With a shared address, element j sits AdressNum plus the
                                        // data type's word count times j; for example, AdressNum
                                        // 10 with a two-word type gives 16 for j = 3.
                                        newDataInfo.AddressName =
                                            address.GetRegAbbreviation(
                                                Convert.ToUInt32(dataInfo.AdressNum + (dataInfo.DataType.GetWordCount() * j)));
                                    }

                                    newDataInfo.DataType = dataInfo.DataType;
                                    this.FormulaDataInfos.Add(newDataInfo);
                                }
                            }
                            else
                            {
                                i++;

                                RecipeDataInfo newDataInfo = new RecipeDataInfo()
                                {
                                    SerialNumber = i,
                                    UnionKey = dataInfo.Id.ToString() + "_" + i.ToString(),
                                    AdressNum = dataInfo.AdressNum,
                                    Name = dataInfo.Name,
                                    DisContinNumber = dataInfo.DisContinNumber,
                                    IndexAddress = string.Format("{0}_{1}", dataInfo.IndexAddress, lastAddress + lastDataTypeCount),
                                    RecipeAddress = "RPWI_" + recipeDetail.DataProperty.FormulaName + "_" + (i - 1).ToString(),
                                    DataType = dataInfo.DataType,
                                    IsDataGroup = false,
                                    AddressRawNumber = lastAddress + lastDataTypeCount
                                };
                                // A plain entry's width is its StringLength; the first entry
                                // starts at offset 0 because both running values start at 0.
                                lastDataTypeCount = dataInfo.StringLength;
                                lastAddress = newDataInfo.AddressRawNumber;
                                if (disContinNumber == 0)
                                {
                                    newDataInfo.AddressName = dataInfo.Address.GetRegAbbreviation(0);
                                }
                                else
                                {
                                    // With a shared address, plain entries keep the address name
                                    // already stored on the recipe entry.
                                    newDataInfo.AddressName = dataInfo.AddressName;
                                }
                                this.FormulaDataInfos.Add(newDataInfo);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
