// The host example's product information: the IDE host program hands the add-in its IProductInformation (the
// add-in resolves it and implements it nowhere). A build of no brand; no icon art ships, so windows keep the
// host's default icon.
using System;
using System.Windows.Media;
using FenviDor;

namespace FenviDorHost
{
    sealed class HostProductInformation : IProductInformation
    {
        public string ProductName => "FenviDor";
        public string CompanyName => "FenviDor";
        public string FullVersion => Versioning.Version;
        public ImageSource DefaultIcon => null;
        public bool IsOem => false;
        public string OemName => null;
        public Version Version => Versioning.GetVersion();
        public bool IsHideHelp => false;
        public bool IsMutualIncompatible => false;
        public bool IsBrandType => false;
        public bool IsSupportCloudDownload => false;
        public string SupportOEMID => null;
    }
}
