/*
 * Two forms of a word comparison, A against B under a relationship, differing only in operand
 * type.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition
{
    public interface IWordCondition
    {
        RelationshipType Relationship { get; }
        /// <summary>
        /// Each operand is an IVariable, so it may be a constant or an address.
        /// </summary>
        [NotNull]
        IVariable AValue { get; }
        [NotNull]
        IVariable BValue { get; }
    }

    /// <summary>
    /// Model form of the comparison, with both operands as NotNull INumberModel.
    /// </summary>
    public interface IWordConditionModel
    {
        RelationshipType RelationshipAB { get; }
        [NotNull]
        INumberModel AValue { get; }
        [NotNull]
        INumberModel BValue { get; }
    }
}
