namespace FenviDor.Options
{
    /// <summary>
    /// The designer's own switches (automation, window icons, help debugging); the program
    /// registers its DefaultOptions for them.
    /// </summary>
    public interface IFsOptions
    {
        bool EnableAutomationTest { get; }

        bool HideWindowIcon { get; }

        bool IsHelpDebugMode { get; }
    }
}
