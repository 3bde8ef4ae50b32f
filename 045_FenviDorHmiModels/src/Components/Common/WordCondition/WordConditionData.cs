/*
 * Holds a word condition as a CSLA business object: two comparators, a relationship and two
 * variables, each registered as a managed property so reads and writes go through GetProperty and
 * SetProperty. Three constructors cover a fresh condition for a data type, a condition preset to
 * equality against a constant, and a copy read from a WordConditionDto. SaveTo writes the same
 * five values back out. The IWordCondition members expose the variables to the address providers
 * and location managers.
 */
using System;

using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;


namespace FenviDor.Hmi.Models.Components.Common.WordCondition
{
    [Serializable]
    public class WordConditionData : ReversableBusinessBase<WordConditionData>,IWordCondition
    {
        /// <summary>
        /// ComparatorA defaults to Greater. The other registered properties start at their type
        /// defaults, so VariableB stays null until something sets it.
        /// </summary>
        public static readonly PropertyInfo<ComparatorType> ComparatorAProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorA, "ComparatorA", ComparatorType.Greater);

        public static readonly PropertyInfo<ComparatorType> ComparatorBProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorB);

        public static readonly PropertyInfo<RelationshipType> RelationshipProperty =
            RegisterProperty<RelationshipType>(c => c.Relationship);

        public static readonly PropertyInfo<VariableData> VariableAProperty =
            RegisterProperty<VariableData>(c => c.VariableA);

        public static readonly PropertyInfo<VariableData> VariableBProperty =
            RegisterProperty<VariableData>(c => c.VariableB);

        public ComparatorType ComparatorA
        {
            get { return GetProperty(ComparatorAProperty); }
            set { SetProperty(ComparatorAProperty, value); }
        }

        public ComparatorType ComparatorB
        {
            get { return GetProperty(ComparatorBProperty); }
            set { SetProperty(ComparatorBProperty, value); }
        }

        public RelationshipType Relationship
        {
            get { return GetProperty(RelationshipProperty); }
            set { SetProperty(RelationshipProperty, value); }
        }

        public VariableData VariableA
        {
            get { return GetProperty(VariableAProperty); }
            set { SetProperty(VariableAProperty, value); }
        }

        public VariableData VariableB
        {
            get { return GetProperty(VariableBProperty); }
            set { SetProperty(VariableBProperty, value); }
        }

        public WordConditionData(DataType dataType)
        {
            // BypassPropertyChecks lets the constructor assign values without the checks
            // SetProperty normally applies. Only VariableA is created; VariableB stays null and
            // ComparatorA keeps its Greater default.
            using (BypassPropertyChecks)
            {
                VariableA = new VariableData(dataType);
            }
        }

        /// <summary>
        /// The constant becomes VariableA, and both comparators are set to Equal, overriding
        /// ComparatorA's Greater default. Relationship keeps its default and VariableB stays null.
        /// </summary>
        public WordConditionData(object constantA)
        {
            using (BypassPropertyChecks)
            {
                VariableA = new VariableData(constantA);
                ComparatorA = ComparatorType.Equal;
                ComparatorB = ComparatorType.Equal;
            }
        }

        public WordConditionData([NotNull] WordConditionDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                ComparatorA = dto.ComparatorA.FromDto();
                ComparatorB = dto.ComparatorB.FromDto();
                Relationship = dto.Relationship.FromDto();
                // Null variables in the DTO stay null here and SaveTo writes null back, so a round
                // trip keeps a missing variable missing.
                VariableA = (dto.VariableA != null) ? new VariableData(dto.VariableA) : null;
                VariableB = (dto.VariableB != null) ? new VariableData(dto.VariableB) : null;
            }
        }

        [NotNull]
        public WordConditionDto SaveTo()
        {
            // Comparators and the relationship pass through ToDto, the counterparts of the FromDto
            // calls in the DTO constructor; each variable writes its own DTO through
            // VariableData.SaveTo.
            return new WordConditionDto
                       {
                           ComparatorA = ComparatorA.ToDto(),
                           ComparatorB = ComparatorB.ToDto(),
                           Relationship = Relationship.ToDto(),
                           VariableA = VariableA == null ? null : VariableA.SaveTo(),
                           VariableB = VariableB == null ? null : VariableB.SaveTo()
                       };
        }

        #region IWordCondition Members

        /// <summary>
        /// AValue and BValue return the same instances as VariableA and VariableB, so they are null
        /// whenever those are.
        /// </summary>
        public IVariable AValue
        {
            get { return VariableA; }
        }

        public IVariable BValue
        {
            get { return VariableB; }
        }

        #endregion
    }
}
