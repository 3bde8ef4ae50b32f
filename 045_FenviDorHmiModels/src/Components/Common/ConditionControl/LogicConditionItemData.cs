/*
 * Models one item of a logic condition list. It holds a relation value and a condition type that
 * selects between a bit-based and a word-based child. LogicCondition decides which child is
 * meaningful. The DTO constructor builds only the selected child, and SaveTo writes only the
 * selected child's DTO. A newly created item starts as an AND bit condition with a fresh
 * BitLogicConditionData built from the device service.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using FenviDor.Validation;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    [Serializable]
    public class LogicConditionItemData : ReversableBusinessBase<LogicConditionItemData>, ILogicConditionItemData
    {
        public static readonly PropertyInfo<RelationshipType> LogicRelationProperty = RegisterProperty<RelationshipType>(c => c.LogicRelation);

        public RelationshipType LogicRelation
        {
            get { return GetProperty(LogicRelationProperty); }
            set { SetProperty(LogicRelationProperty, value); }
        }

        /// <summary>
        /// Selects which of BitLogic and WordLogic is in use; SaveTo branches on it.
        /// </summary>
        public static readonly PropertyInfo<LogicConditionType> LogicConditionProperty = RegisterProperty<LogicConditionType>(c => c.LogicCondition);

        public LogicConditionType LogicCondition
        {
            get { return GetProperty(LogicConditionProperty); }
            set { SetProperty(LogicConditionProperty, value); }
        }
        
        /// <summary>
        /// Child bit condition. It is null when the item was loaded as a non-Bit condition.
        /// </summary>
        public static readonly PropertyInfo<BitLogicConditionData> BitLogicProperty = RegisterProperty<BitLogicConditionData>(c => c.BitLogic, RelationshipTypes.Child);

        [CanBeNull]
        public BitLogicConditionData BitLogic
        {
            get { return GetProperty(BitLogicProperty); }
            set { SetProperty(BitLogicProperty, value); }
        }
        
        public static readonly PropertyInfo<WordLogicConditionData> WordLogicProperty = RegisterProperty<WordLogicConditionData>(c => c.WordLogic, RelationshipTypes.Child);

        [CanBeNull]
        public WordLogicConditionData WordLogic
        {
            get { return GetProperty(WordLogicProperty); }
            set { SetProperty(WordLogicProperty, value); }
        }

        IBitLogicConditionData ILogicConditionItemData.BitLogic
        {
            get { return BitLogic; }
        }

        IWordLogicConditionData ILogicConditionItemData.WordLogic
        {
            get { return WordLogic; }
        }

        /// <summary>
        /// The device service is checked here because it is needed immediately to build the initial
        /// bit condition.
        /// </summary>
        public LogicConditionItemData([NotNull] IDeviceService deviceService)
        {
            if (deviceService == null)
                throw new ArgumentNullException("deviceService");
            using (BypassPropertyChecks)
            {
                LogicRelation = RelationshipType.AND;
                LogicCondition = LogicConditionType.Bit;

                BitLogic = new BitLogicConditionData(deviceService);
                // No word child exists on a new item; it has to be assigned before switching to a
                // word condition means anything.
                WordLogic = null;
            }
        }
        
        /// <summary>
        /// Any condition type other than Bit takes the word branch and reads dto.WordLogic. For
        /// example, a Bit DTO builds only BitLogic and leaves WordLogic null.
        /// </summary>
        public LogicConditionItemData(LogicConditionItemDto dto)
        {
            using (BypassPropertyChecks)
            {
                LogicRelation = dto.LogicRelation.FromDto();
                LogicCondition = dto.LogicCondition.FromDto();

                if (dto.LogicCondition == LogicConditionTypeDto.Bit)
                    BitLogic = new BitLogicConditionData(dto.BitLogic);
                else
                    WordLogic = new WordLogicConditionData(dto.WordLogic);
            }
        }

        /// <summary>
        /// Relation and condition type are always written; the child written depends on the
        /// condition type.
        /// </summary>
        public LogicConditionItemDto SaveTo()
        {
            var data=new LogicConditionItemDto
                         {
                             LogicRelation = LogicRelation.ToDto(),
                             LogicCondition = LogicCondition.ToDto(),
                         };

            // Only the selected child is saved, and a missing one becomes an empty DTO rather than
            // null. For example, Word with WordLogic null saves a blank WordLogicConditionDto and
            // leaves BitLogic unset.
            if (LogicCondition == LogicConditionType.Bit)
                data.BitLogic = BitLogic == null ? new BitLogicConditionDto() : BitLogic.SaveTo();
            else
                data.WordLogic = WordLogic == null ? new WordLogicConditionDto() : WordLogic.SaveTo();

            return data;
        }
    }
}
