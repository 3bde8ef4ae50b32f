// Stand-in for the IDE host's language page of its options dialog: the page itself is the host's and is not
// rebuilt; it keeps whether the language was changed on it and the code of the language chosen, which the
// add-in's options command reads after OK.
namespace ICSharpCode.SharpDevelop.Gui
{
    public class SelectCulturePanel
    {
        /// <summary>Set when the language was changed on the page.</summary>
        public static bool IsCurrentLanguageChange { get; set; }

        /// <summary>The code of the language chosen on the page (e.g. "en-US").</summary>
        public static string CurrentLanguageCode { get; set; }
    }
}
