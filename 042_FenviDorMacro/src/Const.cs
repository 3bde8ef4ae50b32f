namespace FenviDor.Hmi.Macro
{
    /// <summary>
    /// Where macro files lie and the limits their names are checked against (MacroInfo, MacroCollection).
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// The macro folder under the project folder.
        /// </summary>
        public const string MacroRelativeDir = @"HMI\Macro";

        public static readonly string MacroFileExtension = HmiPathManager.Macro.MacroFileExtension;

        /// <summary>
        /// The longest path Windows accepts (MAX_PATH) and the longest file name.
        /// </summary>
        public const int MaxPath = 260;

        public const int MaxFileName = 255;

        /// <summary>
        /// The version of the macro file that first stores the macro type; older files have none (0).
        /// </summary>
        public const int MacroModelMacroTypeIntroduced = 1;
    }
}
