/*
 * Holds a trend chart part's settings as a CSLA child business object. The settings cover sample
 * count, direction, scroll and roll-back options, cursor, zoom, time span, browse register and
 * history-file address, and several of them are child address objects. New instances get defaults
 * in Child_Create. Stored ones are read from a TrendChartNormalInfoDto by Child_Fetch, which first
 * upgrades older DTOs step by step, and Save writes everything back stamped as version 8. Business
 * rules report an empty or invalid address only while the flag that enables it is set, and
 * IsPropertyEffective and the reference relations state the same enabling conditions.
 * DisplayTypeRule swaps HistoryFileAddress in and out as the display type changes, keeping the
 * last address in a private field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

namespace FenviDor.Components.Parts.TrendChartPart
{
    /// <summary>
    /// Every address setting is registered with RelationshipTypes.Child, so CSLA treats it as an
    /// owned child. Publicly it is an AddressInfo with a private setter, and through
    /// ITrendChartNormalModel it is an IWritableAddress (HistoryFileAddress is an INewAddress).
    /// Only Child_Create and Child_Fetch replace a child address; other code changes an address by
    /// editing its own properties.
    /// </summary>
    [Serializable]
    public class TrendChartNormalInfo : XmlModelBase<TrendChartNormalInfo>
                                        , ITrendChartNormalModel
    {
        #region Property
    
        /// <summary>
        /// The <see cref="MaxSamplesProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<int> MaxSamplesProperty =
            RegisterProperty<int>(c => c.MaxSamples);
        /// <summary>
        /// Gets MaxSamples.
        /// </summary>
        public int MaxSamples
        {
            // Set to 10 for a new chart and loaded and saved as it is; no rule in this class
            // limits its range.
            get { return GetProperty(MaxSamplesProperty); }
            set { SetProperty(MaxSamplesProperty, value); }
        }
    
        /// <summary>
        /// The <see cref="DirectionProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<TrendChartDirectionType> DirectionProperty =
            RegisterProperty<TrendChartDirectionType>(c => c.Direction);
        /// <summary>
        /// Gets Direction.
        /// </summary>
        public TrendChartDirectionType Direction
        {
            get { return GetProperty(DirectionProperty); }
            set { SetProperty(DirectionProperty, value); }
        }
        
        /// <summary>
        /// The <see cref="IsScrollBarProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<bool> IsScrollBarProperty =
            RegisterProperty<bool>(c => c.IsScrollBar);
        /// <summary>
        /// Gets IsScrollBar.
        /// </summary>
        public bool IsScrollBar
        {
            get { return GetProperty(IsScrollBarProperty); }
            set { SetProperty(IsScrollBarProperty, value); }
        }
    
        /// <summary>
        /// The <see cref="ScrollBarWidthProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty =
            RegisterProperty<int>(c => c.ScrollBarWidth);
        /// <summary>
        /// Gets ScrollBarWidth.
        /// </summary>
        public int ScrollBarWidth
        {
            // Defaults to 20 and goes with IsScrollBar, which is true for a new chart.
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }
    
        /// <summary>
        /// The <see cref="IsRollBackProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<bool> IsRollBackProperty =
            RegisterProperty<bool>(c => c.IsRollBack);
        /// <summary>
        /// Gets IsRollBack.
        /// </summary>
        public bool IsRollBack
        {
            get { return GetProperty(IsRollBackProperty); }
            set { SetProperty(IsRollBackProperty, value); }
        }
    
        /// <summary>
        /// The <see cref="RollBackPointProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<int> RollBackPointProperty =
            RegisterProperty<int>(c => c.RollBackPoint);
        /// <summary>
        /// Gets RollBackPoint.
        /// </summary>
        public int RollBackPoint
        {
            // Defaults to 1. Child_Fetch turns a stored 0 into 1 for DTOs older than version 8, so
            // older documents cannot keep 0 here.
            get { return GetProperty(RollBackPointProperty); }
            set { SetProperty(RollBackPointProperty, value); }
        }
        
        /// <summary>
        /// The <see cref="IsDelimitScreenProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<bool> IsDelimitScreenProperty =
            RegisterProperty<bool>(c => c.IsDelimitScreen);
        /// <summary>
        /// Gets IsDelimitScreen.
        /// </summary>
        public bool IsDelimitScreen
        {
            get { return GetProperty(IsDelimitScreenProperty); }
            set { SetProperty(IsDelimitScreenProperty, value); }
        }

        /// <summary>
        /// The <see cref="PauseAddressProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PauseAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PauseAddress, RelationshipTypes.Child);
        /// <summary>
        /// Gets PauseAddress.
        /// </summary>
        public AddressInfo PauseAddress
        {
            get { return GetProperty(PauseAddressProperty); }
            // Private so that only Child_Create and Child_Fetch swap the child. Edits made inside
            // the address reach the parent through PauseAddress_PropertyChanged, which Init
            // subscribes.
            private set { SetProperty(PauseAddressProperty, value); }
        }
        /// <summary>
        /// Explicit implementation: code working through ITrendChartNormalModel sees only an
        /// IWritableAddress, while this class keeps the concrete AddressInfo.
        /// </summary>
        IWritableAddress ITrendChartNormalModel.PauseAddress
        {
            get { return PauseAddress; }
        }

        /// <summary>
        /// The <see cref="IsRefreshProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<bool> IsRefreshProperty =
            RegisterProperty<bool>(c => c.IsRefresh, RelationshipTypes.Child);
        /// <summary>
        /// Gets IsRefresh.
        /// </summary>
        public bool IsRefresh
        {
            get { return GetProperty(IsRefreshProperty); }
            set { SetProperty(IsRefreshProperty, value); }
        }

        /// <summary>
        /// The <see cref="UseBrowserRegProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<bool> UseBrowserRegProperty =
            RegisterProperty<bool>(c => c.UseBrowserReg);

        /// <summary>
        /// Gets UseBrowserReg.
        /// </summary>
        public bool UseBrowserReg
        {
            get { return GetProperty(UseBrowserRegProperty); }
            set { SetProperty(UseBrowserRegProperty, value); }
        }

        /// <summary>
        /// The <see cref="BrowserAddressProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BrowserAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BrowserAddress, RelationshipTypes.Child);

        /// <summary>
        /// Gets BrowserAddress.
        /// </summary>
        [NotNull]
        public AddressInfo BrowserAddress
        {
            get { return GetProperty(BrowserAddressProperty); }
            // Marked NotNull because Save calls BrowserAddress.Save without a null check.
            // Child_Create always assigns it, and Child_Fetch replaces it only when the DTO
            // carries one.
            private set { SetProperty(BrowserAddressProperty, value); }
        }
        IWritableAddress ITrendChartNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        /// <summary>
        /// The <see cref="AutoRecoverTime"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<int> AutoRecoverTimeProperty =
            RegisterProperty<int>(c => c.AutoRecoverTime, RelationshipTypes.Child);
        /// <summary>
        /// Gets AutoRecoverTime.
        /// </summary>
        public int AutoRecoverTime
        {
            get { return GetProperty(AutoRecoverTimeProperty); }
            // Defaults to 15, both for new charts and for DTOs older than version 2.
            set { SetProperty(AutoRecoverTimeProperty, value); }
        }

        /// <summary>
        /// The IsUseCursorProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseCursorProperty =
            RegisterProperty<bool>(c => c.IsUseCursor);
        /// <summary>
        /// Gets IsUseCursor.
        /// </summary>
        public bool IsUseCursor
        {
            get { return GetProperty(IsUseCursorProperty); }
            set { SetProperty(IsUseCursorProperty, value); }
        }

        /// <summary>
        /// The <see cref="CursorVisibilityProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorVisibilityProperty =
            RegisterProperty<AddressInfo>(c => c.CursorVisibility, RelationshipTypes.Child);
        /// <summary>
        /// Gets CursorVisibility.
        /// </summary>
        public AddressInfo CursorVisibility
        {
            get { return GetProperty(CursorVisibilityProperty); }
            private set { SetProperty(CursorVisibilityProperty, value); }
        }
        IWritableAddress ITrendChartNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }
        /// <summary>
        /// The <see cref="CursorColorProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<string> CursorColorProperty =
            RegisterProperty<string>(c => c.CursorColor);
        /// <summary>
        /// Gets CursorColor.
        /// </summary>
        public string CursorColor
        {
            get { return GetProperty(CursorColorProperty); }
            // Stored as a color name string; new charts use "Red".
            set { SetProperty(CursorColorProperty, value); }
        }

        /// <summary>
        /// The CursorDataAreaProperty.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorDataAreaProperty =
            RegisterProperty<AddressInfo>(c => c.CursorDataArea, RelationshipTypes.Child);

        /// <summary>
        /// Gets CursorDataArea.
        /// </summary>
        public AddressInfo CursorDataArea
        {
            get { return GetProperty(CursorDataAreaProperty); }
            private set { SetProperty(CursorDataAreaProperty, value); }
        }
        IWritableAddress ITrendChartNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        /// <summary>
        /// The IsUseZoomProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseZoomProperty =
            RegisterProperty<bool>(c => c.IsUseZoom);
        /// <summary>
        /// Gets IsUseZoom.
        /// </summary>
        public bool IsUseZoom
        {
            get { return GetProperty(IsUseZoomProperty); }
            // Turning zoom off also clears both zoom modes, so switching IsUseZoom to false never
            // leaves either mode on. Setting a mode to true afterwards is not blocked here.
            set
            {
                SetProperty(IsUseZoomProperty, value);

                if (IsUseZoom == false)
                {
                    // Each mode is written only when it is true, so an already-false mode raises
                    // no extra change. Writing IsRegisterControlZoom also reruns the
                    // RegisterControlZoom rule through its Dependency rule.
                    if (IsTwoTouchZoom) IsTwoTouchZoom = false;
                    if (IsRegisterControlZoom) IsRegisterControlZoom = false;
                }
            }
        }
        /// <summary>
        /// The IsTwoTouchZoom.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTwoTouchZoomProperty =
            RegisterProperty<bool>(c => c.IsTwoTouchZoom);
        /// <summary>
        /// Gets IsTwoTouchZoom.
        /// </summary>
        public bool IsTwoTouchZoom
        {
            get { return GetProperty(IsTwoTouchZoomProperty); }
            set { SetProperty(IsTwoTouchZoomProperty, value); }
        }
        /// <summary>
        /// The IsRegisterControlZoomProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> IsRegisterControlZoomProperty =
            RegisterProperty<bool>(c => c.IsRegisterControlZoom);
        /// <summary>
        /// Gets IsRegisterControlZoom.
        /// </summary>
        public bool IsRegisterControlZoom
        {
            get { return GetProperty(IsRegisterControlZoomProperty); }
            set { SetProperty(IsRegisterControlZoomProperty, value); }
        }
        
        /// <summary>
        /// The <see cref="RegisterControlZoomProperty"/> property's name.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterControlZoomProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterControlZoom, RelationshipTypes.Child);
        /// <summary>
        /// Gets RegisterControlZoom.
        /// </summary>
        public AddressInfo RegisterControlZoom
        {
            get { return GetProperty(RegisterControlZoomProperty); }
            private set { SetProperty(RegisterControlZoomProperty, value); }
        }
        IWritableAddress ITrendChartNormalModel.RegisterControlZoom
        {
            get { return RegisterControlZoom; }
        }

        /// <summary>
        /// The TimeSpanProperty.
        /// </summary>
        public static readonly PropertyInfo<int> TimeSpanProperty =
            RegisterProperty<int>(c => c.TimeSpan);
        /// <summary>
        /// Gets TimeSpan.
        /// </summary>
        public int TimeSpan
        {
            get { return GetProperty(TimeSpanProperty); }
            set { SetProperty(TimeSpanProperty, value); }
        }
        /// <summary>
        /// The IsTimeSpanProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTimeSpanProperty =
            RegisterProperty<bool>(c => c.IsTimeSpan);
        /// <summary>
        /// Gets IsTimeSpan.
        /// </summary>
        public bool IsTimeSpan
        {
            get { return GetProperty(IsTimeSpanProperty); }
            // IsTimeSpan works together with TimeSpanType. TimeSpanAddress is validated and
            // counted as effective only when IsTimeSpan is true and TimeSpanType is Variables.
            set { SetProperty(IsTimeSpanProperty, value); }
        }
        /// <summary>
        /// The TimeSpanTypeProperty.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType> TimeSpanTypeProperty =
            RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType>(c => c.TimeSpanType);
        /// <summary>
        /// Gets TimeSpanType.
        /// </summary>
        public FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType TimeSpanType
        {
            get { return GetProperty(TimeSpanTypeProperty); }
            set { SetProperty(TimeSpanTypeProperty, value); }
        }
        /// <summary>
        /// The TimeSpanAddressProperty.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TimeSpanAddressProperty =
            RegisterProperty<AddressInfo>(c => c.TimeSpanAddress, RelationshipTypes.Child);

        /// <summary>
        /// Gets TimeSpanAddress.
        /// </summary>
        [NotNull]
        public AddressInfo TimeSpanAddress
        {
            get { return GetProperty(TimeSpanAddressProperty); }
            private set { SetProperty(TimeSpanAddressProperty, value); }
        }
        IWritableAddress ITrendChartNormalModel.TimeSpanAddress
        {
            get { return TimeSpanAddress; }
        }
        
        /// <summary>
        /// The DisplayTypeProperty.
        /// </summary>
        public static readonly PropertyInfo<TrendChartDisplayType> DisplayTypeProperty =
            RegisterProperty<TrendChartDisplayType>(c => c.DisplayType);

        /// <summary>
        /// Gets DisplayType.
        /// </summary>
        public TrendChartDisplayType DisplayType
        {
            get { return GetProperty(DisplayTypeProperty); }
            set { SetProperty(DisplayTypeProperty, value); }
        }
        /// <summary>
        /// The HistoryFileAddressProperty.
        /// </summary>
        public static readonly PropertyInfo<AddressData> HistoryFileAddressProperty =
            RegisterProperty<AddressData>(c => c.HistoryFileAddress, RelationshipTypes.Child);

        /// <summary>
        /// Gets HistoryFileAddress.
        /// </summary>
        public AddressData HistoryFileAddress
        {
            get { return GetProperty(HistoryFileAddressProperty); }
            // The setter is public. DisplayTypeRule sets this to null whenever the chart leaves
            // History, so callers must expect null outside History.
            set { SetProperty(HistoryFileAddressProperty, value); }
        }
        INewAddress ITrendChartNormalModel.HistoryFileAddress
        {
            get { return HistoryFileAddress; }
        }
        #endregion Property

        #region 构造函数
        /// <summary>
        /// The private constructor leaves CreateAsChild and FetchAsChild, going through the CSLA
        /// data portal, as the ways to get an instance.
        /// </summary>
        private TrendChartNormalInfo()
        { }

        public static TrendChartNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild runs Child_Create on the new object.
            return DataPortal.CreateChild<TrendChartNormalInfo>();
        }
        #endregion 构造函数

        #region 数据操作
        /// <summary>
        /// Assigns defaults inside BypassPropertyChecks, so no rules run and no change events fire
        /// while the object is filled. base.Child_Create runs at the end, after every property
        /// holds its default.
        /// </summary>
        protected override void Child_Create()
        {
            using(BypassPropertyChecks)
            {
                IsRefresh = false;
                AutoRecoverTime = 15;
                MaxSamples = 10;
                // The direction list offers Horizontal and Vertical; Vertical builds as left to right.
                Direction = TrendChartDirectionType.Vertical;
                IsDelimitScreen = true;
                IsScrollBar = true;
                ScrollBarWidth = 20;
                IsRollBack = false;
                RollBackPoint = 1;
                // Must exist before Init runs. Init subscribes to PropertyChanged on this address
                // and the three created below, and subscribing on a null reference would throw.
                PauseAddress = AddressInfo.CreateAsChild();
                //默认选择是
                PauseAddress.AddressType = AddressType.Bit;

                CursorColor = "Red";

                CursorVisibility = AddressInfo.CreateAsChild();
                CursorVisibility.AddressType = AddressType.Bit;

                CursorDataArea = AddressInfo.CreateAsChild();
                //默认为word类型地址
                CursorDataArea.AddressType = AddressType.Word;
                //数据长度转换为7个WORD
                CursorDataArea.RegCount = 7;

                RegisterControlZoom = AddressInfo.CreateAsChild();
                //默认为word类型地址
                RegisterControlZoom.AddressType = AddressType.Word;

                TimeSpanType = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Constant;
                // TimeSpanAddress and BrowserAddress both start from
                // AddressInfoDto.GetWordAddress(). The first is built with CreateAsChild and the
                // second with FetchAsChild.
                TimeSpanAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());

                // Runs once the four watched addresses exist. The assignments after it do not
                // touch those addresses.
                Init();

                IsTimeSpan = false;
                TimeSpan = 30;

                BrowserAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                DisplayType = TrendChartDisplayType.History;
                // A history chart reads its file number here, as DisplayTypeRule gives it (the rule does not run on create).
                HistoryFileAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, Hmi.DataType.Int32, true);
            }

            base.Child_Create();
        }
    
        /// <summary>
        /// Child_Fetch does not call Init, so within this class a fetched object gets its handlers
        /// and device settings only here. A created object runs Init in Child_Create and again
        /// here.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            Init();
        }

        /// <summary>
        /// Subscribes to four child addresses so that a change inside any of them reruns the rule
        /// of the matching parent property through CheckRulesAndNotifyChanged. It then binds the
        /// two cursor addresses to the local device.
        /// </summary>
        private void Init()
        {
            PauseAddress.PropertyChanged += PauseAddress_PropertyChanged;

            CursorVisibility.PropertyChanged += CursorVisibility_PropertyChanged;
            CursorDataArea.PropertyChanged += CursorDataArea_PropertyChanged;
            RegisterControlZoom.PropertyChanged += RegisterControlZoom_PropertyChanged;

            using (BypassPropertyChecks)
            {
                // The local device comes from the IoC container. Both cursor addresses get it;
                // PauseAddress and RegisterControlZoom do not.
                var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                CursorVisibility.LocalDeviceInfo = deviceInfo;

                // Hides the data type for CursorDataArea, whose type was set to Word with a
                // register count of seven in Child_Create.
                CursorDataArea.DataTypeIsVisible = false;
                CursorDataArea.LocalDeviceInfo = deviceInfo;
                // Picks the register named "LW" on the local device for CursorDataArea. If the
                // device has no such register, SpecifiedRegisterId keeps its previous value.
                var reg = deviceInfo.Registers.FirstOrDefault(t => t.Name == "LW");
                if (reg != null)
                {
                    CursorDataArea.SpecifiedRegisterId = reg.Id;
                }
            }
        }
        #endregion 数据操作

        #region BusinessRule
        /// <summary>
        /// Reruns every rule that is allowed to run in CheckRules. DisplayTypeRule opts out, so
        /// calling this never swaps HistoryFileAddress.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Each Dependency rule makes a change of an enabling flag rerun the rules of the address
        /// it enables. An address error therefore appears or clears as soon as the flag flips, not
        /// only when the address itself is edited.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddPauseAddressRules();

            // Example: with CursorVisibility empty, setting IsUseCursor to true reruns the
            // CursorVisibility rule, which now adds the empty-address error. Setting IsUseCursor
            // back to false reruns it, and the error goes away.
            BusinessRules.AddRule(new Dependency(IsUseCursorProperty, CursorVisibilityProperty));
            AddCursorVisibilityRules();

            BusinessRules.AddRule(new Dependency(IsUseCursorProperty, CursorDataAreaProperty));
            AddCursorDataAreaRules();

            BusinessRules.AddRule(new Dependency(IsRegisterControlZoomProperty,RegisterControlZoomProperty));
            AddRegisterControlZoomRules();


            // TimeSpanAddress depends on two inputs, TimeSpanType and IsTimeSpan, matching the
            // two-part condition in AddTimeSpanAddressRule.
            BusinessRules.AddRule(new Dependency(TimeSpanTypeProperty, TimeSpanAddressProperty));
            BusinessRules.AddRule(new Dependency(IsTimeSpanProperty, TimeSpanAddressProperty));
            BusinessRules.AddRule(new Dependency(UseBrowserRegProperty, BrowserAddressProperty));
            // BrowserAddress is checked by CheckAddressValidRule, which is given UseBrowserReg as
            // an extra input property.
            BusinessRules.AddRule(new CheckAddressValidRule(BrowserAddressProperty, new[] { UseBrowserRegProperty }));

            AddTimeSpanAddressRule();

            BusinessRules.AddRule(new DisplayTypeRule());
        }

        /// <summary>
        /// Runs when DisplayType itself changes and keeps HistoryFileAddress in step with it, so
        /// the address exists only while the chart shows History.
        /// </summary>
        private class DisplayTypeRule : PropertyRule
        {
            public DisplayTypeRule()
                : base(DisplayTypeProperty)
            {
                // With both flags off, the rule runs neither as an affected property of another
                // rule nor during a full CheckRules. It fires only on a direct DisplayType change,
                // so a recheck cannot drop or recreate the history address.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                // Lists HistoryFileAddress as affected, so its change is reported along with the
                // DisplayType change that caused it.
                AffectedProperties.Add(HistoryFileAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (TrendChartNormalInfo)context.Target;

                // When the chart switches back to History, it restores the address kept from the
                // last switch away. If there is none, it creates a new Int32 word address on the
                // current project's device service.
                if (target.DisplayType == TrendChartDisplayType.History)
                {
                    // use history
                    var fsServiceContainer = HmiServices.ProjectService.CurrentProject.Services;
                    // Worked case: going from History to another type stores the address in
                    // _preHistoryFileAddress and clears the property. Going back to History
                    // restores that same object. Two switches in a row between non-History types
                    // store the already-null property, so the next switch to History creates a new
                    // Int32 word address.
                    target.HistoryFileAddress = target._preHistoryFileAddress ??
                                                AddressData.CreateWord(fsServiceContainer.DeviceService, Hmi.DataType.Int32, true);
                }
                else
                {
                    // do not use history
                    target._preHistoryFileAddress = target.HistoryFileAddress;
                    target.HistoryFileAddress = null;
                }
            }
        }
        /// <summary>
        /// A plain field, not a registered property. Save never writes it, so a stored address
        /// lasts only as long as this object.
        /// </summary>
        private AddressData _preHistoryFileAddress;
        /// <summary>
        /// Adds an error only when all three hold: IsTimeSpan is true, TimeSpanType is Variables,
        /// and the address abbreviation is empty. With TimeSpanType Constant, an empty address
        /// passes.
        /// </summary>
        private void AddTimeSpanAddressRule()
        {
            var rule = new Lambda(TimeSpanAddressProperty, t =>
            {
                var target = (TrendChartNormalInfo)t.Target;
                if (target.IsTimeSpan &&
                    target.TimeSpanType == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables && string.IsNullOrEmpty(target.TimeSpanAddress.Abbreviation))
                {
                    //"地址为空"
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}")); 
                }
            });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// This rule has no enabling flag, so an empty PauseAddress abbreviation is an error in
        /// every state. IsPropertyEffective likewise treats PauseAddress as always effective. Only
        /// emptiness is checked here, not IsValid.
        /// </summary>
        private void AddPauseAddressRules()
        {
            var rule = new Lambda(PauseAddressProperty, t =>
            {
                var target = t.Target as TrendChartNormalInfo;
                if (target != null)
                {
                    if (string.IsNullOrEmpty(target.PauseAddress.Abbreviation))
                    {
                        //"地址为空"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}")); 
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Validates CursorVisibility only while IsUseCursor is true, checking validity first and
        /// emptiness second.
        /// </summary>
        private void AddCursorVisibilityRules()
        {
            var rule = new Lambda(CursorVisibilityProperty, t =>
            {
                var target = t.Target as TrendChartNormalInfo;
                if (target != null && target.IsUseCursor)
                {
                    if (target.CursorVisibility.IsValid == false)
                    {
                        //"地址错误"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}")); 
                        // Returning after the validity error means an invalid address reports only
                        // the address-error message, even if its abbreviation is also empty, so
                        // each check yields at most one message.
                        return;
                    }

                    if (string.IsNullOrEmpty(target.CursorVisibility.Abbreviation))
                    {
                        //"地址为空"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}")); 
                    }
                }
            });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Applies the same two-step check to CursorDataArea, also gated by IsUseCursor.
        /// </summary>
        private void AddCursorDataAreaRules()
        {
            var rule = new Lambda(CursorDataAreaProperty, t =>
            {
                var target = t.Target as TrendChartNormalInfo;
                if (target != null && target.IsUseCursor)
                {
                    if (target.CursorDataArea.IsValid == false)
                    {
                        //"地址错误"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}")); 
                        return;
                    }

                    if (string.IsNullOrEmpty(target.CursorDataArea.Abbreviation))
                    {
                        //"地址为空"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}")); 
                    }
                }
            });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Requires both IsUseZoom and IsRegisterControlZoom before checking the register. It
        /// checks validity first and emptiness second, with one message at most.
        /// </summary>
        private void AddRegisterControlZoomRules()
        {
            var rule = new Lambda(RegisterControlZoomProperty, t =>
            {
                var target = t.Target as TrendChartNormalInfo;
                if (target != null && target.IsUseZoom &&
                    target.IsRegisterControlZoom)
                {
                    if (target.RegisterControlZoom.IsValid == false)
                    {
                        //"地址错误"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}")); 
                        return;
                    }

                    if (string.IsNullOrEmpty(target.RegisterControlZoom.Abbreviation))
                    {
                        //"地址为空"
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}")); 
                    }
                }
            });

            BusinessRules.AddRule(rule);
        }
        #endregion BusinessRule

        #region 属性变化调用方法
        /// <summary>
        /// Each handler forwards every property change of its child address, not a chosen one, to
        /// CheckRulesAndNotifyChanged for the matching parent property. That property's rules rerun
        /// and listeners see it as changed. TimeSpanAddress and BrowserAddress go through
        /// OnChildChanged instead.
        /// </summary>
        private void PauseAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PauseAddressProperty);
        }

        private void CursorVisibility_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorVisibilityProperty);
        }
        private void CursorDataArea_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorDataAreaProperty);
        }
        private void RegisterControlZoom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(RegisterControlZoomProperty);
        }
        #endregion 属性变化调用方法

        #region 父组件关系
        /// <summary>
        /// Records, for each address property, which properties decide whether it is in use. These
        /// pairs mirror the Dependency rules and IsPropertyEffective. HistoryFileAddress is listed
        /// as a new-style address, all others as plain addresses.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(
                 CursorVisibilityProperty,
                 IsUseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                CursorDataAreaProperty,
                IsUseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                RegisterControlZoomProperty,
                IsRegisterControlZoomProperty, ReferenceTypes.Address));
            // PauseAddress has no controlling property, as in its rule.
            referenceRelations.Add(new ReferenceRelationInfo(
                PauseAddressProperty, ReferenceTypes.Address));
            // Has two controlling properties, because IsPropertyEffective needs both IsTimeSpan
            // true and TimeSpanType Variables.
            referenceRelations.Add(new ReferenceRelationInfo(
                TimeSpanAddressProperty,
               new IPropertyInfo[] { IsTimeSpanProperty, TimeSpanTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                BrowserAddressProperty,
                UseBrowserRegProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
               HistoryFileAddressProperty,
               DisplayTypeProperty, ReferenceTypes.NewAddress));
        }
        #endregion

        #region CheckPropertyIsEffect
        /// <summary>
        /// Answers whether an address setting is currently in use, from the same flags its rule
        /// reads. Any property not listed here goes to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (CursorVisibilityProperty == property)
            {
                return IsUseCursor;
            }

            if (CursorDataAreaProperty == property)
            {
                return IsUseCursor;
            }

            // Reads IsRegisterControlZoom alone, while the validation rule also requires
            // IsUseZoom.
            if (RegisterControlZoomProperty == property)
            {
                return IsRegisterControlZoom;
            }

            if (PauseAddressProperty == property)
            {
                return true;
            }

            if (property == TimeSpanAddressProperty)
            {
                return IsTimeSpan && TimeSpanType == FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesType.Variables;
            }
            if (property == BrowserAddressProperty)
            {
                return UseBrowserReg;
            }
            if (property == HistoryFileAddressProperty)
            {
                // True exactly for History, the type under which DisplayTypeRule keeps
                // HistoryFileAddress non-null.
                return DisplayType == TrendChartDisplayType.History;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// TimeSpanAddress and BrowserAddress are not subscribed in Init. Here, only a change of
        /// their Abbreviation, reported through CSLA's child-changed event, is raised again as a
        /// change of the parent property. That makes the rules on TimeSpanAddressProperty or
        /// BrowserAddressProperty rerun.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null
                && e.ChildObject == TimeSpanAddress 
                && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(TimeSpanAddressProperty);
            }
            else if (e.ChildObject == BrowserAddress
                && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(BrowserAddressProperty);
            }

            // Called for every child change, matched or not, so the base class's child-change
            // handling always runs.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// A change of IsTimeSpan or TimeSpanType rechecks TimeSpanAddress before the base class
        /// handles the change of the flag itself.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsTimeSpanProperty || property == TimeSpanTypeProperty)
            {
                CheckRulesAndNotifyChanged(TimeSpanAddressProperty);
            }

            base.PropertyHasChanged(property);
        }
        #endregion CheckPropertyIsEffect

        #region Data Access
        /// <summary>
        /// Builds an instance from a DTO through the data portal, which calls Child_Fetch.
        /// </summary>
        public static TrendChartNormalInfo FetchAsChild(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            return DataPortal.FetchChild<TrendChartNormalInfo>(trendChartNormalInfoDto);
        }

        /// <summary>
        /// Upgrades the DTO in place, then copies it into the properties. Each upgrade block fires
        /// when the DTO's Version is below its number, so an old DTO passes through every later
        /// block too. Only the first block writes Version.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            // A null DTO is rejected before any upgrade touches it.
            if (trendChartNormalInfoDto == null)
            {
                throw new ArgumentNullException("trendChartNormalInfoDto");
            }

            // Example: a version 0 DTO gets Version 1 and IsUseZoom true. Since 1 is below 2
            // through 8, it then takes every later default: IsRefresh false, AutoRecoverTime 15,
            // TimeSpan 30, a constant time span with a word address, a word browse address,
            // History with a new Int32 history address, and RollBackPoint 1.
            if (trendChartNormalInfoDto.Version < 1)
            {
                trendChartNormalInfoDto.Version = 1;
                trendChartNormalInfoDto.IsUseZoom = true;
            }

            if (trendChartNormalInfoDto.Version < 2)
            {
                trendChartNormalInfoDto.IsRefresh = false;
                trendChartNormalInfoDto.AutoRecoverTime = 15;
            }

            if (trendChartNormalInfoDto.Version < 3)
            {
                trendChartNormalInfoDto.IsTimeSpan = false;
                trendChartNormalInfoDto.TimeSpan = 30;
            }

            if (trendChartNormalInfoDto.Version < 4)
            {
                trendChartNormalInfoDto.TimeSpanType = FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto.Constant;
                trendChartNormalInfoDto.TimeSpanAddress = AddressInfoDto.GetWordAddress();
            }

            if (trendChartNormalInfoDto.Version < 5)
            {
                trendChartNormalInfoDto.UseBrowserReg = false;
                trendChartNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }

            if (trendChartNormalInfoDto.Version < 6)
            {
                trendChartNormalInfoDto.DisplayType = TrendChartDisplayTypeDto.History;
                // Creates the history address on the current project's device service and stores
                // its saved form in the DTO, so the load below reads it like a stored one.
                trendChartNormalInfoDto.HistoryFileAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, Hmi.DataType.Int32, true).SaveTo();
            }

            if (trendChartNormalInfoDto.Version < 7)
            {
                trendChartNormalInfoDto.IsRollBack = false;
                trendChartNormalInfoDto.RollBackPoint = 1;
            }

            // A version 7 DTO with RollBackPoint 0 gets 1, and one with RollBackPoint 5 keeps 5. A
            // DTO older than 7 already got 1 from the previous block.
            if (trendChartNormalInfoDto.Version < 8)
            {
                if (trendChartNormalInfoDto.RollBackPoint == 0)
                {
                    trendChartNormalInfoDto.RollBackPoint = 1;
                }
            }

            // Values are loaded inside BypassPropertyChecks, so DisplayTypeRule and the address
            // rules do not fire while fields are copied. The code in the IsUseZoom setter still
            // runs.
            using (BypassPropertyChecks)
            {
                MaxSamples = trendChartNormalInfoDto.MaxSamples;
                Direction = trendChartNormalInfoDto.Direction.FromDto();
                IsScrollBar = trendChartNormalInfoDto.IsScrollBar;
                ScrollBarWidth = trendChartNormalInfoDto.ScrollBarWidth;
                IsRollBack = trendChartNormalInfoDto.IsRollBack;
                RollBackPoint = trendChartNormalInfoDto.RollBackPoint;
                IsDelimitScreen = trendChartNormalInfoDto.IsDelimitScreen;
                // A child address missing from the DTO is not assigned, so the property keeps
                // whatever value the new object already had.
                if (trendChartNormalInfoDto.PauseAddress != null)
                {
                    PauseAddress = AddressInfo.FetchAsChild(trendChartNormalInfoDto.PauseAddress);
                }

                IsUseCursor = trendChartNormalInfoDto.IsUseCursor;
                if (trendChartNormalInfoDto.CursorVisibility != null)
                {
                    CursorVisibility = AddressInfo.FetchAsChild(trendChartNormalInfoDto.CursorVisibility);
                }
                CursorColor = trendChartNormalInfoDto.CursorColor;
                if (trendChartNormalInfoDto.CursorDataArea != null)
                {
                    CursorDataArea = AddressInfo.FetchAsChild(trendChartNormalInfoDto.CursorDataArea);
                }

                // The two zoom modes are loaded before IsUseZoom. If the stored IsUseZoom is
                // false, its setter then clears both modes, whatever the DTO held for them.
                IsTwoTouchZoom = trendChartNormalInfoDto.IsTwoTouchZoom;
                IsRegisterControlZoom = trendChartNormalInfoDto.IsRegisterControlZoom;
                if (trendChartNormalInfoDto.RegisterControlZoom != null)
                {
                    RegisterControlZoom = AddressInfo.FetchAsChild(trendChartNormalInfoDto.RegisterControlZoom);
                }

                IsUseZoom = trendChartNormalInfoDto.IsUseZoom;
                IsRefresh = trendChartNormalInfoDto.IsRefresh;
                AutoRecoverTime = trendChartNormalInfoDto.AutoRecoverTime;
                IsTimeSpan = trendChartNormalInfoDto.IsTimeSpan;
                TimeSpan = trendChartNormalInfoDto.TimeSpan;
                TimeSpanType = trendChartNormalInfoDto.TimeSpanType.FromDto();
                if (trendChartNormalInfoDto.TimeSpanAddress != null)
                {
                    TimeSpanAddress = AddressInfo.FetchAsChild(trendChartNormalInfoDto.TimeSpanAddress);
                }
                if (trendChartNormalInfoDto.BrowserAddress != null)
                {
                    BrowserAddress = AddressInfo.FetchAsChild(trendChartNormalInfoDto.BrowserAddress);
                }
                UseBrowserReg = trendChartNormalInfoDto.UseBrowserReg;
                // Setting DisplayType here does not trigger DisplayTypeRule. HistoryFileAddress is
                // therefore filled directly below, and only for History; for any other type it
                // stays unset, like the null the rule would give.
                DisplayType = trendChartNormalInfoDto.DisplayType.FromDto();

                if (DisplayType == TrendChartDisplayType.History)
                {
                    HistoryFileAddress = new Hmi.Models.Address.AddressData(trendChartNormalInfoDto.HistoryFileAddress);
                }
            }
            OnFetched();
        }

        /// <summary>
        /// Writes every setting into the given DTO, reusing child DTOs it already holds and
        /// creating missing ones. It ends by stamping Version 8, so Child_Fetch applies no upgrade
        /// block to the result.
        /// </summary>
        public void Save(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            if (trendChartNormalInfoDto == null)
            {
                throw new ArgumentNullException("trendChartNormalInfoDto");
            }
            trendChartNormalInfoDto.MaxSamples = MaxSamples;
            trendChartNormalInfoDto.Direction = Direction.ToDto();
            trendChartNormalInfoDto.IsScrollBar = IsScrollBar;
            trendChartNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            trendChartNormalInfoDto.IsRollBack = IsRollBack;
            trendChartNormalInfoDto.RollBackPoint = RollBackPoint;
            trendChartNormalInfoDto.IsDelimitScreen = IsDelimitScreen;
            trendChartNormalInfoDto.IsUseZoom = IsUseZoom;
            // Optional child addresses are saved only when present. A null address leaves the
            // DTO's existing child DTO as it was.
            if (PauseAddress != null)
            {
                if (trendChartNormalInfoDto.PauseAddress == null)
                {
                    trendChartNormalInfoDto.PauseAddress = new AddressInfoDto();
                }
                PauseAddress.Save(trendChartNormalInfoDto.PauseAddress);
            }

            trendChartNormalInfoDto.IsUseCursor = IsUseCursor;
            if (CursorVisibility != null)
            {
                if (trendChartNormalInfoDto.CursorVisibility == null)
                {
                    trendChartNormalInfoDto.CursorVisibility = new AddressInfoDto();
                }
                CursorVisibility.Save(trendChartNormalInfoDto.CursorVisibility);
            }
            trendChartNormalInfoDto.CursorColor = CursorColor;
            if (CursorDataArea != null)
            {
                if (trendChartNormalInfoDto.CursorDataArea == null)
                {
                    trendChartNormalInfoDto.CursorDataArea = new AddressInfoDto();
                }
                CursorDataArea.Save(trendChartNormalInfoDto.CursorDataArea);
            }

            trendChartNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            trendChartNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;
            if (RegisterControlZoom != null)
            {
                if (trendChartNormalInfoDto.RegisterControlZoom == null)
                {
                    trendChartNormalInfoDto.RegisterControlZoom = new AddressInfoDto();
                }
                RegisterControlZoom.Save(trendChartNormalInfoDto.RegisterControlZoom);
            }
            trendChartNormalInfoDto.IsRefresh = IsRefresh;
            trendChartNormalInfoDto.AutoRecoverTime = AutoRecoverTime;

            trendChartNormalInfoDto.IsTimeSpan = IsTimeSpan;
            trendChartNormalInfoDto.TimeSpan = TimeSpan;
            trendChartNormalInfoDto.TimeSpanType = TimeSpanType.ToDto();
            // TimeSpanAddress and BrowserAddress are saved without a null check. Before Save fills
            // them, a missing TimeSpanAddress DTO starts empty and a missing BrowserAddress DTO
            // starts as a word address.
            if (trendChartNormalInfoDto.TimeSpanAddress == null)
            {
                trendChartNormalInfoDto.TimeSpanAddress = new AddressInfoDto();
            }
            TimeSpanAddress.Save(trendChartNormalInfoDto.TimeSpanAddress);
            if (trendChartNormalInfoDto.BrowserAddress == null)
            {
                trendChartNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }
            BrowserAddress.Save(trendChartNormalInfoDto.BrowserAddress);
            trendChartNormalInfoDto.UseBrowserReg = UseBrowserReg;
            trendChartNormalInfoDto.DisplayType = DisplayType.ToDto();
            // For non-History types, HistoryFileAddress is null and is not written, so the DTO
            // keeps whatever history address it had before.
            if (DisplayType == TrendChartDisplayType.History)
            {
                trendChartNormalInfoDto.HistoryFileAddress = HistoryFileAddress.SaveTo();
            }
            // Must stay equal to the highest upgrade block number in Child_Fetch, so that saved
            // DTOs skip all upgrades on the next load.
            trendChartNormalInfoDto.Version = 8;
        }
        #endregion Data Access
    }
}
