namespace FenviDor.Setup.MetroBootstrapper.Main.Properties
{
    /// <summary>
    /// Texts of the setup; {0} is the product name.
    /// </summary>
    internal static class Resources
    {
        internal static string Downgrade => "A newer version of {0} is already installed.";
        internal static string LaunchSoftware => "Launch {0}";
        internal static string TextAfterFenviDorLogLink => " for details of the installation of {0}.";
        internal static string Cancelled => "The setup was cancelled.";
        internal static string Failed => "The setup failed.";
        internal static string AutomaticallyExitForNonInteractiveMode => "The setup ends by itself when it runs without its user interface.";
    }
}
