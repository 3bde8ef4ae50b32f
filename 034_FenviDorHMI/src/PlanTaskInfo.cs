/*
 * Represents one scheduled task: a description, an optional enable bit address, a start mode
 * (Model) with an optional word start address, day counts, start and end times, and two child
 * execution settings, one applied when the start time is reached and one, if IsSetEndTime, until
 * the end time. New instances come from CreateAsChild with fixed address defaults. Loaded ones
 * come from FetchAsChild reading a PlanTaskInfoDto, and Save writes the state back into a DTO.
 * Each validation rule hangs on one property but reads Model, IsSetEndTime or IsEnableControl, and
 * IsPropertyEffective and the reference relations use the same switches to say which properties
 * count.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务类
    /// </summary>
    [Serializable]
   public class PlanTaskInfo : XmlModelBase<PlanTaskInfo>,ILocationDescriptor, INotifyPropertyChanged, IPlanTaskModel
   {
        #region 属性

       public static readonly PropertyInfo<string> DescriptionProperty =
           RegisterProperty<string>(c => c.Description);
       /// <summary>
       /// 描述
       /// </summary>
       public string Description
       {
           get { return GetProperty(DescriptionProperty); }
           set { SetProperty(DescriptionProperty, value); }
       }

       public static readonly PropertyInfo<bool> IsEnableControlProperty =
           RegisterProperty<bool>(c => c.IsEnableControl);
       /// <summary>
       /// 使能
       /// </summary>
       public bool IsEnableControl
       {
           get { return GetProperty(IsEnableControlProperty); }
           set { SetProperty(IsEnableControlProperty, value); }
       }

       public static readonly PropertyInfo<AddressInfo> EnableAddressProperty =
           RegisterProperty<AddressInfo>(c => c.EnableAddress);
       /// <summary>
       /// 使能地址
       /// </summary>
       public AddressInfo EnableAddress
       {
           get { return GetProperty(EnableAddressProperty); }
           set { SetProperty(EnableAddressProperty, value); }
       }

       public static readonly PropertyInfo<AddressInfo> StartAddressProperty =
           RegisterProperty<AddressInfo>(c => c.StartAddress);
       /// <summary>
       /// 启动地址
       /// </summary>
       public AddressInfo StartAddress
       {
           get { return GetProperty(StartAddressProperty); }
           set { SetProperty(StartAddressProperty, value); }
       }

       public static readonly PropertyInfo<PlanTaskModelType> ModelProperty =
           RegisterProperty<PlanTaskModelType>(c => c.Model);

       /// <summary>
       /// 计划任务类型
       /// </summary>
       public PlanTaskModelType Model
       {
           get { return GetProperty(ModelProperty); }
           set { SetProperty(ModelProperty, value); }
       }

       public static readonly PropertyInfo<bool> IsSetEndTimeProperty =
           RegisterProperty<bool>(c => c.IsSetEndTime);
       /// <summary>
       /// 是否设置结束时间
       /// </summary>
       public bool IsSetEndTime
       {
           get { return GetProperty(IsSetEndTimeProperty); }
           set { SetProperty(IsSetEndTimeProperty, value); }
       }

       /// <summary>
       /// StartDays is a byte, so it holds 0 to 255; the AlternateDay rule rejects 0.
       /// </summary>
       public static readonly PropertyInfo<byte> StartDaysProperty =
           RegisterProperty<byte>(c => c.StartDays);
       /// <summary>
       /// 开始日子
       /// </summary>
       public byte StartDays
       {
           get { return GetProperty(StartDaysProperty); }
           set { SetProperty(StartDaysProperty, value); }
       }

       public static readonly PropertyInfo<byte> EndDaysProperty =
           RegisterProperty<byte>(c => c.EndDays);

       /// <summary>
       /// 结束日子
       /// </summary>
       public byte EndDays
       {
           get { return GetProperty(EndDaysProperty); }
           set { SetProperty(EndDaysProperty, value); }
       }

       public static readonly PropertyInfo<DateTime> StartTimeProperty =
           RegisterProperty<DateTime>(c => c.StartTime);
       /// <summary>
       /// 开始日期和时间
       /// </summary>
       public DateTime StartTime
       {
           get { return GetProperty(StartTimeProperty); }
           set { SetProperty(StartTimeProperty, value); }
       }

       public static readonly PropertyInfo<DateTime> EndTimeProperty =
           RegisterProperty<DateTime>(c => c.EndTime);

       /// <summary>
       /// 结束日期和时间
       /// </summary>
       public DateTime EndTime
       {
           get { return GetProperty(EndTimeProperty); }
           set { SetProperty(EndTimeProperty, value); }
       }

       /// <summary>
       /// Both execution settings are child relationships, so their state and validity are part of
       /// this task's.
       /// </summary>
       public static readonly PropertyInfo<PlanTaskExcuteInfo> AtStartExcuteInfoProperty =
           RegisterProperty<PlanTaskExcuteInfo>(c => c.AtStartExcuteInfo, RelationshipTypes.Child);
       /// <summary>
       /// 日期和时间达到时执行
       /// </summary>
       public PlanTaskExcuteInfo AtStartExcuteInfo
       {
           get { return GetProperty(AtStartExcuteInfoProperty); }
           private set { SetProperty(AtStartExcuteInfoProperty, value); }
       }

       public static readonly PropertyInfo<PlanTaskExcuteInfo> AtEndExcuteInfoProperty =
           RegisterProperty<PlanTaskExcuteInfo>(c => c.AtEndExcuteInfo, RelationshipTypes.Child);
       /// <summary>
       /// 直到日期和时间达到时执行
       /// </summary>
       public PlanTaskExcuteInfo AtEndExcuteInfo
       {
           get { return GetProperty(AtEndExcuteInfoProperty); }
           private set { SetProperty(AtEndExcuteInfoProperty, value); }
       }
        #endregion 属性

        #region Ctor
        /// <summary>
        /// The constructor is private, so instances come only through the DataPortal factories
        /// CreateAsChild and FetchAsChild.
        /// </summary>
        private PlanTaskInfo()
        {
        }

        public static PlanTaskInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PlanTaskInfo>();
        }
        #endregion Ctor

        #region 公共方法
        /// <summary>
        /// 当外部数据变化时刷新属性值
        /// </summary>
        public void Refresh()
        {
            // Raises a property-changed notification with no specific property name, which makes
            // bindings re-read every property after data changed outside this object.
            this.OnUnknownPropertyChanged();
        }

        /// <summary>
        /// These hide the inherited CheckRules and run all rules, or those of one property, through
        /// BusinessRules. Each rule here is attached to one property but reads others, so after
        /// changing Model, IsSetEndTime or IsEnableControl a caller can use these to re-evaluate
        /// the affected rules.
        /// </summary>
        public new void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public new void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }
        #endregion 公共方法

        #region 保护方法
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                EnableAddress = AddressInfo.CreateAsChild();
                // New tasks default to a single-bit enable address.
                EnableAddress.AddressType = AddressType.Bit;

                StartAddress = AddressInfo.CreateAsChild();
                // The start address defaults to a word address with 9 registers and the IEC data
                // type case; Child_Fetch forces the same register count onto loaded start
                // addresses.
                StartAddress.AddressType = AddressType.Word;
                StartAddress.RegCount = 9;
                StartAddress.DataTypeCase = DataTypeCase.IEC;

                // Both times start equal, so with AlternateDay and IsSetEndTime the time rules
                // fail until EndTime is moved past StartTime.
                StartTime = new DateTime(1900, 12, 12, 0, 0, 0);
                EndTime = new DateTime(1900, 12, 12, 0, 0, 0);
                // Both execution children exist on every new task, even though AtEndExcuteInfo
                // only counts while IsSetEndTime is true.
                AtStartExcuteInfo = PlanTaskExcuteInfo.CreateAsChild();
                AtEndExcuteInfo = PlanTaskExcuteInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            // Base rules are registered first; the order of the calls below only sets the order in
            // which these rules are registered.
            base.AddBusinessRules();

            AddDescriptionValidation();
            AddStartTimeValidation();
            AddEndTimeValidation();
            AddStartDaysValidation();
            AddEnableAddressValidation();
            AddStartAddressValidation();
        }

        private void AddDescriptionValidation()
        {
            BusinessRules.AddRule(new Lambda(DescriptionProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                // A null or empty description is an error and ends the rule, so the duplicate scan
                // never runs on it.
                if (string.IsNullOrEmpty(target.Description))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_LengthError}"));
                    return;
                }
                // Spaces are stripped from this task's description before comparing, so "Pump A"
                // becomes "PumpA" and clashes with a sibling stored as "PumpA".
                var name = target.Description.Replace(" ", "");
                // A task with no parent has nothing to compare against, so only the empty check
                // applies; a parent is cast to PlanTaskInfoCollection.
                if (target.Parent == null) return;
                foreach (var planTaskInfo in (PlanTaskInfoCollection)target.Parent)
                {
                    // ReadProperty reads the sibling's value without authorization checks.
                    if (name == planTaskInfo.ReadProperty(DescriptionProperty))
                    {
                        // The reference comparison skips the task itself; one error is added for
                        // each matching sibling.
                        if (target != planTaskInfo) t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_NameExistError}"));
                    }
                }
            }));
        }

        private void AddStartTimeValidation()
        {
            BusinessRules.AddRule(new Lambda(StartTimeProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                // Times are checked only in AlternateDay mode with an end time set. StartTime
                // 08:00 with EndTime 08:00 on the same date fails because the test is >=, so
                // EndTime must be strictly later.
                if (target.Model == PlanTaskModelType.AlternateDay)
                {
                    if (target.IsSetEndTime && target.StartTime >= target.EndTime)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_TimeError}"));
                    }
                }
            }));
        }

        private void AddEndTimeValidation()
        {
            // This is the same check as the StartTime rule, attached to EndTime so the error
            // appears on whichever of the two was edited.
            BusinessRules.AddRule(new Lambda(EndTimeProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                if (target.Model == PlanTaskModelType.AlternateDay)
                {
                    if (target.IsSetEndTime && target.StartTime >= target.EndTime)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_TimeError}"));
                    }
                }
            }));
        }

        private void AddEnableAddressValidation()
        {
            BusinessRules.AddRule(new Lambda(EnableAddressProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                if (target.IsEnableControl)
                {
                    // A missing EnableAddress counts as empty; it is set in Child_Create but stays
                    // null after Child_Fetch when the transfer object has no address.
                    if (target.EnableAddress == null || string.IsNullOrEmpty(target.EnableAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_EnableAddressError}"));
                    }
                }
            }));
        }

        private void AddStartAddressValidation()
        {
            BusinessRules.AddRule(new Lambda(StartAddressProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                // A start address is required only in Address mode, and its abbreviation must be
                // non-empty.
                if (target.Model == PlanTaskModelType.Address)
                {
                    if (string.IsNullOrEmpty(target.StartAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartAddressError}"));
                    }
                }
            }));
        }

        private void AddStartDaysValidation()
        {
            BusinessRules.AddRule(new Lambda(StartDaysProperty, t =>
            {
                var target = (PlanTaskInfo)t.Target;

                if (target.Model == PlanTaskModelType.AlternateDay)
                {
                    // In AlternateDay mode a StartDays of 0 is rejected; any value from 1 to 255
                    // passes.
                    if (target.StartDays == 0)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_StartDaysError}"));
                    }
                }
            }));
        }

        /// <summary>
        /// Each relation pairs a property with the property that switches it on, mirroring
        /// IsPropertyEffective. The last argument gives the reference kind: Address for the two
        /// addresses and null for the end execution settings.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AtEndExcuteInfoProperty, IsSetEndTimeProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(EnableAddressProperty, IsEnableControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StartAddressProperty, ModelProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // With IsSetEndTime false, AtEndExcuteInfo is reported as not effective even though
            // the child exists; likewise StartAddress with any Model other than Address. Other
            // properties fall through to the base.
            if (AtEndExcuteInfoProperty == property) return IsSetEndTime;
            if (EnableAddressProperty == property) return IsEnableControl;
            if (property == StartAddressProperty) return Model == PlanTaskModelType.Address;

            return base.IsPropertyEffective(property);
        }
        #endregion 保护方法

        #region 接口实现

        /// <summary>
        /// The location text is resolved from resources on every read.
        /// </summary>
        string ILocationDescriptor.Location { get { return StringParser.Parse("${res:条目明细}"); } }

        /// <summary>
        /// The interface members return the same child objects as the typed properties, exposed
        /// through their model interfaces.
        /// </summary>
        IWritableAddress IPlanTaskModel.EnableAddress
        {
            get { return EnableAddress; }
        }
        IWritableAddress IPlanTaskModel.StartAddress
        {
            get { return StartAddress; }
        }
        IPlanTaskExcuteModel IPlanTaskModel.AtStartExcuteInfo
        {
            get { return AtStartExcuteInfo; }
        }
        IPlanTaskExcuteModel IPlanTaskModel.AtEndExcuteInfo
        {
            get { return AtEndExcuteInfo; }
        }
        #endregion 接口实现

        #region DTO数据操作
        public static PlanTaskInfo FetchAsChild(PlanTaskInfoDto planTaskInfoDto)
        {
            // The null check in Child_Fetch below rejects a null DTO.
            return DataPortal.FetchChild<PlanTaskInfo>(planTaskInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(PlanTaskInfoDto planTaskInfoDto)
        {
            if (planTaskInfoDto == null) throw new ArgumentNullException("planTaskInfoDto");

            // Property checks are bypassed, so loading does not run rules or authorization on each
            // assignment.
            using (BypassPropertyChecks)
            {
                Description = planTaskInfoDto.Description;
                IsEnableControl = planTaskInfoDto.IsEnableControl;
                if (planTaskInfoDto.EnableAddress != null)
                {
                    EnableAddress = AddressInfo.FetchAsChild(planTaskInfoDto.EnableAddress);
                }
                if (planTaskInfoDto.StartAddress != null)
                {
                    // This writes into the caller's DTO before the address is built, so every
                    // loaded start address gets 9 registers whatever the file held, matching
                    // Child_Create.
                    planTaskInfoDto.StartAddress.RegCount = 9;
                    StartAddress = AddressInfo.FetchAsChild(planTaskInfoDto.StartAddress);
                }
                // Model is converted from its DTO form with FromDto, the reverse of ToDto in Save.
                Model = planTaskInfoDto.Model.FromDto();
                IsSetEndTime = planTaskInfoDto.IsSetEndTime;
                StartDays = planTaskInfoDto.StartDays;
                EndDays = planTaskInfoDto.EndDays;
                StartTime = planTaskInfoDto.StartTime;
                EndTime = planTaskInfoDto.EndTime;
                // A DTO without execution settings leaves that child unassigned.
                if (planTaskInfoDto.AtStartExcuteInfo != null)
                {
                    AtStartExcuteInfo = PlanTaskExcuteInfo.FetchAsChild(planTaskInfoDto.AtStartExcuteInfo);
                }
                if (planTaskInfoDto.AtEndExcuteInfo != null)
                {
                    AtEndExcuteInfo = PlanTaskExcuteInfo.FetchAsChild(planTaskInfoDto.AtEndExcuteInfo);
                }
            }
        }

        /// <summary>
        /// Copies every property into the supplied DTO. Child DTOs are created only when missing,
        /// so an existing one is filled in place, and a null child here leaves the DTO's child as
        /// it was.
        /// </summary>
        public void Save(PlanTaskInfoDto planTaskInfoDto)
        {
            if (planTaskInfoDto == null) throw new ArgumentNullException("planTaskInfoDto");

            planTaskInfoDto.Description = Description;
            planTaskInfoDto.IsEnableControl = IsEnableControl;
            if (EnableAddress != null)
            {
                if (planTaskInfoDto.EnableAddress == null)
                {
                    planTaskInfoDto.EnableAddress = new AddressInfoDto();
                }
                EnableAddress.Save(planTaskInfoDto.EnableAddress);
            }
            if (StartAddress != null)
            {
                if (planTaskInfoDto.StartAddress == null)
                {
                    planTaskInfoDto.StartAddress = new AddressInfoDto();
                }
                StartAddress.Save(planTaskInfoDto.StartAddress);
            }
            planTaskInfoDto.Model = Model.ToDto();
            planTaskInfoDto.IsSetEndTime = IsSetEndTime;
            planTaskInfoDto.StartDays = StartDays;
            planTaskInfoDto.EndDays = EndDays;
            planTaskInfoDto.StartTime = StartTime;
            planTaskInfoDto.EndTime = EndTime;
            if (AtStartExcuteInfo != null)
            {
                if (planTaskInfoDto.AtStartExcuteInfo == null)
                {
                    planTaskInfoDto.AtStartExcuteInfo = new PlanTaskExcuteInfoDto();
                }
                AtStartExcuteInfo.Save(planTaskInfoDto.AtStartExcuteInfo);
            }
            if (AtEndExcuteInfo != null)
            {
                if (planTaskInfoDto.AtEndExcuteInfo == null)
                {
                    planTaskInfoDto.AtEndExcuteInfo = new PlanTaskExcuteInfoDto();
                }
                AtEndExcuteInfo.Save(planTaskInfoDto.AtEndExcuteInfo);
            }
        }
        #endregion DTO数据操作
   }
}
