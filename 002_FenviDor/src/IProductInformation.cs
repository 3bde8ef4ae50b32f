using System;
using System.Windows.Media;

namespace FenviDor
{
    /// <summary>
    /// The running product: its name, version, icon and, for a branded (OEM) build, the brand.
    /// </summary>
    public interface IProductInformation
    {
        string ProductName { get; }

        string CompanyName { get; }

        /// <summary>
        /// The version as the program shows and stores it (in a project's software version).
        /// </summary>
        string FullVersion { get; }

        ImageSource DefaultIcon { get; }

        /// <summary>
        /// True for a branded build; OemName then names the brand.
        /// </summary>
        bool IsOem { get; }

        string OemName { get; }

        Version Version { get; }

        /// <summary>
        /// The brand's build shows no help.
        /// </summary>
        bool IsHideHelp { get; }

        bool IsMutualIncompatible { get; }

        bool IsBrandType { get; }

        bool IsSupportCloudDownload { get; }

        /// <summary>
        /// The brands (OEM names, comma separated) whose projects this build opens; null for none.
        /// </summary>
        string SupportOEMID { get; }
    }
}
