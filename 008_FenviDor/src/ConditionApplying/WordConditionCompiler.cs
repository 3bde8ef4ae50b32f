/*
 * Turns a word-condition model into a CondLogic record by ORing comparator and relationship codes
 * into its _flag field and converting the operands into _a and _b. Two entry points exist, one for
 * WordConditionModel and one for WordConditionData. They differ only in which model they read and
 * which VariableConverter method converts the operands. The comparison against A is always
 * written, and the relationship, the comparator for B and the _b operand are written only when the
 * relationship is not None.
 */
using System;
using VariableValueConversion;

namespace ConditionApplying
{
    internal static class WordConditionCompiler
    {
        /// <summary>
        /// The condLogic null check runs before any bits are written, so a null target leaves
        /// nothing half built. The data type and the five extra arguments are passed unchanged to
        /// the converter for both operands.
        /// </summary>
        public static void ApplyWordCondition(this object condition, object condLogic, FenviDor.Hmi.DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            if (condLogic == null)
                throw new ArgumentNullException("condLogic");

            // Flags are ORed and never cleared, so the CondLogic should start with _flag empty;
            // bits already set would merge with the new codes.
            var conditionModel = (FenviDor.Hmi.Models.WordConditionModel)condition;
            ApplyComparatorA(conditionModel.ComparatorA, condLogic);
            ((FenviDor.Build.Common.Structs.CondLogic)condLogic)._a = VariableConverter.ConvertNumberModel(conditionModel.AValue, dataType, arg1, arg2, arg3, arg4, arg5);

            // With RelationshipType.None only A is encoded, and _b and the high comparator bits
            // keep whatever they held before.
            if (conditionModel.RelationshipAB != FenviDor.Hmi.RelationshipType.None)
            {
                ApplyRelationship(conditionModel.RelationshipAB, condLogic);
                ApplyComparatorB(conditionModel.ComparatorB, condLogic);
                ((FenviDor.Build.Common.Structs.CondLogic)condLogic)._b = VariableConverter.ConvertNumberModel(conditionModel.BValue, dataType, arg1, arg2, arg3, arg4, arg5);
            }
        }

        /// <summary>
        /// This is the WordConditionData version of ApplyWordCondition. It reads VariableA and
        /// VariableB through ConvertVariableData, passing false for both of its extra flags.
        /// </summary>
        public static void ApplyWordConditionData(this object condition, object condLogic, FenviDor.Hmi.DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            if (condLogic == null)
                throw new ArgumentNullException("condLogic");

            var conditionModel = (FenviDor.Hmi.Models.Components.Common.WordCondition.WordConditionData)condition;
            ApplyComparatorA(conditionModel.ComparatorA, condLogic);
            ((FenviDor.Build.Common.Structs.CondLogic)condLogic)._a = VariableConverter.ConvertVariableData(conditionModel.VariableA, dataType, arg1, arg2, arg3, arg4, arg5, false, false);

            // As in ApplyWordCondition, the second operand is encoded only when a relationship
            // joins the two comparisons.
            if (conditionModel.Relationship != FenviDor.Hmi.RelationshipType.None)
            {
                ApplyRelationship(conditionModel.Relationship, condLogic);
                ApplyComparatorB(conditionModel.ComparatorB, condLogic);
                ((FenviDor.Build.Common.Structs.CondLogic)condLogic)._b = VariableConverter.ConvertVariableData(conditionModel.VariableB, dataType, arg1, arg2, arg3, arg4, arg5, false, false);
            }
        }

        /// <summary>
        /// AND sets bit 5 (32) and OR sets bit 6 (64), and any other value adds nothing.
        /// </summary>
        static void ApplyRelationship(FenviDor.Hmi.RelationshipType type, object condLogics)
        {
            if (type == FenviDor.Hmi.RelationshipType.AND)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 32u;
            if (type == FenviDor.Hmi.RelationshipType.OR)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 64u;
        }

        /// <summary>
        /// The A comparator takes a 3-bit code in bits 8 to 10: Equal 1, Greater 2, NotEqual 3,
        /// GreaterOrEqual 4, Less 5 and LessOrEqual 6, each shifted left by 8. Any other value
        /// leaves those bits zero.
        /// </summary>
        static void ApplyComparatorA(FenviDor.Hmi.ComparatorType type, object condLogics)
        {
            if (type == FenviDor.Hmi.ComparatorType.Equal)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 256u;
            if (type == FenviDor.Hmi.ComparatorType.NotEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 768u;
            if (type == FenviDor.Hmi.ComparatorType.Greater)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 512u;
            if (type == FenviDor.Hmi.ComparatorType.GreaterOrEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 1024u;
            if (type == FenviDor.Hmi.ComparatorType.Less)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 1280u;
            if (type == FenviDor.Hmi.ComparatorType.LessOrEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 1536u;
        }

        /// <summary>
        /// The B comparator uses the same 1 to 6 codes shifted left by 12, in bits 12 to 14. For
        /// example, A Equal with B NotEqual and an AND relationship gives 256 | 12288 | 32 = 12576.
        /// </summary>
        static void ApplyComparatorB(FenviDor.Hmi.ComparatorType type, object condLogics)
        {
            if (type == FenviDor.Hmi.ComparatorType.Equal)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 4096u;
            if (type == FenviDor.Hmi.ComparatorType.NotEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 12288u;
            if (type == FenviDor.Hmi.ComparatorType.Greater)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 8192u;
            if (type == FenviDor.Hmi.ComparatorType.GreaterOrEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 16384u;
            if (type == FenviDor.Hmi.ComparatorType.Less)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 20480u;
            if (type == FenviDor.Hmi.ComparatorType.LessOrEqual)
                (condLogics as FenviDor.Build.Common.Structs.CondLogic)._flag |= 24576u;
        }
    }
}
