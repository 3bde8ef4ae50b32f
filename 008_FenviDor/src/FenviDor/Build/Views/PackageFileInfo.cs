/*
 * Holds the target file name, folder and package rule for writing a package to disk, as a CSLA
 * business object created only through its factory. A change of package rule rewrites the file
 * name with the matching suffix, but only while the name still equals one of the names built from
 * DefaultFileName, so a name the user typed is kept. Required checks on file name and folder, plus
 * a path check on the file name, drive validation. A change to either of those two properties also
 * raises a change notice for IsValid.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Rules;
using ICSharpCode.Core;

namespace FenviDor.Build.Views
{
    [Serializable]
    public class PackageFileInfo : BusinessBase<PackageFileInfo>
    {
        public static readonly PropertyInfo<string> FileNameProperty =
            RegisterProperty<string>(c => c.FileName);

        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }
        public static readonly PropertyInfo<string> FolderPathProperty =
            RegisterProperty<string>(c => c.FolderPath);

        public string FolderPath
        {
            get { return GetProperty(FolderPathProperty); }
            set { SetProperty(FolderPathProperty, value); }
        }

        public static readonly PropertyInfo<PackageRule> PackageRuleProperty =
            RegisterProperty<PackageRule>(c => c.PackageRule);

        public PackageRule PackageRule
        {
            get { return GetProperty(PackageRuleProperty); }
            set { SetProperty(PackageRuleProperty, value); }
        }

        /// <summary>
        /// This is a plain field, not a registered property, so setting it triggers no rules or
        /// change notices. It must be set before PackageRule changes for the suffix rewrite to find
        /// a match.
        /// </summary>
        private string _defaultFileName;
        public string DefaultFileName
        {
            get
            {
                return _defaultFileName;
            }
            set { _defaultFileName = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The name is rewritten before the base call handles the PackageRule change. The
            // nested FileName assignment comes back through this method and raises IsValid.
            if (property == PackageRuleProperty)
                UpdateFileNameForPackageRule();

            base.PropertyHasChanged(property);

            if (property == FileNameProperty || property == FolderPathProperty)
                OnPropertyChanged("IsValid");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static PackageFileInfo Create()
        {
            return DataPortal.Create<PackageFileInfo>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PackageFileInfo()
        { /* Require use of factory method */
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateFileNameForPackageRule()
        {
            // Example: with DefaultFileName "Pkg", the name "Pkg.fpg" passes these checks and
            // becomes "Pkg_s.fpg" under OnlySameModel, while "Custom.fpg" returns here unchanged.
            if (FileName != DefaultFileName + "_s.fpg")
                if (FileName != DefaultFileName + "_m.fpg")
                    if (FileName != DefaultFileName + ".fpg")
                        return;

            switch (this.PackageRule)
            {
                case PackageRule.SameModelAndSeries:
                    this.FileName = DefaultFileName + "_m.fpg";
                    break;
                case PackageRule.OnlySameModel:
                    this.FileName = DefaultFileName + "_s.fpg";
                    break;
                // Any rule other than the two above, such as SameSeries, gets the plain name with
                // no suffix.
                default:
                    this.FileName = DefaultFileName + ".fpg";
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.BusinessRules.AddRule(new Required(FileNameProperty, StringParser.Parse("${res:Build.PackageToDisk.FileNameCanNotEmpty}")));
            var fileNameRule = new PathRule(FileNameProperty, StringParser.Parse("${res:Build.PackageToDisk.FileNameCanNotSensitive}"));
            // Priority 2 orders the path check after the Required check, which keeps the default
            // priority.
            fileNameRule.Priority = 2;
            this.BusinessRules.AddRule(fileNameRule);
            this.BusinessRules.AddRule(new Required(FolderPathProperty, StringParser.Parse("${res:Build.PackageToDisk.FolderPathCanNotEmpty}")));
        }

    }
}
