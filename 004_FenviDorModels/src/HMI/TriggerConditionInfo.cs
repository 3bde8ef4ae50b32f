/*
 * Models a trigger condition that is either a bit condition or a word condition, selected by
 * Condition, while keeping both child objects. Child_Create starts with Bit and two new children.
 * There are two fetch paths: one takes the three values directly, and one copies them from a DTO.
 * IsPropertyEffective and the reference relations tie each child to Condition, so only the child
 * that matches the current address type is effective. Save writes whichever children are present.
 */
namespace FenviDor.Models.HMI {
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using FenviDor.Hmi;
    using Csla;
    using Csla.Core;
    using FenviDor.Model;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Graphicses;
    using Csla.Rules.CommonRules;
    using FenviDor.Reference;
    using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
    using FenviDor.Hmi.TriggerConditions;

    /// <summary>
    /// 触发条件信息
    /// </summary>
    [Serializable]
    public class TriggerConditionInfo : XmlModelBase<TriggerConditionInfo>,ITriggerConditionModel
    {
        #region 公共属性 触发条件信息

        /// <summary>
        /// 条件
        /// </summary>
        public FenviDor.Hmi.Address.AddressType Condition
        {
            get
            {
                return GetProperty(ConditionProperty);
            }
            set
            {
                SetProperty(ConditionProperty, value);
            }
        }

        /// <summary>
        /// 位类型
        /// </summary>
        public BitConditionInfo BitCondition
        {
            get
            {
                return GetProperty(BitConditionProperty);
            }
            private set
            {
                SetProperty(BitConditionProperty, value);
            }
        }

        /// <summary>
        /// 字类型
        /// </summary>
        public WordConditionInfo WordCondition
        {
            get
            {
                return GetProperty(WordConditionProperty);
            }
            private set
            {
                SetProperty(WordConditionProperty, value);
            }
        }

        /// <summary>
        /// The interface exposes only the word child, typed as IWordConditionModel.
        /// </summary>
        IWordConditionModel ITriggerConditionModel.WordCondition
        {
            get { return WordCondition; }
        }

        #endregion

        #region 构造器

        private TriggerConditionInfo()
        { }

        /// <summary>
        /// 创建作为子的对象。
        /// </summary>
        /// <returns>指定类型的对象。</returns>
        public static TriggerConditionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TriggerConditionInfo>();
        }

        /// <summary>
        /// Builds an instance from values already in hand. The matching Child_Fetch stores them
        /// with LoadProperty, so null arguments are stored as null.
        /// </summary>
        public static TriggerConditionInfo FetchAsChild(AddressType condition, BitConditionInfo bitcondition, WordConditionInfo wordcondition)
        {
            return DataPortal.FetchChild<TriggerConditionInfo>(condition, bitcondition, wordcondition);
        }
        #endregion

        #region 数据门户

        #region Create
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new condition starts as Bit, with both children created, so changing Condition
                // later finds a child ready to use.
                this.Condition = AddressType.Bit;
                this.BitCondition = BitConditionInfo.CreateAsChild();
                this.WordCondition = WordConditionInfo.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region Fetch
        /// <summary>
        /// LoadProperty sets the values without running rules or raising change notification, so
        /// this load does not mark the object as changed.
        /// </summary>
        private void Child_Fetch(AddressType condition, BitConditionInfo bitcondition, WordConditionInfo wordcondition)
        {
            using (BypassPropertyChecks)
            {
                LoadProperty(ConditionProperty, condition);
                LoadProperty(BitConditionProperty, bitcondition);
                LoadProperty(WordConditionProperty, wordcondition);
            }
        }
        #endregion

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系集合</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // After the base relations, each child is registered as a reference governed by
            // ConditionProperty, with no reference type given.
            base.InitializeReferenceRelations(referenceRelations);
            //引用关系配置
            referenceRelations.Add(new ReferenceRelationInfo(BitConditionProperty, ConditionProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(WordConditionProperty, ConditionProperty, null));
        }
        
        /// <summary>
        /// The bit child is effective only when Condition is Bit. For example, Condition Word makes
        /// BitConditionProperty ineffective, although its data is kept.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            //根据Condition过滤  Bit和Word都为可见，而非可以编辑
            if (property == BitConditionProperty)
                return Condition == FenviDor.Hmi.Address.AddressType.Bit;
            // The word child is effective only when Condition is Word. Any other property falls
            // through to the base.
            if (property == WordConditionProperty)
                return Condition == FenviDor.Hmi.Address.AddressType.Word;
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 根据传递过来的触发条件信息对象Dto创建触发条件信息对象
        /// </summary>
        /// <param name="triggerConditionInfoDto">触发条件信息对象Dto</param>
        /// <returns>触发条件信息对象</returns>
        public static TriggerConditionInfo FetchAsChild(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            return DataPortal.FetchChild<TriggerConditionInfo>(triggerConditionInfoDto);
        }

        /// <summary>
        /// 根据传递过来的触发条件信息对象Dto创建触发条件信息对象
        /// </summary>
        /// <param name="triggerConditionInfoDto">触发条件信息对象Dto</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            // A null DTO is rejected before any property is set.
            if (triggerConditionInfoDto == null) throw new System.ArgumentNullException("triggerConditionInfoDto");
            using (BypassPropertyChecks)
            {
                Condition = triggerConditionInfoDto.Condition.FromDto();

                // A child missing from the DTO is not created, so after this fetch BitCondition or
                // WordCondition can be null; Save then skips it.
                if (triggerConditionInfoDto.BitCondition != null)
                {
                    BitCondition = BitConditionInfo.FetchAsChild(triggerConditionInfoDto.BitCondition);
                }
                if (triggerConditionInfoDto.WordCondition != null)
                {
                    WordCondition = WordConditionInfo.FetchAsChild(triggerConditionInfoDto.WordCondition);
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="triggerConditionInfoDto">触发条件信息对象Dto</param>
        public void Save(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            if (triggerConditionInfoDto == null) throw new System.ArgumentNullException("triggerConditionInfoDto");
            triggerConditionInfoDto.Condition = Condition.ToDto();

            // Each child that is present is saved into the DTO's existing child DTO, or into a new
            // one if there is none. A null child leaves the DTO's field as it was.
            if (BitCondition != null)
            {
                if (triggerConditionInfoDto.BitCondition == null)
                     triggerConditionInfoDto.BitCondition = new BitConditionInfoDto();
                BitCondition.Save(triggerConditionInfoDto.BitCondition);
            }
            if (WordCondition != null)
            {
                if (triggerConditionInfoDto.WordCondition == null) 
                    triggerConditionInfoDto.WordCondition = new WordConditionInfoDto();
                WordCondition.Save(triggerConditionInfoDto.WordCondition);
            }
        }

        #endregion

        #region 属性定义 触发条件信息
        /// <summary>
        /// 条件
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Address.AddressType> ConditionProperty = RegisterProperty<FenviDor.Hmi.Address.AddressType>(c => c.Condition);
        /// <summary>
        /// 位类型
        /// </summary>
        public static readonly PropertyInfo<BitConditionInfo> BitConditionProperty = RegisterProperty<BitConditionInfo>(c => c.BitCondition, relationship: RelationshipTypes.Child);
        /// <summary>
        /// 字类型
        /// </summary>
        public static readonly PropertyInfo<WordConditionInfo> WordConditionProperty = RegisterProperty<WordConditionInfo>(c => c.WordCondition, relationship: RelationshipTypes.Child);

        #endregion
    }
}
