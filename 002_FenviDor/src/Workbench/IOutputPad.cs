using ICSharpCode.AvalonEdit.Highlighting;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The output pad: one text category per kind of job (build, transform, ...).
    /// </summary>
    public interface IOutputPad
    {
        /// <summary>
        /// The category of that display name, made on first use.
        /// </summary>
        IOutputCategory GetOrCreateCategory(string displayName);
    }

    /// <summary>
    /// One category (text page) of the output pad.
    /// </summary>
    public interface IOutputCategory
    {
        void AppendLine(RichText text);

        void Clear();

        /// <summary>
        /// Brings the category (and, when asked, the pad) to the front, from any thread.
        /// </summary>
        void SafeActive(bool activatePad);

        /// <summary>
        /// Adds a line that names a place in a file, for the error list.
        /// </summary>
        void AddErrorTask(string fileName, int line, int column, string description);
    }
}
