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

    /// <summary>
    /// The product's icon. It stays off IProductInformation, so that the product's information also loads where WPF does
    /// not run (the tests under Mono). The build ships no icon art: windows keep the host's default icon.
    /// </summary>
    public static class ProductInformationExtensions
    {
        extension(IProductInformation productInformation)
        {
            public ImageSource DefaultIcon
            {
                get { return null; }
            }
        }
    }
}
