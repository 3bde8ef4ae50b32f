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
        /// <summary>Four parts: the upgrade steps of a project that was saved by an older build (build part at or below
        /// theirs, FsProjectService, HmiProjectUpdater) run once, not on every open.</summary>
        public string FullVersion => "10.176.15100.0";
        public ImageSource DefaultIcon => null;
        public bool IsOem => false;
        public string OemName => null;
        public Version Version => new Version(FullVersion);
        public bool IsHideHelp => false;
        public bool IsMutualIncompatible => false;
        public bool IsBrandType => false;
        public bool IsSupportCloudDownload => false;
        public string SupportOEMID => null;
    }
}
