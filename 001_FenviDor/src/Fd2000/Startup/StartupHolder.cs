// The name of the legacy draw type that the importer's text-drawing converter is registered under: UnityRegister
// registers the converter under it, DrawToStaticTextConverter accepts only drawings of this type, and
// HmiWindowConverter looks a drawing's converter up by the drawing's Type.
namespace Fd2000.Startup
{
    /// <summary>
    ///     Names of the legacy (FD2000) drawing types.
    /// </summary>
    internal static class StartupHolder
    {
        /// <summary>
        ///     The Type of a text drawing (a Draw whose Source is its text).
        /// </summary>
        public static readonly string Text = "Text";
    }
}
