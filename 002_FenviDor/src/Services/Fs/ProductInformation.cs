using System;
using System.Windows.Media;
using Torvoto.Infrastructure;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the information of the running product (name, version, OEM brand).
    /// </summary>
    public static class ProductInformation
    {
        public static IProductInformation Current
        {
            get { return IoC.Resolve<IProductInformation>(); }
        }

        public static string OemName
        {
            get { return Current.OemName; }
        }

        public static bool IsOem
        {
            get { return Current.IsOem; }
        }

        public static string FullVersion
        {
            get { return Current.FullVersion; }
        }

        public static string ProductName
        {
            get { return Current.ProductName; }
        }

        public static Version Version
        {
            get { return Current.Version; }
        }

        public static bool IsHideHelp
        {
            get { return Current.IsHideHelp; }
        }

        public static bool IsMutualIncompatible
        {
            get { return Current.IsMutualIncompatible; }
        }

        public static bool IsBrandType
        {
            get { return Current.IsBrandType; }
        }

        public static bool IsSupportCloudDownload
        {
            get { return Current.IsSupportCloudDownload; }
        }

        public static ImageSource DefaultIcon
        {
            get { return Current.DefaultIcon; }
        }

        public static string SupportOEMID
        {
            get { return Current.SupportOEMID; }
        }
    }
}
