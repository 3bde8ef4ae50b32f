/*
 * Holds the word-operation settings of a word switch action, where FuncType chooses which one of
 * five child operation objects carries the details. The DTO constructor builds only the child that
 * matches the function type and leaves the others null. SaveTo writes all five back, with null
 * where a child is absent. IsPropertyEffective tells the base class which child is relevant for
 * the current FuncType. Increase and Decrease share ManualCaculate, Add and Subtract share
 * AutoCaculate, and Constant and ASCII share ConstSet. Each of these three children receives the
 * function type.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class WordSwitchActionUsageData : ReversableBusinessBase<WordSwitchActionUsageData>, IWordSwitchActionUsageData
    {
        public SwitchWordFuncType FuncType
        {
            get => GetProperty(FuncTypeProperty);
            set => SetProperty(FuncTypeProperty, value);
        }

        /// <summary>
        /// Null after loading from a DTO unless FuncType is Increase or Decrease. The same holds
        /// for each child property below, each with its own function types.
        /// </summary>
        [CanBeNull]
        public ManualCaculateOperationData ManualCaculate
        {
            get => GetProperty(ManualCaculateProperty);
            set => SetProperty(ManualCaculateProperty, value);
        }

        [CanBeNull]
        public AutoCaculateOperationData AutoCaculate
        {
            get => GetProperty(AutoCaculateProperty);
            set => SetProperty(AutoCaculateProperty, value);
        }

        [CanBeNull]
        public ConstSetOperationData ConstSet
        {
            get => GetProperty(ConstSetProperty);
            set => SetProperty(ConstSetProperty, value);
        }

        [CanBeNull]
        public BitCaculateOperationData BitCaculate
        {
            get => GetProperty(BitCaculateProperty);
            set => SetProperty(BitCaculateProperty, value);
        }

        [CanBeNull]
        public LogicCaculateOperationData LogicCaculate
        {
            get => GetProperty(LogicCaculateProperty);
            set => SetProperty(LogicCaculateProperty, value);
        }

        /// <summary>
        /// These explicit interface members expose the concrete children through their interface
        /// types and pass null through unchanged.
        /// </summary>
        IManualCaculateOperationData IWordSwitchActionUsageData.ManualCaculate => ManualCaculate;

        IAutoCaculateOperationData IWordSwitchActionUsageData.AutoCaculate => AutoCaculate;

        IConstSetOperationData IWordSwitchActionUsageData.ConstSet => ConstSet;

        ILogicCaculateOperationData IWordSwitchActionUsageData.LogicCaculate => LogicCaculate;

        public static readonly PropertyInfo<SwitchWordFuncType> FuncTypeProperty =
            RegisterProperty<SwitchWordFuncType>(c => c.FuncType);

        /// <summary>
        /// Registering these with RelationshipTypes.Child makes CSLA treat each operation object as
        /// a child object of this one rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<ManualCaculateOperationData> ManualCaculateProperty =
            RegisterProperty<ManualCaculateOperationData>(c => c.ManualCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<AutoCaculateOperationData> AutoCaculateProperty =
            RegisterProperty<AutoCaculateOperationData>(c => c.AutoCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<ConstSetOperationData> ConstSetProperty =
            RegisterProperty<ConstSetOperationData>(c => c.ConstSet, RelationshipTypes.Child);

        public static readonly PropertyInfo<BitCaculateOperationData> BitCaculateProperty =
            RegisterProperty<BitCaculateOperationData>(c => c.BitCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<LogicCaculateOperationData> LogicCaculateProperty =
            RegisterProperty<LogicCaculateOperationData>(c => c.LogicCaculate, RelationshipTypes.Child);


        public WordSwitchActionUsageData([NotNull] WordSwitchActionUsageDto dto)
        {
            // The switch below tests dto.FuncType, the DTO enum, while the stored property holds
            // the converted value.
            FuncType = dto.FuncType.FromDto();
            switch (dto.FuncType)
            {
                case SwitchWordFuncTypeDto.Increase:
                case SwitchWordFuncTypeDto.Decrease:
                    // The function type is passed along so the child knows which member of its
                    // pair it serves. Example: a DTO with FuncType Decrease builds ManualCaculate
                    // from dto.ManualCaculate, while AutoCaculate, ConstSet, LogicCaculate and
                    // BitCaculate stay null.
                    ManualCaculate = new ManualCaculateOperationData(dto.ManualCaculate, dto.FuncType);
                    break;
                case SwitchWordFuncTypeDto.Add:
                case SwitchWordFuncTypeDto.Subtract:
                    AutoCaculate = new AutoCaculateOperationData(dto.AutoCaculate, dto.FuncType);
                    break;
                case SwitchWordFuncTypeDto.Constant:
                case SwitchWordFuncTypeDto.ASCII:
                    ConstSet = new ConstSetOperationData(dto.ConstSet, dto.FuncType);
                    break;
                // Logic fills the LogicCaculate property and Bitwise fills BitCaculate;
                // IsPropertyEffective pairs them the same way.
                case SwitchWordFuncTypeDto.Logic:
                    LogicCaculate = new LogicCaculateOperationData(dto.LogicCaculate);
                    break;
                case SwitchWordFuncTypeDto.Bitwise:
                    BitCaculate = new BitCaculateOperationData(dto.BitCaculate);
                    break;
                // Any DTO function type outside the eight handled values throws, so the
                // constructor never finishes without exactly one child built.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("unknown type of:" +
                                                                                 dto.FuncType.ToString());
            }
        }

        public WordSwitchActionUsageDto SaveTo()
        {
            // Each null-conditional SaveTo call turns an absent child into null in the DTO. An
            // object loaded from a DTO and left unchanged therefore saves back with the same
            // single child filled.
            return new WordSwitchActionUsageDto
            {
                FuncType = FuncType.ToDto(),
                ManualCaculate = ManualCaculate?.SaveTo(),
                AutoCaculate = AutoCaculate?.SaveTo(),
                ConstSet = ConstSet?.SaveTo(),
                LogicCaculate = LogicCaculate?.SaveTo(),
                BitCaculate = BitCaculate?.SaveTo()
            };
        }

        /// <summary>
        /// Reports a child property as effective only when FuncType selects it. For example, with
        /// FuncType Add, only AutoCaculateProperty returns true among the five child properties.
        /// Every other property, including FuncTypeProperty, falls through to the base rule.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ManualCaculateProperty)
            {
                return FuncType == SwitchWordFuncType.Increase ||
                       FuncType == SwitchWordFuncType.Decrease;
            }

            if (property == AutoCaculateProperty)
            {
                return FuncType == SwitchWordFuncType.Add ||
                       FuncType == SwitchWordFuncType.Subtract;
            }

            if (property == ConstSetProperty)
            {
                return FuncType == SwitchWordFuncType.Constant ||
                       FuncType == SwitchWordFuncType.ASCII;
            }

            if (property == LogicCaculateProperty)
            {
                return FuncType == SwitchWordFuncType.Logic;
            }

            if (property == BitCaculateProperty)
            {
                return FuncType == SwitchWordFuncType.Bitwise;
            }

            return base.IsPropertyEffective(property);
        }
    }
}
