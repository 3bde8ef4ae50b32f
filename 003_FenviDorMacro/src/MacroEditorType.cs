namespace FenviDor.Hmi.Macro
{
    /// <summary>
    /// The editor a macro opens in: the normal (text) editor or the AI editor. 052's macro menu
    /// commands keep the last choice in <see cref="FenviDor.Macro.MacroEditorSettingInfo"/>.
    /// </summary>
    public enum MacroEditorType
    {
        Normal,
        AI
    }
}
