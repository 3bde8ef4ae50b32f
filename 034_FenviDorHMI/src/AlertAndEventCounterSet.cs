/*
 * Holds the alert-and-event counter settings of an HMI project as a CSLA child object: four
 * optional PLC addresses (current count, accumulated count, clear-accumulated bit, current alarm
 * status), each switched on by a flag, plus group statistics and single statistics children.
 * DataPortal calls Child_Create for new objects and Child_Fetch to load from an
 * AlertAndEventCounterSetDto, and Save writes the state back into a DTO. Child_Fetch first
 * upgrades older DTO versions in place, so every loaded object ends at Version 5. Flag changes
 * re-run the address rules, and an address is treated as effective only while its flag is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// Serializable because CSLA business objects are copied through the data portal by
    /// serialization.
    /// </summary>
    [Serializable]
    public class AlertAndEventCounterSet : FenviDor.Model.XmlModelBase<AlertAndEventCounterSet>, ILocationDescriptor, INotifyPropertyChanged,
        IAlertAndEventCounterSetModel
    {
        #region DependencyProperties

        /// <summary>
        /// Registered CSLA properties; each one pairs a flag with the address it enables, and
        /// PropertyHasChanged, IsPropertyEffective and the reference relations all rely on those
        /// pairings.
        /// </summary>
        public static readonly PropertyInfo<bool> UseGroupStatistictProperty =
            RegisterProperty<bool>(c => c.UseGroupStatistic);
        public static readonly PropertyInfo<bool> IsReportCurEventCountProperty =
            RegisterProperty<bool>(c => c.IsReportCurEventCount);

        public static readonly PropertyInfo<AddressInfo> CurEventCountAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CurEventCountAddress);

        public static readonly PropertyInfo<bool> IsReportAccEventCountProperty =
            RegisterProperty<bool>(c => c.IsReportAccEventCount);

        public static readonly PropertyInfo<AddressInfo> AccEventCountAddressProperty =
            RegisterProperty<AddressInfo>(c => c.AccEventCountAddress);

        public static readonly PropertyInfo<bool> IsClearAccEventCountProperty =
            RegisterProperty<bool>(c => c.IsClearAccEventCount);

        public static readonly PropertyInfo<AddressInfo> ClearAccEventCountAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ClearAccEventCountAddress);

        public static readonly PropertyInfo<bool> IsShowCurrentAlarmStatusProperty =
            RegisterProperty<bool>(c => c.IsShowCurrentAlarmStatus);

        public static readonly PropertyInfo<AddressInfo> CurrentAlarmStatusAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CurrentAlarmStatusAddress);

        /// <summary>
        /// The two statistics children are registered as LazyLoad, so CSLA lets their values stay
        /// empty until one is assigned; Child_Create and Child_Fetch both assign them.
        /// </summary>
        public static readonly PropertyInfo<GroupAlertAndEventCounterSetCollection> GroupAlertAndEventCounterSetsProperty =
            RegisterProperty<GroupAlertAndEventCounterSetCollection>(c => c.GroupAlertAndEventCounterSets, RelationshipTypes.LazyLoad);

        public static readonly PropertyInfo<SingleAlertAndEventStatisticsSet> SingleAlertAndEventStatisticsProperty =
            RegisterProperty<SingleAlertAndEventStatisticsSet>(c => c.SingleAlertAndEventStatistics, RelationshipTypes.LazyLoad);

        /// <summary>
        /// Schema version of the stored settings, compared in Child_Fetch to decide which upgrade
        /// steps to run.
        /// </summary>
        public static readonly PropertyInfo<int> VersionProperty = RegisterProperty<int>(c => c.Version);

        #endregion

        #region CSLA

        /// <summary>
        /// Private so that instances come only from the DataPortal factory methods below.
        /// </summary>
        private AlertAndEventCounterSet()
        { }
        #endregion

        #region IAlertAndEventCounterSetModel 成员
        /// <summary>
        /// Explicit interface members expose the AddressInfo children as IWritableAddress, keeping
        /// the concrete editing type hidden from consumers of IAlertAndEventCounterSetModel.
        /// </summary>
        IWritableAddress IAlertAndEventCounterSetModel.CurEventCountAddress
        {
            get { return CurEventCountAddress; }
        }

        IWritableAddress IAlertAndEventCounterSetModel.AccEventCountAddress
        {
            get { return AccEventCountAddress; }
        }

        IWritableAddress IAlertAndEventCounterSetModel.ClearAccEventCountAddress
        {
            get { return ClearAccEventCountAddress; }
        }

        IWritableAddress IAlertAndEventCounterSetModel.CurrentAlarmStatusAddress
        {
            get { return CurrentAlarmStatusAddress; }
        }

        #endregion

        #region Location

        /// <summary>
        /// Location text resolves a resource key through StringParser and does not depend on any
        /// property values.
        /// </summary>
        string ILocationDescriptor.Location => StringParser.Parse("${res:事件计数设置}");
        #endregion

        #region Routing Methods

        /// <summary>
        /// 创建子AlertAndEventCounterSet
        /// </summary>
        public static AlertAndEventCounterSet CreateAsChild()
        {
            // DataPortal.CreateChild marks the object as a child and invokes Child_Create below.
            return DataPortal.CreateChild<AlertAndEventCounterSet>();
        }

        /// <summary>
        /// Builds defaults for a new object. BypassPropertyChecks keeps the setters from running
        /// rules and raising change events while the object is only partly built.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // The two count addresses are fixed to Int32 with the data type hidden, which is
                // the same forcing that Child_Fetch applies to loaded data.
                CurEventCountAddress = AddressInfo.CreateAsChild();
                CurEventCountAddress.DataType = Hmi.DataType.Int32;
                CurEventCountAddress.DataTypeIsVisible = false;

                AccEventCountAddress = AddressInfo.CreateAsChild();
                AccEventCountAddress.DataType = Hmi.DataType.Int32;
                AccEventCountAddress.DataTypeIsVisible = false;
                // The clear address is only a trigger, so it is created as a bit address.
                ClearAccEventCountAddress = AddressInfo.CreateAsChild();
                ClearAccEventCountAddress.AddressType = AddressType.Bit;

                // Starts from the same default bit DTO that the version-3 upgrade in Child_Fetch
                // uses.
                CurrentAlarmStatusAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                UseGroupStatistic = false;
                GroupAlertAndEventCounterSets = GroupAlertAndEventCounterSetCollection.CreateAsChild();
                SingleAlertAndEventStatistics = SingleAlertAndEventStatisticsSet.CreateAsChild();

                // New objects start at the current schema version, so they never need the upgrade
                // steps.
                Version = 5;
            }
            // Called after the bypass block so the base class can finish child creation with
            // normal checks active again.
            base.Child_Create();
        }

        /// <summary>
        /// Public entry that lets outside code re-run the rules of one property, for example after
        /// editing an address in place.
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        public static AlertAndEventCounterSet FetchAsChild(AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            // DataPortal.FetchChild passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<AlertAndEventCounterSet>(alertAndEventCounterSetDto);
        }
        /// <summary>
        /// Loads from a DTO. The version blocks run first and add only what each older schema
        /// lacks. For example, a Version 2 DTO runs the &lt;3, &lt;4 and &lt;5 blocks, while a
        /// Version 4 DTO runs only the &lt;5 block. The blocks change the caller's DTO in place.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto == null)
                throw new ArgumentNullException(nameof(alertAndEventCounterSetDto));

            // Before version 3 there was no alarm-status setting, so the flag is turned off and a
            // default bit address is supplied.
            if (alertAndEventCounterSetDto.Version < 3)
            {
                alertAndEventCounterSetDto.IsShowCurrentAlarmStatus = false;
                alertAndEventCounterSetDto.CurrentAlarmStatusAddress = AddressInfoDto.GetBitAddress();
            }
            // Before version 4 there were no group statistics, so the group list is replaced with
            // an empty list.
            if (alertAndEventCounterSetDto.Version < 4)
            {
                UseGroupStatistic = false;
                alertAndEventCounterSetDto.GroupAlertAndEventCounterSets = new List<GroupAlertAndEventCounterSetDto>();
            }
            // Before version 5 there was no single-statistics section; a default one is built with
            // a bit address for clearing and word addresses for the time and count values.
            if (alertAndEventCounterSetDto.Version < 5)
            {
                alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet = new SingleAlertAndEventStatisticsSetDto()
                {
                    ClearRecordsAddress = AddressInfoDto.GetBitAddress(),
                    ContinuedTimeAddress = AddressInfoDto.GetWordAddress(),
                    TriggerTimesAddress = AddressInfoDto.GetWordAddress()
                };
            }

            // Values are assigned with checks bypassed; the rules run later, when a flag or
            // address changes or when CheckRules is called.
            using (BypassPropertyChecks)
            {

                IsReportCurEventCount = alertAndEventCounterSetDto.IsReportCurEventCount;
                // When a DTO address is null, the property keeps whatever value it already had, so
                // the rule lambdas and IsPropertyEffective must allow for a missing address.
                if (alertAndEventCounterSetDto.CurEventCountAddress != null)
                {
                    CurEventCountAddress = AddressInfo.FetchAsChild(alertAndEventCounterSetDto.CurEventCountAddress);
                    // The data type is forced on every load, whatever the stored DTO says.
                    CurEventCountAddress.DataType = Hmi.DataType.Int32; //强制DataType
                    CurEventCountAddress.DataTypeIsVisible = false;
                }
                IsReportAccEventCount = alertAndEventCounterSetDto.IsReportAccEventCount;
                if (alertAndEventCounterSetDto.AccEventCountAddress != null)
                {
                    AccEventCountAddress = AddressInfo.FetchAsChild(alertAndEventCounterSetDto.AccEventCountAddress);
                    AccEventCountAddress.DataType = Hmi.DataType.Int32; //强制DataType
                    AccEventCountAddress.DataTypeIsVisible = false;
                }
                IsClearAccEventCount = alertAndEventCounterSetDto.IsClearAccEventCount;
                if (alertAndEventCounterSetDto.ClearAccEventCountAddress != null)
                {
                    ClearAccEventCountAddress = AddressInfo.FetchAsChild(alertAndEventCounterSetDto.ClearAccEventCountAddress);
                    // Only DTOs older than version 2 need the clear address corrected to Bit;
                    // newer ones keep their stored address type.
                    if (alertAndEventCounterSetDto.Version < 2)
                    {
                        ClearAccEventCountAddress.AddressType = AddressType.Bit;
                    }
                }

                IsShowCurrentAlarmStatus = alertAndEventCounterSetDto.IsShowCurrentAlarmStatus;
                if (alertAndEventCounterSetDto.CurrentAlarmStatusAddress != null)
                {
                    CurrentAlarmStatusAddress = AddressInfo.FetchAsChild(alertAndEventCounterSetDto.CurrentAlarmStatusAddress);
                }

                UseGroupStatistic = alertAndEventCounterSetDto.UseGroupStatistic;
                // A null list or a null single set falls back to a new empty child, so both
                // statistics children are always present after a fetch.
                if (alertAndEventCounterSetDto.GroupAlertAndEventCounterSets != null)
                {
                    GroupAlertAndEventCounterSets = GroupAlertAndEventCounterSetCollection.FetchAsChild(alertAndEventCounterSetDto.GroupAlertAndEventCounterSets);
                }
                else
                {
                    GroupAlertAndEventCounterSets = GroupAlertAndEventCounterSetCollection.CreateAsChild();
                }
                if (alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet != null)
                {
                    SingleAlertAndEventStatistics = SingleAlertAndEventStatisticsSet.FetchAsChild(alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet);
                }
                else
                {
                    SingleAlertAndEventStatistics = SingleAlertAndEventStatisticsSet.CreateAsChild();
                }

                // The object is marked as current even though the stored DTO may still carry an
                // older number.
                Version = 5;
            }
        }

        /// <summary>
        /// Copies state into the DTO. A missing DTO part is created empty first so that the child's
        /// Save has a target to fill. Each address child must be set, because Save is called on it
        /// directly.
        /// </summary>
        public void Save(AlertAndEventCounterSetDto alertAndEventCounterSetDto)
        {
            if (alertAndEventCounterSetDto == null)
                throw new ArgumentNullException(nameof(alertAndEventCounterSetDto));

            alertAndEventCounterSetDto.IsReportCurEventCount = IsReportCurEventCount;
            if (alertAndEventCounterSetDto.CurEventCountAddress == null)
            {
                alertAndEventCounterSetDto.CurEventCountAddress = new AddressInfoDto();
            }
            // The address child writes its own fields into the DTO address and is not replaced by
            // a new DTO.
            CurEventCountAddress.Save(alertAndEventCounterSetDto.CurEventCountAddress);

            alertAndEventCounterSetDto.IsReportAccEventCount = IsReportAccEventCount;
            if (alertAndEventCounterSetDto.AccEventCountAddress == null)
            {
                alertAndEventCounterSetDto.AccEventCountAddress = new AddressInfoDto();
            }
            AccEventCountAddress.Save(alertAndEventCounterSetDto.AccEventCountAddress);

            alertAndEventCounterSetDto.IsClearAccEventCount = IsClearAccEventCount;
            if (alertAndEventCounterSetDto.ClearAccEventCountAddress == null)
            {
                alertAndEventCounterSetDto.ClearAccEventCountAddress = new AddressInfoDto();
            }
            ClearAccEventCountAddress.Save(alertAndEventCounterSetDto.ClearAccEventCountAddress);

            alertAndEventCounterSetDto.IsShowCurrentAlarmStatus = IsShowCurrentAlarmStatus;
            if (alertAndEventCounterSetDto.CurrentAlarmStatusAddress == null)
            {
                alertAndEventCounterSetDto.CurrentAlarmStatusAddress = new AddressInfoDto();
            }
            CurrentAlarmStatusAddress.Save(alertAndEventCounterSetDto.CurrentAlarmStatusAddress);

            alertAndEventCounterSetDto.UseGroupStatistic = UseGroupStatistic;
            if (alertAndEventCounterSetDto.GroupAlertAndEventCounterSets == null)
            {
                alertAndEventCounterSetDto.GroupAlertAndEventCounterSets = new List<GroupAlertAndEventCounterSetDto>();
            }
            // The collection writes its members into the existing list, which is created empty if
            // the DTO had none.
            GroupAlertAndEventCounterSets.Save(alertAndEventCounterSetDto.GroupAlertAndEventCounterSets);

            if (alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet == null)
            {
                alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet = new SingleAlertAndEventStatisticsSetDto();
            }
            SingleAlertAndEventStatistics.Save(alertAndEventCounterSetDto.SingleAlertAndEventStatisticsSet);

            // Saved data is always stamped with the current version, so reloading it skips every
            // upgrade block.
            alertAndEventCounterSetDto.Version = 5;
        }

        #endregion


        #region 属性：是否启用组报警和事件统计

        /// <summary>
        /// The backing field is registered as UseGroupStatistictProperty; changing this flag makes
        /// PropertyHasChanged re-check the three count addresses.
        /// </summary>
        public bool UseGroupStatistic
        {
            get { return GetProperty(UseGroupStatistictProperty); }
            set { SetProperty(UseGroupStatistictProperty, value); }
        }
        #endregion

        #region 属性：是否回写报警和事件计数

        public bool IsReportCurEventCount
        {
            get { return GetProperty(IsReportCurEventCountProperty); }
            set { SetProperty(IsReportCurEventCountProperty, value); }
        }
        #endregion

        #region 属性：报警和事件计数回写地址

        public AddressInfo CurEventCountAddress
        {
            get { return GetProperty(CurEventCountAddressProperty); }
            set { SetProperty(CurEventCountAddressProperty, value); }
        }
        #endregion

        #region 属性：是否回写累计报警和事件计数

        public bool IsReportAccEventCount
        {
            get { return GetProperty(IsReportAccEventCountProperty); }
            set { SetProperty(IsReportAccEventCountProperty, value); }
        }
        #endregion

        #region 属性： 累计报警和事件计数回写地址

        public AddressInfo AccEventCountAddress
        {
            get { return GetProperty(AccEventCountAddressProperty); }
            set { SetProperty(AccEventCountAddressProperty, value); }
        }
        #endregion

        #region 属性：是否允许清零

        public bool IsClearAccEventCount
        {
            get { return GetProperty(IsClearAccEventCountProperty); }
            set { SetProperty(IsClearAccEventCountProperty, value); }
        }
        #endregion

        #region 属性：累计报警和事件计数清零地址

        public AddressInfo ClearAccEventCountAddress
        {
            get { return GetProperty(ClearAccEventCountAddressProperty); }
            set { SetProperty(ClearAccEventCountAddressProperty, value); }
        }
        #endregion

        #region 属性： 是否显示当前报警状态信息

        public bool IsShowCurrentAlarmStatus
        {
            get { return GetProperty(IsShowCurrentAlarmStatusProperty); }
            set { SetProperty(IsShowCurrentAlarmStatusProperty, value); }
        }
        #endregion

        #region 属性：  当前报警状态信息显示地址

        public AddressInfo CurrentAlarmStatusAddress
        {
            get { return GetProperty(CurrentAlarmStatusAddressProperty); }
            set { SetProperty(CurrentAlarmStatusAddressProperty, value); }
        }
        #endregion


        /// <summary>
        /// Group statistic settings. Child_Create and Child_Fetch always assign this, and Save
        /// expects it to be present.
        /// </summary>
        public GroupAlertAndEventCounterSetCollection GroupAlertAndEventCounterSets
        {
            get { return GetProperty(GroupAlertAndEventCounterSetsProperty); }
            set { SetProperty(GroupAlertAndEventCounterSetsProperty, value); }
        }

        public SingleAlertAndEventStatisticsSet SingleAlertAndEventStatistics
        {
            get { return GetProperty(SingleAlertAndEventStatisticsProperty); }
            set { SetProperty(SingleAlertAndEventStatisticsProperty, value); }
        }

        /// <summary>
        /// The in-memory schema version; the create, fetch and save paths all set it to 5.
        /// </summary>
        public int Version
        {
            get { return GetProperty(VersionProperty); }
            set { SetProperty(VersionProperty, value); }
        }

        /// <summary>
        /// The collection is returned directly as an enumerable of the interface type, with no copy
        /// made.
        /// </summary>
        IEnumerable<IGroupAlertAndEventCounterSetModel> IAlertAndEventCounterSetModel.GroupAlertAndEventCounterSets
        {
            get { return GroupAlertAndEventCounterSets; }
        }

        ISingleAlertAndEventStatisticsSetModel IAlertAndEventCounterSetModel.SingleAlertAndEventStatistics
        {
            get { return SingleAlertAndEventStatistics; }
        }

        /// <summary>
        /// Makes the protected base method public so that code outside the class can re-validate
        /// and notify for a given property.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        /// <summary>
        /// Every flag-to-address pair needs this step, because each address rule reads its flag.
        /// Turning IsReportCurEventCount on re-runs the CurEventCountAddress rule, which then shows
        /// an error if that address is empty. Without this, the error state would stay stale until
        /// the address itself was edited.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property.Equals(IsReportCurEventCountProperty))
            {
                CheckRulesAndNotifyChanged(CurEventCountAddressProperty);
            }
            else if (property.Equals(IsReportAccEventCountProperty))
            {
                CheckRulesAndNotifyChanged(AccEventCountAddressProperty);
            }
            else if (property.Equals(IsClearAccEventCountProperty))
            {
                CheckRulesAndNotifyChanged(ClearAccEventCountAddressProperty);
            }
            else if (property.Equals(IsShowCurrentAlarmStatusProperty))
            {
                CheckRulesAndNotifyChanged(CurrentAlarmStatusAddressProperty);
            }
            // This is a separate if rather than another else branch, but the flags are different
            // properties, so at most one of the branches above can also match.
            if (property.Equals(UseGroupStatistictProperty))
            {
                CheckRulesAndNotifyChanged(CurEventCountAddressProperty);
                CheckRulesAndNotifyChanged(AccEventCountAddressProperty);
                CheckRulesAndNotifyChanged(ClearAccEventCountAddressProperty);
            }
        }

        /// <summary>
        /// Edits made inside the alarm-status address child do not change the parent property
        /// itself, so they are turned into a parent change here to re-run that address rule.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null && e.PropertyChangedArgs != null && e.ChildObject == CurrentAlarmStatusAddress)
            {
                // An empty PropertyName means that all properties changed. Abbreviation matters
                // because AddAddressRule reports an error when it is empty.
                if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    PropertyHasChanged(CurrentAlarmStatusAddressProperty);
                }
            }
            // The base handler still runs after the check, so normal child-change propagation is
            // kept.
            base.OnChildChanged(e);
        }
        #region business rule

        /// <summary>
        /// Each address property gets a lambda rule that reads the target object's current flag and
        /// address and then shares the checks in AddAddressRule.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Lambda(CurEventCountAddressProperty, t =>
            {
                AlertAndEventCounterSet target = (AlertAndEventCounterSet)t.Target;
                // A null address is skipped here, so a fetch that left an address unset produces
                // no error.
                if (target.CurEventCountAddress != null)
                {
                    AddAddressRule(target.IsReportCurEventCount, target.CurEventCountAddress, t);
                }
            }));

            BusinessRules.AddRule(new Lambda(AccEventCountAddressProperty, t =>
            {
                AlertAndEventCounterSet target = (AlertAndEventCounterSet)t.Target;
                if (target.AccEventCountAddress != null)
                {
                    AddAddressRule(target.IsReportAccEventCount, target.AccEventCountAddress, t);
                }
            }));

            BusinessRules.AddRule(new Lambda(ClearAccEventCountAddressProperty, t =>
            {
                AlertAndEventCounterSet target = (AlertAndEventCounterSet)t.Target;
                if (target.ClearAccEventCountAddress != null)
                {
                    AddAddressRule(target.IsClearAccEventCount, target.ClearAccEventCountAddress, t);
                }
            }));

            BusinessRules.AddRule(new Lambda(CurrentAlarmStatusAddressProperty, t =>
            {
                AlertAndEventCounterSet target = (AlertAndEventCounterSet)t.Target;
                if (target.CurrentAlarmStatusAddress != null)
                {
                    AddAddressRule(target.IsShowCurrentAlarmStatus, target.CurrentAlarmStatusAddress, t);
                }
            }));

        }

        /// <summary>
        /// Runs only when the flag is on and an address exists, and records at most one error. An
        /// invalid address reports AddressNotCorrect and stops; otherwise an empty Abbreviation
        /// reports AddressCannotBeEmpty. When the flag is off, nothing is reported whatever the
        /// address holds.
        /// </summary>
        private static void AddAddressRule(bool isChecked, AddressInfo address, RuleContext t)
        {
            if (isChecked && address != null)
            {
                if (!address.IsValid)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    return;
                }
                if (string.IsNullOrEmpty(address.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    return;
                }
            }
        }


        /// <summary>
        /// Registers each address property with its controlling flag and the Address reference
        /// type; the pairs match the ones used in IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AccEventCountAddressProperty, IsReportAccEventCountProperty,FenviDor.Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ClearAccEventCountAddressProperty, IsClearAccEventCountProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CurEventCountAddressProperty, IsReportCurEventCountProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CurrentAlarmStatusAddressProperty, IsShowCurrentAlarmStatusProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
        }


        /// <summary>
        /// An address counts as effective only while its flag is true. For example, with
        /// IsClearAccEventCount false, ClearAccEventCountAddress is reported as not effective.
        /// Properties outside these four pairs are left to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (AccEventCountAddressProperty == property)
            {
                return IsReportAccEventCount;
            }
            if (ClearAccEventCountAddressProperty == property)
            {
                return IsClearAccEventCount;
            }
            if (CurEventCountAddressProperty == property)
            {
                return IsReportCurEventCount;
            }
            if (CurrentAlarmStatusAddressProperty == property)
            {
                return IsShowCurrentAlarmStatus;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion

    }
}
