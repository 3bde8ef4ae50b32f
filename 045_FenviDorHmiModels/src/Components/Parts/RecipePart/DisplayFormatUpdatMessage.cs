/*
 * Each carries a single value: a display format number, a formula Guid, or an optional recipe
 * Guid.
 */
namespace FenviDor.Hmi.Models.Components.Parts.RecipePart
{
    using System;

    public class DisplayFormatUpdatMessage
    {
        public int DisplayFormat { get; set; }
    }


    public class FormulaChangedByIdMessage
    {
        public Guid Id { get; set; }
    }

    public class FormulaItemUseChangeMessage
    {
        public Guid? RecipeId { get; set; }
    }
}
