/*
 * Describes one word-register state of an indicator. The state holds a condition that is either a
 * value range (WordCondition) or a bit test (BitCondition), plus a blink type and rate.
 * ConditionType decides which condition child exists. The DTO constructor and SaveTo both switch
 * on it, so only that child is loaded or written, while the blink settings are always copied. New
 * instances default to a range condition built from a supplied constant.
 */
using System;
using System.ComponentModel;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Components.Parts.Indicator;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class WordStatusData : ReversableBusinessBase<WordStatusData>, IWordStatus
    {
        #region メタデータ
        public static readonly PropertyInfo<StateConditionType> ConditionTypeProperty =
            RegisterProperty<StateConditionType>(c => c.ConditionType);

        /// <summary>
        /// This key is named ConditionProperty but backs the WordCondition property.
        /// </summary>
        public static readonly PropertyInfo<WordConditionData> ConditionProperty =
            RegisterProperty<WordConditionData>(c => c.WordCondition, RelationshipTypes.Child);

        public static readonly PropertyInfo<BitConditionData> BitConditionProperty =
            RegisterProperty<BitConditionData>(c => c.BitCondition, RelationshipTypes.Child);

        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty =
            RegisterProperty<BlinkType>(c => c.BlinkType);

        public static readonly PropertyInfo<int> BlinkRateProperty =
            RegisterProperty<int>(c => c.BlinkRate);
        #endregion

        #region プロパティ
        public StateConditionType ConditionType
        {
            get { return GetProperty(ConditionTypeProperty); }
            set { SetProperty(ConditionTypeProperty, value); }
        }

        [CanBeNull]
        public WordConditionData WordCondition
        {
            get { return GetProperty(ConditionProperty); }
            set { SetProperty(ConditionProperty, value); }
        }

        [CanBeNull]
        public BitConditionData BitCondition
        {
            get { return GetProperty(BitConditionProperty); }
            set { SetProperty(BitConditionProperty, value); }
        }

        public BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        /// <summary>
        /// The value is stored as given, and neither constructor checks its range.
        /// </summary>
        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }

        IWordCondition IWordStatus.WordCondition
        {
            get { return WordCondition; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// ConditionType becomes Range, with a WordConditionData built from constantA. BlinkType
        /// and BlinkRate keep their defaults and BitCondition stays null. WordStatusDataList passes
        /// boxed ushort values here.
        /// </summary>
        public WordStatusData(object constantA)
        {
            using (BypassPropertyChecks)
            {
                ConditionType = StateConditionType.Range;
                WordCondition = new WordConditionData(constantA);
            }
        }

        public WordStatusData([NotNull] WordStatusDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                // The blink settings are copied independently of the condition type, so they
                // survive whichever branch the switch takes.
                BlinkType = dto.BlinkType.FromDto();
                BlinkRate = dto.BlinkRate;

                // ConditionType is set before the switch, which reads it back. For example, a DTO
                // with Bit and BlinkRate 500 gives BitCondition from dto.BitCondition,
                // WordCondition null and BlinkRate 500.
                ConditionType = dto.ConditionType.FromDto();
                switch (ConditionType)
                {
                    case StateConditionType.Range:
                        WordCondition = new WordConditionData(dto.WordCondition);
                        break;
                    case StateConditionType.Bit:
                        BitCondition = new BitConditionData(dto.BitCondition);
                        break;
                    default:
                        // An unrecognised condition type aborts construction.
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        [NotNull]
        public WordStatusDto SaveTo()
        {
            var dto = new WordStatusDto
            {
                ConditionType = ConditionType.ToDto(),
                BlinkType = BlinkType.ToDto(),
                BlinkRate = BlinkRate
            };

            // Only the active condition is written, so it must be non-null. A DTO saved in Range
            // mode carries no BitCondition and reloads the same way.
            switch (ConditionType)
            {
                case StateConditionType.Range:
                    dto.WordCondition = WordCondition.SaveTo();
                    break;
                case StateConditionType.Bit:
                    dto.BitCondition = BitCondition.SaveTo();
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            return dto;
        }
        #endregion
    }
}
