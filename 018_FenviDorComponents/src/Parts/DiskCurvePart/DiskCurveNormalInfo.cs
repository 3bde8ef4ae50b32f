/*
 * Holds the normal settings of a disk curve part as a CSLA business object: boolean flags, numeric
 * ranges, a cursor colour and ten child AddressInfo objects, nine of which are switched on by a
 * boolean flag. New objects come from CreateAsChild, which fills defaults in Child_Create.
 * FetchAsChild routes a DiskCurveNormalInfoDto through Child_Fetch, which first upgrades the DTO
 * from older versions and then copies its values in, and Save writes everything back and stamps
 * version 4. Each flag is tied to its address three ways: Dependency and CheckAddressValidRule
 * rules, reference relations, and IsPropertyEffective. OnChildChanged forwards edits made inside
 * child addresses to the parent so rules rerun, and keeps the time origin address's word count
 * derived from its data type. Init, run on creation and again when the object is referenced in a
 * project, binds the cursor addresses to the local device.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using FenviDor;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    /// <summary>
    /// Every value is registered through RegisterProperty and kept by CSLA's field manager, so
    /// reads and writes go through GetProperty and SetProperty rather than backing fields. The
    /// AddressInfo properties are registered as Child relationships, so the parent tracks their
    /// state and receives their change events in OnChildChanged.
    /// </summary>
    [Serializable]
    public class DiskCurveNormalInfo : XmlModelBase<DiskCurveNormalInfo>, IDiskCurveNormalModel
    {
        #region 公共属性

        #region 开始地址

        #region 是否使用变量地址作为开始地址

        /// <summary>
        /// Gates StarPositionAddress: the address is effective, validated and listed as a reference
        /// only while this flag is true, and changing it re-runs the address rule through a
        /// Dependency rule.
        /// </summary>
        public static readonly PropertyInfo<bool> IsStartPositionVarProperty = RegisterProperty<bool>(
            c => c.IsStartPositionVar);

        /// <summary>
        /// 是否使用变量地址作为开始地址
        /// </summary>
        public bool IsStartPositionVar
        {
            get
            {
                return GetProperty(IsStartPositionVarProperty);
            }
            set
            {
                SetProperty(IsStartPositionVarProperty, value);
            }
        }
        #endregion
        #region 开始地址类型

        /// <summary>
        /// Stored in the DTO through the ToDto and FromDto conversions; Child_Create defaults it to
        /// Point.
        /// </summary>
        public static readonly PropertyInfo<DiskCurveStartPositionType> StartPositionTypeProperty = RegisterProperty<DiskCurveStartPositionType>(
            c => c.StartPositionType);
        /// <summary>
        /// 开始地址类型
        /// </summary>
        public DiskCurveStartPositionType StartPositionType
        {
            get { return GetProperty(StartPositionTypeProperty); }
            set { SetProperty(StartPositionTypeProperty, value); }
        }
        #endregion
        #region 开始地址信息

        /// <summary>
        /// The private setter means only Child_Create and Child_Fetch replace this child; callers
        /// change the existing AddressInfo in place, and those edits reach the parent through
        /// OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StarPositionAddressProperty = RegisterProperty<AddressInfo>(c => c.StarPositionAddress, RelationshipTypes.Child);

        /// <summary>
        /// 开始地址信息
        /// </summary>
        [NotNull]
        public AddressInfo StarPositionAddress
        {
            get { return GetProperty(StarPositionAddressProperty); }
            private set { SetProperty(StarPositionAddressProperty, value); }
        }
        #endregion
        #endregion
        #region 时间量程相关

        #region 是否使用变量地址作为时间量程地址

        /// <summary>
        /// Gates TimeLengthAddress in IsPropertyEffective, in its validation rule and in its
        /// reference relation; TimeLength itself is stored whatever this flag holds.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTimeVarProperty = RegisterProperty<bool>(
            c => c.IsTimeVar);
        /// <summary>
        /// 是否使用变量地址作为时间量程地址
        /// </summary>
        public bool IsTimeVar
        {
            get { return GetProperty(IsTimeVarProperty); }
            set { SetProperty(IsTimeVarProperty, value); }
        }
        #endregion
        #region 时间量程

        /// <summary>
        /// Defaults to 1. No rule checks its range, so any int, including zero or a negative value,
        /// is accepted and saved as is.
        /// </summary>
        public static readonly PropertyInfo<int> TimeLengthProperty = RegisterProperty<int>(c => c.TimeLength);
        /// <summary>
        /// 时间量程
        /// </summary>
        public int TimeLength
        {
            get { return GetProperty(TimeLengthProperty); }
            set { SetProperty(TimeLengthProperty, value); }
        }
        #endregion
        #region 量程刻度

        /// <summary>
        /// Defaults to 10 and, like TimeLength, has no range rule attached.
        /// </summary>
        public static readonly PropertyInfo<int> ScaleProperty = RegisterProperty<int>(c => c.Scale);
        /// <summary>
        /// 量程刻度
        /// </summary>
        public int Scale
        {
            get { return GetProperty(ScaleProperty); }
            set { SetProperty(ScaleProperty, value); }
        }
        #endregion
        #region 时间量程信息

        /// <summary>
        /// Created as a word address; it only counts while IsTimeVar is true.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TimeLengthAddressProperty = RegisterProperty<AddressInfo>(
            c => c.TimeLengthAddress, RelationshipTypes.Child);

        /// <summary>
        /// 时间量程地址信息
        /// </summary>
        [NotNull]
        public AddressInfo TimeLengthAddress
        {
            get { return GetProperty(TimeLengthAddressProperty); }
            private set { SetProperty(TimeLengthAddressProperty, value); }
        }
        #endregion

        #endregion
        #region 曲线暂停地址信息地址

        /// <summary>
        /// The one address with no enabling flag: the Lambda rule from AddPauseAddressRules always
        /// requires its abbreviation, and its reference relation is registered without a flag.
        /// Created as a bit address.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PauseAddressProperty = RegisterProperty<AddressInfo>(
            c => c.PauseAddress, RelationshipTypes.Child);

        /// <summary>
        /// 曲线暂停地址信息
        /// </summary>
        [NotNull]
        public AddressInfo PauseAddress
        {
            get { return GetProperty(PauseAddressProperty); }
            private set { SetProperty(PauseAddressProperty, value); }
        }
        #endregion
        #region 数据指针

        #region 是否使用光标指针

        /// <summary>
        /// One flag for two addresses: both CursorVisibility and CursorDataArea depend on it for
        /// validation, references and effectiveness.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseCursorProperty = RegisterProperty<bool>(
            c => c.IsUseCursor);
        /// <summary>
        /// 是否使用光标指针
        /// </summary>
        public bool IsUseCursor
        {
            get { return GetProperty(IsUseCursorProperty); }
            set { SetProperty(IsUseCursorProperty, value); }
        }
        #endregion
        #region 光标可见性

        /// <summary>
        /// Created as a bit address; Init attaches the local device to it each time Init runs.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorVisibilityProperty = RegisterProperty<AddressInfo>(
            c => c.CursorVisibility, RelationshipTypes.Child);
        /// <summary>
        /// 光标可见性
        /// </summary>
        [NotNull]
        public AddressInfo CursorVisibility
        {
            get { return GetProperty(CursorVisibilityProperty); }
            private set { SetProperty(CursorVisibilityProperty, value); }
        }
        #endregion
        #region 光标颜色

        /// <summary>
        /// Free text with no validation; Child_Create sets "Red" and Save and Child_Fetch copy it
        /// unchanged.
        /// </summary>
        public static readonly PropertyInfo<string> CursorColorProperty = RegisterProperty<string>(
            c => c.CursorColor);
        /// <summary>
        /// 光标颜色
        /// </summary>
        public string CursorColor
        {
            get { return GetProperty(CursorColorProperty); }
            set { SetProperty(CursorColorProperty, value); }
        }
        #endregion
        #region 光标数据区

        /// <summary>
        /// Created as a word address with a register count of 7. Init hides its data type and, when
        /// the local device has a register named "LW", pins it to that register.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorDataAreaProperty = RegisterProperty<AddressInfo>(
            c => c.CursorDataArea, RelationshipTypes.Child);
    
        /// <summary>
        /// 光标数据区
        /// </summary>
        [NotNull]
        public AddressInfo CursorDataArea
        {
        		get { return GetProperty(CursorDataAreaProperty); }
        		private set { SetProperty(CursorDataAreaProperty, value); }
        	}
        #endregion
        #region 使用游标上下移动缩放

        /// <summary>
        /// A plain flag with no address, rule or reference attached; it is only carried between the
        /// object and the DTO.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseZoomProperty = RegisterProperty<bool>(
            c => c.IsUseZoom);

        /// <summary>
        /// 是否使用游标上下移动缩放
        /// </summary>
        public bool IsUseZoom
        {
            get { return GetProperty(IsUseZoomProperty); }
            set { SetProperty(IsUseZoomProperty, value); }
        }
        #endregion
        #region 使用游标双指缩放

        /// <summary>
        /// Like IsUseZoom, this flag is only saved and loaded; nothing else in the class reads it.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTwoTouchZoomProperty = RegisterProperty<bool>(
           c => c.IsTwoTouchZoom);

        /// <summary>
        /// 是否使用游标双指缩放
        /// </summary>
        public bool IsTwoTouchZoom
        {
            get { return GetProperty(IsTwoTouchZoomProperty); }
            set { SetProperty(IsTwoTouchZoomProperty, value); }
        }
        #endregion
        #region 变量地址缩放
    
    		/// <summary>
    		/// Gates RegisterControlZoom for validation, references and IsPropertyEffective.
    		/// </summary>
    		public static readonly PropertyInfo<bool> IsRegisterControlZoomProperty = RegisterProperty<bool>(
    			c => c.IsRegisterControlZoom);
    
        /// <summary>
        /// 是否使用变量地址缩放
        /// </summary>
        public bool IsRegisterControlZoom {
    		get { return GetProperty(IsRegisterControlZoomProperty); }
    		set { SetProperty(IsRegisterControlZoomProperty, value); }
    	}
    
    	/// <summary>
    	/// Word address used while IsRegisterControlZoom is true; it has no explicit interface
    	/// property in the block below.
    	/// </summary>
    	public static readonly PropertyInfo<AddressInfo> RegisterControlZoomProperty = RegisterProperty<AddressInfo>(
    		c => c.RegisterControlZoom, RelationshipTypes.Child);
    
    	/// <summary>
    	/// 变量地址缩放
    	/// </summary>
    	[NotNull]
    	public AddressInfo RegisterControlZoom
        	{
            get { return GetProperty(RegisterControlZoomProperty); }
            private set { SetProperty(RegisterControlZoomProperty, value); }
        	}
        #endregion


        #endregion
        #region 浏览地址
    
    	/// <summary>
    	/// Introduced with DTO version 1: older DTOs are given false here and a fresh word address
    	/// in Child_Fetch.
    	/// </summary>
    	public static readonly PropertyInfo<bool> UseBrowserRegProperty = RegisterProperty<bool>(c => c.UseBrowserReg);

        /// <summary>
        /// 是否使用变量地址浏览
        /// </summary>
        public bool UseBrowserReg
    	{
    		get { return GetProperty(UseBrowserRegProperty); }
    		set { SetProperty(UseBrowserRegProperty, value); }
    	}
    
    	/// <summary>
    	/// Only effective and validated while UseBrowserReg is true.
    	/// </summary>
    	public static readonly PropertyInfo<AddressInfo> BrowserAddressProperty = RegisterProperty<AddressInfo>(
    		c => c.BrowserAddress, RelationshipTypes.Child);
    
    	/// <summary>
    	/// 浏览地址
    	/// </summary>
    	[NotNull]
    	public AddressInfo BrowserAddress
        	{
            get { return GetProperty(BrowserAddressProperty); }
            private set { SetProperty(BrowserAddressProperty, value); }
        	}
        #endregion
        #region 上一个变量地址
    
    	/// <summary>
    	/// Introduced with DTO version 2 together with UseNexReg; older DTOs get false and fresh
    	/// word addresses for both.
    	/// </summary>
    	public static readonly PropertyInfo<bool> UsePreRegProperty = RegisterProperty<bool>(c => c.UsePreReg);
    
        /// <summary>
        /// 使用上一个变量地址
        /// </summary>
        public bool UsePreReg
        {
            get { return GetProperty(UsePreRegProperty); }
            set { SetProperty(UsePreRegProperty, value); }
        }
    
    	/// <summary>
    	/// Only effective and validated while UsePreReg is true.
    	/// </summary>
    	public static readonly PropertyInfo<AddressInfo> PreAddressProperty = RegisterProperty<AddressInfo>(
    		c => c.PreAddress, RelationshipTypes.Child);
    
    	/// <summary>
    	/// 上一个变量地址
    	/// </summary>
    	[NotNull]
    	public AddressInfo PreAddress
        	{
            get { return GetProperty(PreAddressProperty); }
            private set { SetProperty(PreAddressProperty, value); }
        	}
        #endregion
        #region 下一个变量地址
    
    	/// <summary>
    	/// Introduced with DTO version 2 alongside UsePreReg.
    	/// </summary>
    	public static readonly PropertyInfo<bool> UseNexRegProperty = RegisterProperty<bool>(c => c.UseNexReg);
    
        /// <summary>
        /// 使用下一个变量地址
        /// </summary>
        public bool UseNexReg
        {
            get { return GetProperty(UseNexRegProperty); }
            set { SetProperty(UseNexRegProperty, value); }
        }
    
    	/// <summary>
    	/// Only effective and validated while UseNexReg is true.
    	/// </summary>
    	public static readonly PropertyInfo<AddressInfo> NexAddressProperty = RegisterProperty<AddressInfo>(
    		c => c.NexAddress, RelationshipTypes.Child);
    
    	/// <summary>
    	/// 下一个变量地址
    	/// </summary>
    	[NotNull]
    	public AddressInfo NexAddress
        	{
            get { return GetProperty(NexAddressProperty); }
            private set { SetProperty(NexAddressProperty, value); }
        	}
        #endregion
        #region 白天时间量程
    
    	/// <summary>
    	/// Introduced with DTO version 3; older DTOs and new objects both start at 0, and no rule
    	/// bounds it.
    	/// </summary>
    	public static readonly PropertyInfo<int> DayLengthProperty = RegisterProperty<int>(c => c.DayLength);
    
        /// <summary>
        /// 白天时间量程
        /// </summary>
        public int DayLength
    	{
    		get { return GetProperty(DayLengthProperty); }
    		set { SetProperty(DayLengthProperty, value); }
    	}
        #endregion
        #region 时间原点

        /// <summary>
        /// Introduced with DTO version 4; gates TimeOriginAddress.
        /// </summary>
        public static readonly PropertyInfo<bool> UseTimeOriginProperty = RegisterProperty<bool>(c => c.UseTimeOrigin);

        /// <summary>
        /// 使用时间原点
        /// </summary>
        public bool UseTimeOrigin
        {
            get { return GetProperty(UseTimeOriginProperty); }
            set { SetProperty(UseTimeOriginProperty, value); }
        }

        /// <summary>
        /// Starts with a word count of 6. After that, OnChildChanged recomputes the count through
        /// ShiftTimeOriginAddressLength whenever the address's abbreviation, data type or tag name
        /// changes.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TimeOriginAddressProperty = RegisterProperty<AddressInfo>(
            c => c.TimeOriginAddress, RelationshipTypes.Child);

        /// <summary>
        /// 时间原点信息
        /// </summary>
        [NotNull]
        public AddressInfo TimeOriginAddress
        {
            get { return GetProperty(TimeOriginAddressProperty); }
            private set { SetProperty(TimeOriginAddressProperty, value); }
        }
        #endregion

        #endregion

        #region 接口属性

        /// <summary>
        /// Explicit implementations hand the child addresses out as IWritableAddress, so interface
        /// users get the narrower type while class users keep the full AddressInfo.
        /// </summary>
        IWritableAddress IDiskCurveNormalModel.StarPositionAddress
        {
            get { return StarPositionAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.TimeLengthAddress
        {
            get { return TimeLengthAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.PauseAddress
        {
            get { return PauseAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        IWritableAddress IDiskCurveNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }


        IWritableAddress IDiskCurveNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.PreAddress
        {
            get { return PreAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.NexAddress
        {
            get { return NexAddress; }
        }

        IWritableAddress IDiskCurveNormalModel.TimeOriginAddress
        {
            get { return TimeOriginAddress; }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// Kill Construct Method
        /// </summary>
        private DiskCurveNormalInfo() { }

        /// <summary>
        /// Child addresses raise change events for their own properties. Without re-raising them as
        /// changes of the parent property, rules such as the pause-address check would not rerun
        /// after the user edits an address.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // An event without a child object returns early and also skips base.OnChildChanged.
            if (e.ChildObject == null)
                return;
            // Only an Abbreviation change is forwarded, because that is the child value the
            // parent's rules read. PropertyHasChanged on the matching parent property re-runs its
            // rules and raises its change notification.
            if (e.ChildObject == TimeLengthAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(TimeLengthAddressProperty);
            }
            else if (e.ChildObject == PauseAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(PauseAddressProperty);
            }
            else if (e.ChildObject == CursorVisibility
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(CursorVisibilityProperty);
            }
            else if (e.ChildObject == CursorDataArea
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(CursorDataAreaProperty);
            }
            else if (e.ChildObject == RegisterControlZoom
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(RegisterControlZoomProperty);
            }
            else if (e.ChildObject == StarPositionAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(StarPositionAddressProperty);
            }
            else if (e.ChildObject == BrowserAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(BrowserAddressProperty);
            }
            else if (e.ChildObject == PreAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(PreAddressProperty);
            }
            else if (e.ChildObject == NexAddress
                && e.PropertyChangedArgs.PropertyName == "Abbreviation")
            {
                PropertyHasChanged(NexAddressProperty);
            }
            else if (e.ChildObject == TimeOriginAddress)
            {
                // The time origin address also resizes itself. An Abbreviation change is forwarded
                // like the others and then resizes, while DataType or TagName changes only resize.
                if (e.PropertyChangedArgs.PropertyName == "Abbreviation")
                {
                    PropertyHasChanged(TimeOriginAddressProperty);
                    ShiftTimeOriginAddressLength();
                }
                else if (e.PropertyChangedArgs.PropertyName == "DataType" ||
                    e.PropertyChangedArgs.PropertyName == "TagName")
                {
                    // DataType and TagName changes are not forwarded with PropertyHasChanged; they
                    // only trigger the word-count recalculation.
                    ShiftTimeOriginAddressLength();
                }
            }
            // Runs for every non-null child event, forwarded or not, so the base class still sees
            // all of them.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// Sets the time origin word count to six times the data type's word count, divided by the
        /// register's word width. For example, a two-word data type on a one-word register gives
        /// 2*6/1 = 12, and a one-word type on a two-word register gives 1*6/2 = 3. Integer division
        /// drops any remainder.
        /// </summary>
        private void ShiftTimeOriginAddressLength()
        {
            // Without register info there is no width to divide by, so the current word count is
            // left unchanged.
            if (TimeOriginAddress.RegInfo != null)
            {
                TimeOriginAddress.SetWordCount(
                    (TimeOriginAddress.DataType.GetWordCount() * 6) /
                    TimeOriginAddress.RegInfo.AddressWidth.GetWordCount());
            }
        }

        /// <summary>
        /// Public entry point that re-runs every registered business rule on demand, for example
        /// after values were set while property checks were bypassed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        #endregion

        #region 异常相关

        /// <summary>
        /// Every flagged address gets a pair of rules. The Dependency rule makes a change of the
        /// flag re-run the address's rules, and CheckAddressValidRule validates the address with
        /// the flag passed as an extra input property.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The pause address rule is added first and stands alone: it has no Dependency rule
            // because no flag gates it.
            AddPauseAddressRules();
            BusinessRules.AddRule(new Dependency(IsTimeVarProperty,
                                                     TimeLengthAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(TimeLengthAddressProperty,
                                                   new[] { IsTimeVarProperty }));
            BusinessRules.AddRule(new Dependency(IsUseCursorProperty,
                                                     CursorVisibilityProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(CursorVisibilityProperty,
                                                   new[] { IsUseCursorProperty }));
            // IsUseCursor feeds two Dependency rules, one for each cursor address, so toggling it
            // revalidates both.
            BusinessRules.AddRule(new Dependency(IsUseCursorProperty,
                                                     CursorDataAreaProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(CursorDataAreaProperty,
                                                   new[] { IsUseCursorProperty }));
            BusinessRules.AddRule(new Dependency(IsRegisterControlZoomProperty,
                                                     RegisterControlZoomProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(RegisterControlZoomProperty,
                                                   new[] { IsRegisterControlZoomProperty }));
            BusinessRules.AddRule(new Dependency(IsStartPositionVarProperty,
                                                     StarPositionAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(StarPositionAddressProperty,
                                                   new[] { IsStartPositionVarProperty }));
            BusinessRules.AddRule(new Dependency(UseBrowserRegProperty,
                                                     BrowserAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(BrowserAddressProperty,
                                                   new[] { UseBrowserRegProperty }));
            BusinessRules.AddRule(new Dependency(UsePreRegProperty,
                                                     PreAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(PreAddressProperty,
                                                   new[] { UsePreRegProperty }));
            BusinessRules.AddRule(new Dependency(UseNexRegProperty,
                                                     NexAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(NexAddressProperty,
                                                   new[] { UseNexRegProperty }));
            BusinessRules.AddRule(new Dependency(UseTimeOriginProperty,
                                                     TimeOriginAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(TimeOriginAddressProperty,
                                                   new[] { UseTimeOriginProperty }));
        }

        private void AddPauseAddressRules()
        {
            // A Lambda rule bound to PauseAddressProperty reports an error whenever the pause
            // address has no abbreviation. It runs when PauseAddressProperty is checked, which
            // OnChildChanged triggers on each abbreviation edit.
            Lambda rule = new Lambda(PauseAddressProperty,
                    t =>
                    {
                        // The rule context's Target is the object being validated, so the cast
                        // gives access to its current PauseAddress.
                        var owner = (DiskCurveNormalInfo)t.Target;
                        if (string.IsNullOrEmpty(owner.PauseAddress.Abbreviation))
                        {
                            // The message text is resolved from a resource reference through
                            // StringParser.Parse when the rule fails.
                            t.AddErrorResult(
                                StringParser.Parse(
                                "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}"));
                        }
                    });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Registers each child address as an Address reference together with the flag that enables
        /// it, keeping the same flag pairs used by the rules and IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(CursorVisibilityProperty, IsUseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CursorDataAreaProperty, IsUseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(RegisterControlZoomProperty, IsRegisterControlZoomProperty, ReferenceTypes.Address));
            // PauseAddress is registered without a flag, matching the rule that always requires
            // it.
            referenceRelations.Add(new ReferenceRelationInfo(PauseAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TimeLengthAddressProperty, IsTimeVarProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StarPositionAddressProperty, IsStartPositionVarProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BrowserAddressProperty, UseBrowserRegProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(PreAddressProperty, UsePreRegProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(NexAddressProperty, UseNexRegProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TimeOriginAddressProperty, UseTimeOriginProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Reports a flagged address as effective only while its flag is true; CursorVisibility and
        /// CursorDataArea both follow IsUseCursor. PauseAddress and all non-address properties fall
        /// through to the base answer.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == StarPositionAddressProperty)
            {
                return IsStartPositionVar;
            }
            if (property == TimeLengthAddressProperty)
            {
                return IsTimeVar;
            }
            if (property == RegisterControlZoomProperty)
            {
                return IsRegisterControlZoom;
            }
            if (property == CursorVisibilityProperty)
            {
                return IsUseCursor;
            }
            if (property == CursorDataAreaProperty)
            {
                return IsUseCursor;
            }
            if (property == BrowserAddressProperty)
            {
                return UseBrowserReg;
            }
            if (property == PreAddressProperty)
            {
                return UsePreReg;
            }
            if (property == NexAddressProperty)
            {
                return UseNexReg;
            }
            if (property == TimeOriginAddressProperty)
            {
                return UseTimeOrigin;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region Factory Methods

        #region 构造方法


        /// <summary>
        /// 创建Child对象，使用新的默认值
        /// </summary>
        [NotNull]
        public static DiskCurveNormalInfo CreateAsChild()
        {
            // The data portal builds the object through the private constructor and then runs
            // Child_Create to fill the defaults.
            return DataPortal.CreateChild<DiskCurveNormalInfo>();
        }

        /// <summary>
        /// Sets the default for every property, creating each child address fresh, so a new object
        /// never has a null address.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks and change notifications while the
            // defaults are assigned one by one, so no rule fires on a half-built object.
            using (BypassPropertyChecks)
            {
                IsStartPositionVar = false;
                StarPositionAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                IsTimeVar = false;
                TimeLength = 1;
                Scale = 10;
                StartPositionType = DiskCurveStartPositionType.Point;
                PauseAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                TimeLengthAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                CursorColor = "Red";
                CursorVisibility = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                CursorDataArea = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                CursorDataArea.RegCount = 7;

                RegisterControlZoom = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                BrowserAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                PreAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                NexAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                DayLength = 0;

                TimeOriginAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                // Six matches the multiplier in ShiftTimeOriginAddressLength when the data type
                // and the register both span one word.
                TimeOriginAddress.SetWordCount(6);

                // Init runs inside the bypass block, after CursorVisibility and CursorDataArea
                // exist, because it writes into both.
                Init();
            }
            // Runs after the bypass block ends, so the base creation logic sees a fully defaulted
            // object.
            base.Child_Create();
        }
        /// <summary>
        /// A referenced object is re-bound to the current local device. Child_Fetch never calls
        /// Init, so fetched objects get these settings only at this point.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // Init must follow base.OnReferenced, which completes the reference step before the
            // cursor addresses are re-bound.
            Init();
        }

        /// <summary>
        /// 部分属性默认初始化
        /// </summary>
        private void Init()
        {
            // Writes into child addresses without triggering the parent's rule checks.
            using (BypassPropertyChecks)
            {
                // The local device is looked up through the IoC container on each call rather than
                // cached, so a later call picks up whatever the manager returns at that point.
                AddressDeviceInfo localDevice = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

                CursorVisibility.LocalDeviceInfo = localDevice;
                CursorDataArea.DataTypeIsVisible = false;
                CursorDataArea.LocalDeviceInfo = localDevice;
                // Register lookup is by exact name; when no register is named "LW", the data area
                // keeps whatever register it already had.
                var registerInfo = localDevice.Registers.FirstOrDefault(t => t.Name == "LW");
                if (registerInfo != null)
                {
                    CursorDataArea.SpecifiedRegisterId = registerInfo.Id;
                }
            }
        }

        /// <summary>
        /// 创建Child对象，使用Dto中的值
        /// </summary>
        /// <param name="diskCurveNormalInfoDto">Dto对象</param>
        [NotNull]
        public static DiskCurveNormalInfo FetchAsChild(
            [NotNull]DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            // The null check runs before the data portal call, so a null DTO fails here with the
            // parameter name instead of inside the portal.
            if (diskCurveNormalInfoDto == null)
                throw new ArgumentNullException("diskCurveNormalInfoDto");
            // The data portal creates the instance and invokes the private Child_Fetch with this
            // DTO by reflection, which is why Child_Fetch is marked UsedImplicitly.
            return DataPortal.FetchChild<DiskCurveNormalInfo>(diskCurveNormalInfoDto);
        }

        /// <summary>
        /// 使用Dto中的值Fetch后续处理
        /// </summary>
        /// <param name="diskCurveNormalInfoDto">Dto对象</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(
            [NotNull]DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            // Repeats the null check because the data portal can reach this method without going
            // through FetchAsChild.
            if (diskCurveNormalInfoDto == null)
                throw new ArgumentNullException("diskCurveNormalInfoDto");
            #region 版本处理

            // The upgrade blocks are cumulative and change the caller's DTO in place. A version 0
            // DTO passes through all four; a version 2 DTO only gets DayLength 0 and the time
            // origin defaults from the last two blocks.
            if (diskCurveNormalInfoDto.Version < 1)
            {
                diskCurveNormalInfoDto.UseBrowserReg = false;
                diskCurveNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }
            if (diskCurveNormalInfoDto.Version < 2)
            {
                diskCurveNormalInfoDto.UsePreReg = false;
                diskCurveNormalInfoDto.PreAddress = AddressInfoDto.GetWordAddress();
                diskCurveNormalInfoDto.UseNexReg = false;
                diskCurveNormalInfoDto.NexAddress = AddressInfoDto.GetWordAddress();
            }
            if (diskCurveNormalInfoDto.Version < 3)
            {
                diskCurveNormalInfoDto.DayLength = 0;
            }
            // Version 4 brought the time origin; older DTOs get it turned off and a six-word
            // address, matching Child_Create.
            if (diskCurveNormalInfoDto.Version < 4)
            {
                diskCurveNormalInfoDto.UseTimeOrigin = false;
                diskCurveNormalInfoDto.TimeOriginAddress = AddressInfoDto.GetWordAddress();
                diskCurveNormalInfoDto.TimeOriginAddress.WordCount = 6;
            }

            #endregion
            // Values are copied with checks bypassed, so no rule or notification fires until
            // loading is complete.
            using (BypassPropertyChecks)
            {
                IsStartPositionVar = diskCurveNormalInfoDto.IsStartPositionVar;
                // Each address is replaced only when the DTO carries one; a null DTO address
                // leaves the property as it was.
                if (diskCurveNormalInfoDto.StarPositionAddress != null)
                {
                    StarPositionAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.StarPositionAddress);
                }
                IsTimeVar = diskCurveNormalInfoDto.IsTimeVar;
                TimeLength = diskCurveNormalInfoDto.TimeLength;
                DayLength = diskCurveNormalInfoDto.DayLength;
                // The DTO stores its own enum form, which FromDto converts back to
                // DiskCurveStartPositionType.
                StartPositionType = diskCurveNormalInfoDto.StartPositionType.FromDto();
                Scale = diskCurveNormalInfoDto.Scale;
                if (diskCurveNormalInfoDto.TimeLengthAddress != null)
                {
                    TimeLengthAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.TimeLengthAddress);
                }
                if (diskCurveNormalInfoDto.PauseAddress != null)
                {
                    PauseAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.PauseAddress);
                }

                IsUseCursor = diskCurveNormalInfoDto.IsUseCursor;
                if (diskCurveNormalInfoDto.CursorVisibility != null)
                {
                    CursorVisibility = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.CursorVisibility);
                }
                CursorColor = diskCurveNormalInfoDto.CursorColor;
                if (diskCurveNormalInfoDto.CursorDataArea != null)
                {
                    CursorDataArea = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.CursorDataArea);
                }

                IsUseZoom = diskCurveNormalInfoDto.IsUseZoom;
                IsTwoTouchZoom = diskCurveNormalInfoDto.IsTwoTouchZoom;
                IsRegisterControlZoom = diskCurveNormalInfoDto.IsRegisterControlZoom;
                if (diskCurveNormalInfoDto.RegisterControlZoom != null)
                {
                    RegisterControlZoom = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.RegisterControlZoom);
                }

                if (diskCurveNormalInfoDto.BrowserAddress != null)
                {
                    BrowserAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.BrowserAddress);
                }
                UseBrowserReg = diskCurveNormalInfoDto.UseBrowserReg;

                if (diskCurveNormalInfoDto.PreAddress != null)
                {
                    PreAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.PreAddress);
                }
                UsePreReg = diskCurveNormalInfoDto.UsePreReg;

                if (diskCurveNormalInfoDto.NexAddress != null)
                {
                    NexAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.NexAddress);
                }
                UseNexReg = diskCurveNormalInfoDto.UseNexReg;

                UseTimeOrigin = diskCurveNormalInfoDto.UseTimeOrigin;
                if (diskCurveNormalInfoDto.TimeOriginAddress != null)
                {
                    TimeOriginAddress = AddressInfo.FetchAsChild(diskCurveNormalInfoDto.TimeOriginAddress);
                }
            }
        }

        /// <summary>
        /// 保存Dto
        /// </summary>
        /// <param name="diskCurveNormalInfoDto">Dto对象</param>
        public void Save([NotNull]DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            if (diskCurveNormalInfoDto == null)
                throw new ArgumentNullException("diskCurveNormalInfoDto");
            // Writes into an existing DTO, so a DTO loaded earlier can be reused; each address is
            // saved into the DTO's existing address object.
            diskCurveNormalInfoDto.IsStartPositionVar = IsStartPositionVar;
            // A DTO with no address object gets a new one before the child AddressInfo saves into
            // it, so every address in the written DTO is non-null.
            if (diskCurveNormalInfoDto.StarPositionAddress == null)
                diskCurveNormalInfoDto.StarPositionAddress = new AddressInfoDto();
            StarPositionAddress.Save(diskCurveNormalInfoDto.StarPositionAddress);
            diskCurveNormalInfoDto.IsTimeVar = IsTimeVar;
            diskCurveNormalInfoDto.TimeLength = TimeLength;
            diskCurveNormalInfoDto.DayLength = DayLength;
            diskCurveNormalInfoDto.StartPositionType = StartPositionType.ToDto();
            diskCurveNormalInfoDto.Scale = Scale;
            if (diskCurveNormalInfoDto.TimeLengthAddress == null)
                diskCurveNormalInfoDto.TimeLengthAddress = new AddressInfoDto();
            TimeLengthAddress.Save(diskCurveNormalInfoDto.TimeLengthAddress);
            if (diskCurveNormalInfoDto.PauseAddress == null)
                diskCurveNormalInfoDto.PauseAddress = new AddressInfoDto();
            PauseAddress.Save(diskCurveNormalInfoDto.PauseAddress);

            diskCurveNormalInfoDto.IsUseCursor = IsUseCursor;
            if (diskCurveNormalInfoDto.CursorVisibility == null)
                diskCurveNormalInfoDto.CursorVisibility = new AddressInfoDto();
            CursorVisibility.Save(diskCurveNormalInfoDto.CursorVisibility);
            diskCurveNormalInfoDto.CursorColor = CursorColor;
            if (diskCurveNormalInfoDto.CursorDataArea == null)
                diskCurveNormalInfoDto.CursorDataArea = new AddressInfoDto();
            CursorDataArea.Save(diskCurveNormalInfoDto.CursorDataArea);

            diskCurveNormalInfoDto.IsUseZoom = IsUseZoom;
            diskCurveNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            diskCurveNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;
            if (diskCurveNormalInfoDto.RegisterControlZoom == null)
                diskCurveNormalInfoDto.RegisterControlZoom = new AddressInfoDto();
            RegisterControlZoom.Save(diskCurveNormalInfoDto.RegisterControlZoom);

            // The four later addresses are seeded with a word address rather than an empty
            // AddressInfoDto before the child saves over it.
            if (diskCurveNormalInfoDto.BrowserAddress == null)
                diskCurveNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            BrowserAddress.Save(diskCurveNormalInfoDto.BrowserAddress);
            diskCurveNormalInfoDto.UseBrowserReg = UseBrowserReg;
            if (diskCurveNormalInfoDto.PreAddress == null)
                diskCurveNormalInfoDto.PreAddress = AddressInfoDto.GetWordAddress();
            PreAddress.Save(diskCurveNormalInfoDto.PreAddress);
            diskCurveNormalInfoDto.UsePreReg = UsePreReg;
            if (diskCurveNormalInfoDto.NexAddress == null)
                diskCurveNormalInfoDto.NexAddress = AddressInfoDto.GetWordAddress();
            NexAddress.Save(diskCurveNormalInfoDto.NexAddress);
            diskCurveNormalInfoDto.UseNexReg = UseNexReg;

            diskCurveNormalInfoDto.UseTimeOrigin = UseTimeOrigin;
            if (diskCurveNormalInfoDto.TimeOriginAddress == null)
                diskCurveNormalInfoDto.TimeOriginAddress = AddressInfoDto.GetWordAddress();
            TimeOriginAddress.Save(diskCurveNormalInfoDto.TimeOriginAddress);
            // Stamping version 4 makes Child_Fetch skip all upgrade blocks when this DTO is loaded
            // again.
            diskCurveNormalInfoDto.Version = 4;
        }

        #endregion

        #endregion
    }

}
