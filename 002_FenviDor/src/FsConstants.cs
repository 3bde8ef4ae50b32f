namespace FenviDor
{
    /// <summary>
    /// The names the product goes by: in window titles and in its per-user folder
    /// (%AppData%\CompanyName\ProductName + major version, the folder the settings-reset tool deletes).
    /// </summary>
    public static class FsConstants
    {
        public const string CompanyName = "Torvoto";

        public const string ProductName = "FStudio";

        /// <summary>
        /// The brand of a branded (OEM) build; the standard build has none, so its entries
        /// (splash settings, ...) are the defaults.
        /// </summary>
        public const string OemName = "";
    }
}
