/*
 * Holds the statistics settings for a single alert or event: a master UseSingleStatistic switch
 * and three sub-switches, for counting triggers, recording duration and clearing records. Each
 * sub-switch is paired with an AddressInfo child. Child_Create gives a new object default
 * addresses: two word addresses fixed to UInt16 and one bit address. Child_Fetch loads the
 * switches and addresses from a DTO, and Save writes them back. IsPropertyEffective, the business
 * rules and the reference relations all treat an address as active only when the master switch and
 * its own switch are both on. OnChildChanged re-raises edits to an address as changes of this
 * object, and resizes the two word addresses from the item count of the enclosing
 * AlertAndEventConfigInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;

namespace FenviDor.HMI
{
    /// <summary>
    /// 单条报警事件统计设置
    /// </summary>
    [Serializable]
    public class SingleAlertAndEventStatisticsSet : XmlModelBase<SingleAlertAndEventStatisticsSet>, ISingleAlertAndEventStatisticsSetModel
    {
        /// <summary>
        /// This is the master switch. Each address below is effective, validated and referenced
        /// only when this switch and its own switch are both true.
        /// </summary>
        public static readonly PropertyInfo<bool> UseSingleStatisticProperty = RegisterProperty<bool>(c => c.UseSingleStatistic);
        /// <summary>
        /// 使用单条统计
        /// </summary>
        public bool UseSingleStatistic
        {
            get { return GetProperty(UseSingleStatisticProperty); }
            set { SetProperty(UseSingleStatisticProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseTriggerTimesProperty = RegisterProperty<bool>(c => c.UseTriggerTimes);
        /// <summary>
        /// 记录触发次数
        /// </summary>
        public bool UseTriggerTimes
        {
            get { return GetProperty(UseTriggerTimesProperty); }
            set { SetProperty(UseTriggerTimesProperty, value); }
        }

        /// <summary>
        /// RelationshipTypes.Child makes CSLA treat the AddressInfo as a managed child. Its
        /// property changes reach OnChildChanged, and its dirty and valid state roll up into this
        /// object.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerTimesAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerTimesAddress, RelationshipTypes.Child);
        /// <summary>
        /// 触发次数记录地址
        /// </summary>
        public AddressInfo TriggerTimesAddress
        {
            get { return GetProperty(TriggerTimesAddressProperty); }
            set { SetProperty(TriggerTimesAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseContinuedTimeProperty = RegisterProperty<bool>(c => c.UseContinuedTime);
        /// <summary>
        /// 记录持续时间
        /// </summary>
        public bool UseContinuedTime
        {
            get { return GetProperty(UseContinuedTimeProperty); }
            set { SetProperty(UseContinuedTimeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ContinuedTimeAddressProperty = RegisterProperty<AddressInfo>(c => c.ContinuedTimeAddress, RelationshipTypes.Child);
        /// <summary>
        /// 持续时间记录地址
        /// </summary>
        public AddressInfo ContinuedTimeAddress
        {
            get { return GetProperty(ContinuedTimeAddressProperty); }
            set { SetProperty(ContinuedTimeAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsClearRecordsProperty = RegisterProperty<bool>(c => c.IsClearRecords);
        /// <summary>
        /// 清空记录
        /// </summary>
        public bool IsClearRecords
        {
            get { return GetProperty(IsClearRecordsProperty); }
            set { SetProperty(IsClearRecordsProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ClearRecordsAddressProperty = RegisterProperty<AddressInfo>(c => c.ClearRecordsAddress, RelationshipTypes.Child);
        /// <summary>
        /// 清空记录触发地址
        /// </summary>
        public AddressInfo ClearRecordsAddress
        {
            get { return GetProperty(ClearRecordsAddressProperty); }
            set { SetProperty(ClearRecordsAddressProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the three addresses as IWritableAddress to code
        /// that sees this object through ISingleAlertAndEventStatisticsSetModel.
        /// </summary>
        IWritableAddress ISingleAlertAndEventStatisticsSetModel.TriggerTimesAddress
        {
            get { return TriggerTimesAddress; }
        }

        IWritableAddress ISingleAlertAndEventStatisticsSetModel.ContinuedTimeAddress
        {
            get { return ContinuedTimeAddress; }
        }

        IWritableAddress ISingleAlertAndEventStatisticsSetModel.ClearRecordsAddress
        {
            get { return ClearRecordsAddress; }
        }


        #region 构建函数

        /// <summary>
        /// Goes through the data portal to the overridden Child_Create, so a new object starts with
        /// three addresses instead of nulls.
        /// </summary>
        public static SingleAlertAndEventStatisticsSet CreateAsChild()
        {
            return DataPortal.CreateChild<SingleAlertAndEventStatisticsSet>();
        }
        
        #endregion

        #region 事件

        /// <summary>
        /// 子对象改变时执行
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Events without a child object or without property-change arguments skip the address
            // handling, but they still reach the base call at the end.
            if(e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if(e.ChildObject == TriggerTimesAddress)
                {
                    // Only an Abbreviation change, or an empty property name, counts as an address
                    // edit. By INotifyPropertyChanged convention, an empty name means all
                    // properties changed.
                    if(e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        // Re-raises the child edit as a change of this object's own property, so
                        // the rules attached to TriggerTimesAddressProperty run again.
                        PropertyHasChanged(TriggerTimesAddressProperty);

                        // Walks up two levels: this object must sit in an AlertAndEventCounterSet
                        // whose parent is an AlertAndEventSet. In any other placement the method
                        // returns here, after the property change was raised, and the word count
                        // is left as it was.
                        var parent = (Parent as AlertAndEventCounterSet)?.Parent as AlertAndEventSet;
                        if(parent == null) { return; }

                        // The AlertAndEventSet's parent must be an AlertAndEventConfigInfo,
                        // because that object supplies the item count.
                        var alertAndEventConfigInfo = parent.Parent as AlertAndEventConfigInfo;
                        if(alertAndEventConfigInfo == null)
                        {
                            return;
                        }

                        // Reserves two words per alert or event item. For example, 50 items sets a
                        // word count of 100.
                        TriggerTimesAddress.SetWordCount(alertAndEventConfigInfo.AlertAndEventItemsCount * 2);
                    }
                }

                if(e.ChildObject == ContinuedTimeAddress)
                {
                    if(e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(ContinuedTimeAddressProperty);

                        var parent = (Parent as AlertAndEventCounterSet)?.Parent as AlertAndEventSet;
                        if(parent == null) { return; }

                        var alertAndEventConfigInfo = parent.Parent as AlertAndEventConfigInfo;
                        if(alertAndEventConfigInfo == null)
                        {
                            return;
                        }

                        // Uses the same two-words-per-item sizing as the trigger count address.
                        // For example, 12 items sets 24 words.
                        ContinuedTimeAddress.SetWordCount(alertAndEventConfigInfo.AlertAndEventItemsCount * 2);
                    }
                }

                // The clear-records address is only re-raised as changed. It is not resized here.
                if(e.ChildObject == ClearRecordsAddress)
                {
                    if(e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        PropertyHasChanged(ClearRecordsAddressProperty);
                    }
                }
            }

            // Runs for every event, including those handled above, so the base class still gets to
            // process the change.
            base.OnChildChanged(e);
        }


        /// <summary>
        /// 初始化属性引用关系
        /// </summary>
        protected override void InitializeReferenceRelations(IList<FenviDor.Reference.ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Each relation ties an address property to the two switches that enable it, with type
            // ReferenceTypes.Address. The same three pairs appear in IsPropertyEffective and
            // AddBusinessRules, so changing one pair means changing it in all three places.
            referenceRelations.Add(new FenviDor.Reference.ReferenceRelationInfo(TriggerTimesAddressProperty, new[] { UseSingleStatisticProperty, UseTriggerTimesProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new FenviDor.Reference.ReferenceRelationInfo(ContinuedTimeAddressProperty, new[] { UseSingleStatisticProperty, UseContinuedTimeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new FenviDor.Reference.ReferenceRelationInfo(ClearRecordsAddressProperty, new[] { UseSingleStatisticProperty, IsClearRecordsProperty }, ReferenceTypes.Address));
        }
        #endregion

        #region 属性的有效性

        /// <summary>
        /// 判断属性是否有效
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // An address counts only when the master switch and its own switch are both on. For
            // example, UseSingleStatistic true with UseTriggerTimes false makes
            // TriggerTimesAddress ineffective. Any other property is decided by the base class.
            if(property == TriggerTimesAddressProperty)
            {
                return UseSingleStatistic && UseTriggerTimes;
            }
            else if(property == ContinuedTimeAddressProperty)
            {
                return UseSingleStatistic && UseContinuedTime;
            }
            else if(property == ClearRecordsAddressProperty)
            {
                return UseSingleStatistic && IsClearRecords;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion

        #region 构建对象

        /// <summary>
        /// 创建【子对象】
        /// </summary>
        protected override void Child_Create()
        {
            using(BypassPropertyChecks)
            {
                // The count and duration addresses are word addresses fixed to UInt16, and their
                // data-type choice is hidden, so only the location can be edited.
                TriggerTimesAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                TriggerTimesAddress.DataType = DataType.UInt16;
                TriggerTimesAddress.DataTypeIsVisible = false;

                ContinuedTimeAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                ContinuedTimeAddress.DataType = DataType.UInt16;
                ContinuedTimeAddress.DataTypeIsVisible = false;

                // The clear-records trigger is a bit address, and its data type stays as created.
                ClearRecordsAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
            }

            base.Child_Create();
        }
        #endregion

        #region 业务规则

        /// <summary>
        /// 增加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Each Dependency re-runs the address property's rules when one of its switches
            // changes, so switching one on revalidates the address at once. CheckAddressValidRule
            // is given the same switch pair that gates the address.
            BusinessRules.AddRule(new Dependency(UseSingleStatisticProperty, TriggerTimesAddressProperty));
            BusinessRules.AddRule(new Dependency(UseTriggerTimesProperty, TriggerTimesAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(TriggerTimesAddressProperty, new[] { UseSingleStatisticProperty, UseTriggerTimesProperty }));

            BusinessRules.AddRule(new Dependency(UseSingleStatisticProperty, ContinuedTimeAddressProperty));
            BusinessRules.AddRule(new Dependency(UseContinuedTimeProperty, ContinuedTimeAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(ContinuedTimeAddressProperty, new[] { UseSingleStatisticProperty, UseContinuedTimeProperty }));

            BusinessRules.AddRule(new Dependency(UseSingleStatisticProperty, ClearRecordsAddressProperty));
            BusinessRules.AddRule(new Dependency(IsClearRecordsProperty, ClearRecordsAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(ClearRecordsAddressProperty, new[] { UseSingleStatisticProperty, IsClearRecordsProperty }));
        }
        #endregion

        #region 获取，保存

        /// <summary>
        /// 获取 单条报警事件统计设置 对象
        /// </summary>
        public static SingleAlertAndEventStatisticsSet FetchAsChild(SingleAlertAndEventStatisticsSetDto singleAlertAndEventStatisticsSetDto)
        {
            return DataPortal.FetchChild<SingleAlertAndEventStatisticsSet>(singleAlertAndEventStatisticsSetDto);
        }


        /// <summary>
        /// 由数据层调用，将数据层的数据映射到业务类
        /// </summary>
        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(SingleAlertAndEventStatisticsSetDto singleAlertAndEventStatisticsSetDto)
        {
            // A null DTO throws before any property is touched.
            if(singleAlertAndEventStatisticsSetDto == null) { throw new ArgumentNullException("singleAlertAndEventStatisticsSetDto"); }

            using(BypassPropertyChecks)
            {
                UseSingleStatistic = singleAlertAndEventStatisticsSetDto.UseSingleStatistic;

                UseTriggerTimes = singleAlertAndEventStatisticsSetDto.UseTriggerTimes;
                // A DTO without this address leaves the property unassigned. A fetched object
                // never ran Child_Create, so the property stays at its default, and Save then
                // skips it.
                if(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress != null)
                {
                    TriggerTimesAddress = AddressInfo.FetchAsChild(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress);
                    // The type and visibility are imposed again after loading, so stored data
                    // cannot change the UInt16 type of the count address.
                    TriggerTimesAddress.DataType = DataType.UInt16;
                    TriggerTimesAddress.DataTypeIsVisible = false;
                }

                // Loaded the same way as the trigger count: the switch always, and the address
                // only when the DTO has one, again forced to UInt16.
                UseContinuedTime = singleAlertAndEventStatisticsSetDto.UseContinuedTime;
                if(singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress != null)
                {
                    ContinuedTimeAddress = AddressInfo.FetchAsChild(singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress);
                    ContinuedTimeAddress.DataType = DataType.UInt16;
                    ContinuedTimeAddress.DataTypeIsVisible = false;
                }

                // The clear-records address is loaded without changing its data type, as in
                // Child_Create.
                IsClearRecords = singleAlertAndEventStatisticsSetDto.IsClearRecords;
                if (singleAlertAndEventStatisticsSetDto.ClearRecordsAddress != null)
                {
                    ClearRecordsAddress = AddressInfo.FetchAsChild(singleAlertAndEventStatisticsSetDto.ClearRecordsAddress);
                }
            }
        }

        /// <summary>
        /// 保存到SingleAlertAndEventStatisticsSetDto对象
        /// </summary>
        public void Save(SingleAlertAndEventStatisticsSetDto singleAlertAndEventStatisticsSetDto)
        {
            // A null DTO throws before anything is written.
            if(singleAlertAndEventStatisticsSetDto == null) { throw new ArgumentNullException("singleAlertAndEventStatisticsSetDto"); }

            singleAlertAndEventStatisticsSetDto.UseSingleStatistic = UseSingleStatistic;

            singleAlertAndEventStatisticsSetDto.UseTriggerTimes = UseTriggerTimes;
            // A null address writes nothing, so the DTO's existing address, possibly null, is left
            // untouched.
            if(TriggerTimesAddress != null)
            {
                // Reuses an address DTO already present in the target, and creates one only when
                // it is absent.
                if(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress == null)
                {
                    singleAlertAndEventStatisticsSetDto.TriggerTimesAddress = new AddressInfoDto();
                }

                TriggerTimesAddress.Save(singleAlertAndEventStatisticsSetDto.TriggerTimesAddress);
            }

            singleAlertAndEventStatisticsSetDto.UseContinuedTime = UseContinuedTime;
            if(ContinuedTimeAddress != null)
            {
                if(singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress == null)
                {
                    singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress = new AddressInfoDto();
                }

                ContinuedTimeAddress.Save(singleAlertAndEventStatisticsSetDto.ContinuedTimeAddress);
            }
            // The switch value is written even when the address is null.
            singleAlertAndEventStatisticsSetDto.IsClearRecords = IsClearRecords;
            if(ClearRecordsAddress != null)
            {
                if (singleAlertAndEventStatisticsSetDto.ClearRecordsAddress == null)
                {
                    singleAlertAndEventStatisticsSetDto.ClearRecordsAddress = new AddressInfoDto();
                }

                ClearRecordsAddress.Save(singleAlertAndEventStatisticsSetDto.ClearRecordsAddress);
            }
        }
        #endregion
    }
}
