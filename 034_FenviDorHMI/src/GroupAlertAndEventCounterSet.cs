/*
 * Holds one alert group's counter settings as a CSLA child model: a group id, a group-statistics
 * flag, and four switches, each paired with an address child (current count, accumulated count,
 * clear-accumulated flag and communication shield flag). New instances come from CreateAsChild.
 * Stored ones come from FetchAsChild, which upgrades older DTO versions before copying. Save
 * writes everything back and stamps version 2. Each switch and its address are linked in several
 * places: a switch change re-signals its address, the address rule receives the switch, reference
 * relations pair them, and IsPropertyEffective counts an address only while its switch is on.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

namespace FenviDor.HMI
{
    /// <summary>
    /// Every address property is registered with a Child relationship, so the address objects
    /// belong to this instance and their change events reach OnChildChanged.
    /// </summary>
    [System.Serializable]
    public class GroupAlertAndEventCounterSet : XmlModelBase<GroupAlertAndEventCounterSet>, IGroupAlertAndEventCounterSetModel
    {
        /// <summary>
        /// Unlike the four switches below, this flag has no paired address and is only copied by
        /// Child_Fetch and Save.
        /// </summary>
        public static readonly PropertyInfo<bool> UseGroupStatistictProperty = RegisterProperty<bool>(c => c.UseGroupStatistic);
        public bool UseGroupStatistic
        {
            get { return GetProperty(UseGroupStatistictProperty); }
            set { SetProperty(UseGroupStatistictProperty, value); }
        }

        /// <summary>
        /// 屏蔽通讯开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsShieldcommunicationProperty = RegisterProperty<bool>(c => c.IsShieldcommunication);
        public bool IsShieldcommunication
        {
            get { return GetProperty(IsShieldcommunicationProperty); }
            set { SetProperty(IsShieldcommunicationProperty, value); }
        }

        /// <summary>
        /// 屏蔽通讯标志地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ShieldcommunicationAddressProperty = RegisterProperty<AddressInfo>(c => c.ShieldcommunicationAddress, RelationshipTypes.Child);
        public AddressInfo ShieldcommunicationAddress
        {
            get { return GetProperty(ShieldcommunicationAddressProperty); }
            set { SetProperty(ShieldcommunicationAddressProperty, value); }
        }

        /// <summary>
        /// 组id
        /// </summary>
        public static readonly PropertyInfo<int> GroupIdProperty = RegisterProperty<int>(c => c.GroupId);
        public int GroupId
        {
            get { return GetProperty(GroupIdProperty); }
            set { SetProperty(GroupIdProperty, value); }
        }

        /// <summary>
        /// 当前报警个数报表开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsReportCurEventCountProperty = RegisterProperty<bool>(c => c.IsReportCurEventCount);
        public bool IsReportCurEventCount
        {
            get { return GetProperty(IsReportCurEventCountProperty); }
            set { SetProperty(IsReportCurEventCountProperty, value); }
        }

        /// <summary>
        /// 当前报警个数报表输出地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CurEventCountAddressProperty = RegisterProperty<AddressInfo>(c => c.CurEventCountAddress, RelationshipTypes.Child);
        public AddressInfo CurEventCountAddress
        {
            get { return GetProperty(CurEventCountAddressProperty); }
            set { SetProperty(CurEventCountAddressProperty, value); }
        }

        /// <summary>
        /// 累积报警个数报表开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsReportAccEventCountProperty = RegisterProperty<bool>(c => c.IsReportAccEventCount);
        public bool IsReportAccEventCount
        {
            get { return GetProperty(IsReportAccEventCountProperty); }
            set { SetProperty(IsReportAccEventCountProperty, value); }
        }

        /// <summary>
        /// 累积报警个数报表输出地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AccEventCountAddressProperty = RegisterProperty<AddressInfo>(c => c.AccEventCountAddress, RelationshipTypes.Child);
        public AddressInfo AccEventCountAddress
        {
            get { return GetProperty(AccEventCountAddressProperty); }
            set { SetProperty(AccEventCountAddressProperty, value); }
        }

        /// <summary>
        /// 是否清除累积报警个数
        ///</summary>
        public static readonly PropertyInfo<bool> IsClearAccEventCountProperty = RegisterProperty<bool>(c => c.IsClearAccEventCount);
        public bool IsClearAccEventCount
        {
            get { return GetProperty(IsClearAccEventCountProperty); }
            set { SetProperty(IsClearAccEventCountProperty, value); }
        }

        /// <summary>
        /// 清除累积报警个数的地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ClearAccEventCountAddressProperty = RegisterProperty<AddressInfo>(c => c.ClearAccEventCountAddress, RelationshipTypes.Child);
        public AddressInfo ClearAccEventCountAddress
        {
            get { return GetProperty(ClearAccEventCountAddressProperty); }
            set { SetProperty(ClearAccEventCountAddressProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose each address to
        /// IGroupAlertAndEventCounterSetModel callers as an IWritableAddress, returning the same
        /// AddressInfo objects held in the properties.
        /// </summary>
        IWritableAddress IGroupAlertAndEventCounterSetModel.CurEventCountAddress
        {
            get { return CurEventCountAddress; }
        }

        IWritableAddress IGroupAlertAndEventCounterSetModel.AccEventCountAddress
        {
            get { return AccEventCountAddress; }
        }

        IWritableAddress IGroupAlertAndEventCounterSetModel.ClearAccEventCountAddress
        {
            get { return ClearAccEventCountAddress; }
        }

        IWritableAddress IGroupAlertAndEventCounterSetModel.ShieldcommunicationAddress
        {
            get { return ShieldcommunicationAddress; }
        }

        /// <summary>
        /// Creates a fresh child through the CSLA data portal, which invokes Child_Create below.
        /// </summary>
        public static GroupAlertAndEventCounterSet CreateAsChild()
        {
            return DataPortal.CreateChild<GroupAlertAndEventCounterSet>();
        }

        protected override void Child_Create()
        {
            // Assigning inside BypassPropertyChecks keeps these setup writes from running rule or
            // authorization checks on each setter.
            using (BypassPropertyChecks)
            {
                // The two counter outputs start as word addresses, while the clear and shield
                // flags start as bit addresses.
                CurEventCountAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                AccEventCountAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                ClearAccEventCountAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                ShieldcommunicationAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
            }

            // The base call comes last, so it runs once all four addresses exist.
            base.Child_Create();
        }

        /// <summary>
        /// 属性发生改变时
        /// </summary>
        /// <param name="property">属性</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Turning a switch on or off re-signals its paired address property, so the address
            // rule, which is given the switch, runs again with the new state. For example, setting
            // IsReportCurEventCount to true re-evaluates CurEventCountAddress. The nested call
            // re-enters this override but falls straight through to the base for address
            // properties, so it cannot loop.
            if (property == IsReportCurEventCountProperty)
            {
                PropertyHasChanged(CurEventCountAddressProperty);
            }
            else if (property == IsReportAccEventCountProperty)
            {
                PropertyHasChanged(AccEventCountAddressProperty);
            }
            else if (property == IsClearAccEventCountProperty)
            {
                PropertyHasChanged(ClearAccEventCountAddressProperty);
            }
            else if (property == IsShieldcommunicationProperty)
            {
                PropertyHasChanged(ShieldcommunicationAddressProperty);
            }
            base.PropertyHasChanged(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Each address property gets one CheckAddressValidRule with its own switch passed
            // alongside it. These pairs match those in PropertyHasChanged,
            // InitializeReferenceRelations and IsPropertyEffective, and must be changed together.
            BusinessRules.AddRule(new CheckAddressValidRule(CurEventCountAddressProperty, new[] { IsReportCurEventCountProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(AccEventCountAddressProperty, new[] { IsReportAccEventCountProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(ClearAccEventCountAddressProperty, new[] { IsClearAccEventCountProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(ShieldcommunicationAddressProperty, new[] { IsShieldcommunicationProperty }));
        }

        /// <summary>
        /// 根据Dto创建GroupAlertAndEventCounterSet
        /// </summary>
        /// <param name="groupalertAndEventCounterSetDto">GroupAlertAndEventCounterSetDto</param>
        /// <returns>GroupAlertAndEventCounterSet</returns>
        public static GroupAlertAndEventCounterSet FetchAsChild(GroupAlertAndEventCounterSetDto groupalertAndEventCounterSetDto)
        {
            // Loads an existing child from a DTO through the data portal, which calls the private
            // Child_Fetch.
            return DataPortal.FetchChild<GroupAlertAndEventCounterSet>(groupalertAndEventCounterSetDto);
        }

        /// <summary>
        /// 根据Dto创建GroupAlertAndEventCounterSet
        /// </summary>
        /// <param name="groupalertAndEventCounterSetDto">GroupAlertAndEventCounterSetDto</param>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(GroupAlertAndEventCounterSetDto groupalertAndEventCounterSetDto)
        {
            // A null DTO throws instead of producing an empty object.
            if (groupalertAndEventCounterSetDto == null)
            {
                throw new ArgumentNullException("groupalertAndEventCounterSetDto");
            }

            // Older DTOs are upgraded in place before copying, and the changes are written into
            // the caller's DTO. Version 0 gets both steps, version 1 gets only the second, and
            // version 2 gets neither. Save always stamps version 2, so a DTO it wrote passes
            // through unchanged.
            if (groupalertAndEventCounterSetDto.Version < 1)
            {
                groupalertAndEventCounterSetDto.UseGroupStatistic = false;
            }

            if (groupalertAndEventCounterSetDto.Version < 2)
            {
                // Below version 2, the shield switch is forced off and given a default bit
                // address, the same kind that Child_Create uses.
                groupalertAndEventCounterSetDto.IsShieldcommunication = false;
                groupalertAndEventCounterSetDto.ShieldcommunicationAddress = AddressInfoDto.GetBitAddress();
            }

            // Values are set with property checks bypassed, so loading alone triggers no rule
            // checks per setter.
            using (BypassPropertyChecks)
            {
                GroupId = groupalertAndEventCounterSetDto.GroupId;

                IsReportCurEventCount = groupalertAndEventCounterSetDto.IsReportCurEventCount;
                // A null address in the DTO leaves the matching property unassigned instead of
                // replacing it with a default. The shield address is guaranteed only when the DTO
                // was below version 2.
                if (groupalertAndEventCounterSetDto.CurEventCountAddress != null)
                {
                    CurEventCountAddress = AddressInfo.FetchAsChild(groupalertAndEventCounterSetDto.CurEventCountAddress);
                }

                IsReportAccEventCount = groupalertAndEventCounterSetDto.IsReportAccEventCount;
                if (groupalertAndEventCounterSetDto.AccEventCountAddress != null)
                {
                    AccEventCountAddress = AddressInfo.FetchAsChild(groupalertAndEventCounterSetDto.AccEventCountAddress);
                }

                IsClearAccEventCount = groupalertAndEventCounterSetDto.IsClearAccEventCount;
                if (groupalertAndEventCounterSetDto.ClearAccEventCountAddress != null)
                {
                    ClearAccEventCountAddress = AddressInfo.FetchAsChild(groupalertAndEventCounterSetDto.ClearAccEventCountAddress);
                }

                IsShieldcommunication = groupalertAndEventCounterSetDto.IsShieldcommunication;
                if (groupalertAndEventCounterSetDto.ShieldcommunicationAddress != null)
                {
                    ShieldcommunicationAddress = AddressInfo.FetchAsChild(groupalertAndEventCounterSetDto.ShieldcommunicationAddress);
                }

                // This flag is copied last and is false for any DTO that was below version 1.
                UseGroupStatistic = groupalertAndEventCounterSetDto.UseGroupStatistic;
            }
        }

        /// <summary>
        /// Copies the current state into the caller's DTO, which must not be null. Existing address
        /// DTOs are reused and filled by AddressInfo.Save, and new ones are created only where the
        /// DTO has none.
        /// </summary>
        public void Save(GroupAlertAndEventCounterSetDto groupalertAndEventCounterSetDto)
        {
            if (groupalertAndEventCounterSetDto == null)
            {
                throw new ArgumentNullException("groupalertAndEventCounterSetDto");
            }

            groupalertAndEventCounterSetDto.IsReportCurEventCount = IsReportCurEventCount;
            groupalertAndEventCounterSetDto.GroupId = GroupId;
            // If this object's address is null, the DTO's address is left as it was rather than
            // cleared, so earlier data in a reused DTO remains.
            if (CurEventCountAddress !=null)
            {
                if (groupalertAndEventCounterSetDto.CurEventCountAddress == null)
                {
                    groupalertAndEventCounterSetDto.CurEventCountAddress = new AddressInfoDto();
                }
                CurEventCountAddress.Save(groupalertAndEventCounterSetDto.CurEventCountAddress);
            }

            groupalertAndEventCounterSetDto.IsReportAccEventCount = IsReportAccEventCount;
            if (AccEventCountAddress != null)
            {
                if (groupalertAndEventCounterSetDto.AccEventCountAddress == null)
                {
                    groupalertAndEventCounterSetDto.AccEventCountAddress = new AddressInfoDto();
                }
                AccEventCountAddress.Save(groupalertAndEventCounterSetDto.AccEventCountAddress);
            }

            groupalertAndEventCounterSetDto.IsClearAccEventCount = IsClearAccEventCount;
            if (ClearAccEventCountAddress != null)
            {
                if (groupalertAndEventCounterSetDto.ClearAccEventCountAddress == null)
                {
                    groupalertAndEventCounterSetDto.ClearAccEventCountAddress = new AddressInfoDto();
                }
                ClearAccEventCountAddress.Save(groupalertAndEventCounterSetDto.ClearAccEventCountAddress);
            }
            groupalertAndEventCounterSetDto.IsShieldcommunication = IsShieldcommunication;
            if (ShieldcommunicationAddress  != null) 
            {
                if (groupalertAndEventCounterSetDto.ShieldcommunicationAddress == null) 
                {
                    groupalertAndEventCounterSetDto.ShieldcommunicationAddress = new AddressInfoDto();
                }
                ShieldcommunicationAddress.Save(groupalertAndEventCounterSetDto.ShieldcommunicationAddress);
            }
            groupalertAndEventCounterSetDto.UseGroupStatistic = UseGroupStatistic;
            // Version 2 marks the DTO as holding the shield fields, so Child_Fetch skips both
            // upgrade steps when it is read back.
            groupalertAndEventCounterSetDto.Version = 2;
        }

        /// <summary>
        /// Re-raises an address property when its child address reports a change to Abbreviation or
        /// an empty property name, which by INotifyPropertyChanged convention means all properties
        /// changed. This reruns that address's rule. Other child changes go only to the base.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Events without a child object or property-change args skip the checks and go
            // straight to the base.
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if (e.ChildObject == CurEventCountAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(CurEventCountAddressProperty);
                    }
                }

                if (e.ChildObject == AccEventCountAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(AccEventCountAddressProperty);
                    }
                }

                if (e.ChildObject == ClearAccEventCountAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(ClearAccEventCountAddressProperty);
                    }
                }
                if (e.ChildObject == ShieldcommunicationAddress)
                {
                    if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(ShieldcommunicationAddressProperty);
                    }
                }
            }
            base.OnChildChanged(e);
        }

        /// <summary>
        /// Registers each address with its controlling switch as an Address-type reference
        /// relation, using the same four pairs as the rules and effectiveness checks.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AccEventCountAddressProperty, IsReportAccEventCountProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ClearAccEventCountAddressProperty, IsClearAccEventCountProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CurEventCountAddressProperty, IsReportCurEventCountProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ShieldcommunicationAddressProperty, IsShieldcommunicationProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Reports an address property as effective only while its switch is on; for example,
        /// AccEventCountAddress counts only when IsReportAccEventCount is true. Every other
        /// property, including the switches themselves, defers to the base.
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
            if (ShieldcommunicationAddressProperty == property)
            {
                return IsShieldcommunication;
            }
            return base.IsPropertyEffective(property);
        }
    }
}
