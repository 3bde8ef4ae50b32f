namespace FenviDor.Basic
{
    /// <summary>
    /// The undo settings in force (from the auto-recover options): set when a project loads and when the options are saved.
    /// </summary>
    public class UndoRedoConfig
    {
        public bool AutoSaveInactive { get; set; }

        public int MaxStep { get; set; }

        /// <summary>The undo history is cleared when the active view changes.</summary>
        public bool ResetStep { get; set; }
    }

    /// <summary>Holds the undo settings in force.</summary>
    public class UndoRedoConfigManager
    {
        private static readonly UndoRedoConfigManager instance = new UndoRedoConfigManager();

        public static UndoRedoConfigManager Instance
        {
            get { return instance; }
        }

        private UndoRedoConfig config = new UndoRedoConfig();

        public UndoRedoConfig Config
        {
            get { return config; }
            set { config = value ?? new UndoRedoConfig(); }
        }

        /// <summary>The language code the current project's theme follows (set when the user interface language changes).</summary>
        public string CurrentProjectThemeLanguage { get; private set; }

        /// <summary>
        /// Called by the options dialog after the user interface language was changed in it: the current project's
        /// theme follows the new language code.
        /// </summary>
        public void ChangeCurrentProjectTheme(string languageCode)
        {
            CurrentProjectThemeLanguage = languageCode;
        }
    }

    /// <summary>Holds the option values in force that are read outside their option panels.</summary>
    public class OptionManager
    {
        private static readonly OptionManager instance = new OptionManager();

        public static OptionManager Instance
        {
            get { return instance; }
        }

        /// <summary>Where a new window opens: 0 left, 1 right (the new-window position option).</summary>
        public int NewWindowPosition { get; set; }
    }
}
