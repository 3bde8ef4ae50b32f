using System;
using System.IO;
using Torvoto;

namespace FenviDor
{
    /// <summary>
    /// The product's folders. The installation is a root folder holding bin (the running
    /// assemblies and the tools beside them), data, Lib, Help, Template, Device and Link; the user's
    /// settings lie in %AppData%\Company\Product + major version, the projects in the documents folder.
    /// </summary>
    public static class PathManager
    {
        public static DirectoryName BaseDirectory
        {
            get { return new DirectoryName(AppDomain.CurrentDomain.BaseDirectory); }
        }

        public static DirectoryName ApplicationRootDirectory
        {
            get { return BaseDirectory.GetParentDirectory() ?? BaseDirectory; }
        }

        public static DirectoryName DataDirectory
        {
            get { return ICSharpCode.Core.PathManager.DataDirectory; }
        }

        public static DirectoryName LibDirectory
        {
            get { return ApplicationRootDirectory.CombineDirectory("Lib"); }
        }

        public static DirectoryName LibGraphicsDirectory
        {
            get { return LibDirectory.CombineDirectory("Graphics"); }
        }

        public static DirectoryName FontsDirectory
        {
            get { return LibDirectory.CombineDirectory("Fonts"); }
        }

        public static DirectoryName HelpDirectory
        {
            get { return ApplicationRootDirectory.CombineDirectory("Help"); }
        }

        public static DirectoryName TemplateDirectory
        {
            get { return ApplicationRootDirectory.CombineDirectory("Template"); }
        }

        /// <summary>
        /// The HMI device templates (*.tpl), TemplateDirectory\HMI.
        /// </summary>
        public static DirectoryName HmiTemplateDirectory
        {
            get { return TemplateDirectory.CombineDirectory("HMI"); }
        }

        public static DirectoryName DeviceDirectory
        {
            get { return ApplicationRootDirectory.CombineDirectory("Device"); }
        }

        public static DirectoryName LinkDirectory
        {
            get { return ApplicationRootDirectory.CombineDirectory("Link"); }
        }

        public static DirectoryName LinkSerialDirectory
        {
            get { return LinkDirectory.CombineDirectory(@"Service\Serial"); }
        }

        public static DirectoryName LinkEthernetDirectory
        {
            get { return LinkDirectory.CombineDirectory(@"Service\Ethernet"); }
        }

        /// <summary>
        /// The user's settings folder (auto-recover data, flags, skipped updates).
        /// </summary>
        public static DirectoryName ConfigDirectory
        {
            get
            {
                return new DirectoryName(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    FsConstants.CompanyName, FsConstants.ProductName + Macro.RevisionClass.Major));
            }
        }

        /// <summary>
        /// The product's folder in the user's documents (backups, favourite graphs, projects).
        /// </summary>
        public static DirectoryName DocumentDirectory
        {
            get
            {
                return new DirectoryName(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    FsConstants.ProductName));
            }
        }

        public static DirectoryName DefaultProjectsDirectory
        {
            get { return DocumentDirectory.CombineDirectory("Projects"); }
        }
    }
}
