/*
 * Writes a word condition into a CondLogic. The comparator for operand A, and when a relationship
 * is set, the relationship and the comparator for B, are ORed into _flag as codes; the operands
 * are converted into _a and _b by VariableConverter. SaveCond1 reads a WordConditionModel and
 * converts numeric values, while SaveCond2 reads a WordConditionData and converts variable
 * references. Both set the A comparator before converting A, so a conversion that throws leaves
 * the flag bits already changed.
 */
using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.WordCondition;

namespace WordConditionMapping
{
    internal static class WordConditionMapper
    {
        public static void SaveCond1(this object _condModel, object _condLogic, DataType dataType, object systemControl,
            object plcMemory, object app, object extraMemory, object extraControl)
        {
            // Only the target is checked here; a null _condModel fails later when its properties
            // are read.
            if (_condLogic == null)
            {
                throw new ArgumentNullException("condLogic");
            }
            var wordCondModel = (WordConditionModel)_condModel;
            SetComparatorA(wordCondModel.ComparatorA, _condLogic);
            ((CondLogic)_condLogic)._a = (Var)VariableConverter.ConvertNumberValue(wordCondModel.AValue, dataType,
                systemControl, plcMemory, app, extraMemory, extraControl);
            // With RelationshipType.None the B comparator, the relationship bits and _b are left
            // as they were.
            if (wordCondModel.RelationshipAB != RelationshipType.None)
            {
                SetRelationshipType(wordCondModel.RelationshipAB, _condLogic);
                SetComparatorB(wordCondModel.ComparatorB, _condLogic);
                ((CondLogic)_condLogic)._b = (Var)VariableConverter.ConvertNumberValue(wordCondModel.BValue, dataType,
                    systemControl, plcMemory, app, extraMemory, extraControl);
            }
        }

        public static void SaveCond2(this object _condModel, object _condLogic, DataType dataType, object systemControl,
            object plcMemory, object app, object extraMemory, object extraControl)
        {
            if (_condLogic == null)
            {
                throw new ArgumentNullException("condLogic");
            }
            SetComparatorA(((WordConditionData)_condModel).ComparatorA, _condLogic);
            ((CondLogic)_condLogic)._a = VariableConverter.ConvertVariableValue(((WordConditionData)_condModel).VariableA, dataType,
                    systemControl, plcMemory, app, extraMemory, extraControl, false, false);
            // Same rule as in SaveCond1: B is written only when a relationship is set.
            if (((WordConditionData)_condModel).Relationship != RelationshipType.None)
            {
                SetRelationshipType(((WordConditionData)_condModel).Relationship, _condLogic);
                SetComparatorB(((WordConditionData)_condModel).ComparatorB, _condLogic);
                ((CondLogic)_condLogic)._b = VariableConverter.ConvertVariableValue(((WordConditionData)_condModel).VariableB, dataType,
                        systemControl, plcMemory, app, extraMemory, extraControl, false, false);
            }
        }

        /// <summary>
        /// And sets 0x40 and Or sets 0x20. Any other value leaves _flag unchanged.
        /// </summary>
        private static void SetRelationshipType(RelationshipType relationship, object cond)
        {
            if (relationship == RelationshipType.And)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000040;
            }
            if (relationship == RelationshipType.Or)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000020;
            }
        }

        /// <summary>
        /// Each comparator is a code in bits 8 to 10, not a single bit, so this field must be zero
        /// beforehand. For example, Equal (0x100) ORed onto GreaterEqual (0x200) reads as 0x300,
        /// the code for Greater. A comparator value not listed below adds nothing.
        /// </summary>
        private static void SetComparatorA(ComparatorType comparator, object cond)
        {
            if (comparator == ComparatorType.Equal)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000100;
            }
            if (comparator == ComparatorType.Greater)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000300;
            }
            if (comparator == ComparatorType.GreaterEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000200;
            }
            if (comparator == ComparatorType.LessEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000400;
            }
            if (comparator == ComparatorType.Less)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000500;
            }
            if (comparator == ComparatorType.NotEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00000600;
            }
        }

        /// <summary>
        /// Uses the same codes as comparator A, shifted four bits left into bits 12 to 14. For
        /// example, Less is 0x500 for A and 0x5000 for B, so the two fields never overlap.
        /// </summary>
        private static void SetComparatorB(ComparatorType comparator, object cond)
        {
            if (comparator == ComparatorType.Equal)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00001000;
            }
            if (comparator == ComparatorType.Greater)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00003000;
            }
            if (comparator == ComparatorType.GreaterEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00002000;
            }
            if (comparator == ComparatorType.LessEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00004000;
            }
            if (comparator == ComparatorType.Less)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00005000;
            }
            if (comparator == ComparatorType.NotEqual)
            {
                ((CondLogic)cond)._flag = ((CondLogic)cond)._flag | 0x00006000;
            }
        }

    }
}
