/*
 * Describes a word-based trigger condition, made of two comparators joined by a relationship, each
 * testing a NumberInfoDto value, and converts it into the runtime WordConditionDto.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Common;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 触发条件
    /// </summary>
    [DataContract(Name = "WordConditionInfo", Namespace = DataContractConstants.Namespace)]
    public class WordConditionInfoDto
    {
        /// <summary>
        /// 比较器A种类
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ComparatorA")]
        public ComparatorTypeDto ComparatorA { get; set; }

        /// <summary>
        /// 比较器B种类
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ComparatorB")]
        public ComparatorTypeDto ComparatorB { get; set; }

        /// <summary>
        /// 逻辑类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "RelationshipAB")]
        public RelationshipTypeDto RelationshipAB { get; set; }

        /// <summary>
        /// A值
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AValue")]
        public NumberInfoDto AValue { get; set; }

        /// <summary>
        /// B值
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "BValue")]
        public NumberInfoDto BValue { get; set; }

        public WordConditionDto ToWordConditionDto()
        {
            // Copies the comparators and relationship unchanged and converts each value through
            // NumberInfoDto.ToVariableDto. For example, AValue constant 10 with BValue a variable
            // gives VariableA a constant 10 and VariableB an address. An undefined number type in
            // either value throws InvalidCastException, and a null AValue or BValue throws
            // NullReferenceException.
            return new WordConditionDto
            {
                ComparatorA = ComparatorA,
                ComparatorB = ComparatorB,
                Relationship = RelationshipAB,
                VariableA = AValue.ToVariableDto(),
                VariableB = BValue.ToVariableDto()
            };
        }
    }
}
