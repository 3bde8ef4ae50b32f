using System;

namespace FenviDor.Macro
{
    /// <summary>
    /// What the macro menu commands ask before opening an editor, so the normal and the AI editor
    /// are never open together: the normal editor's open state as a callback (none set counts as
    /// closed) and whether the AI editor is running.
    /// </summary>
    public static class MacroSercicesListens
    {
        /// <summary>Set by whoever shows the normal editor; true while it is open.</summary>
        public static Func<bool> IsNormalEditorOpen;

        /// <summary>True while the AI editor is running.</summary>
        public static bool _isRunning;
    }
}
