// RecipeDisplayViewModel compares the recipe's int DisplayFormat with these names. The display format is one
// bit (008's recipe builder writes it into bit 0 of the recipe flags): 0 is the standard list, whose query tab,
// CSV import, search and export the builder keeps; 1 is the double-word layout read through the data-source
// address, with group rows and no query. Both names the caller uses stand for 1.
namespace FenviDor.Components.Parts.RecipePart
{
    /// <summary>
    /// Values of a recipe display's DisplayFormat.
    /// </summary>
    public static class RecipeDataFormat
    {
        /// <summary>
        /// Data through the data-source address (format 1): the query tab does not apply.
        /// </summary>
        public const int ComputerFormat = 1;

        /// <summary>
        /// Double-word layout with group rows (format 1).
        /// </summary>
        public const int DoubleWordFormat = 1;
    }
}
