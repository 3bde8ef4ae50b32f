/*
 * A CSLA business object holding the file name, folder and package rule for writing a package to
 * disk. Both the name and the folder are required, and the name is also checked by a PathRule.
 * Changing PackageRule rewrites FileName only while the name still equals one of the three names
 * built from DefaultFileName. Instances come from Create through the data portal.
 */
using System;
using Csla;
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
    public static readonly PropertyInfo<string> FileNameProperty = RegisterProperty<string>(c => c.FileName);
    public static readonly PropertyInfo<string> FolderPathProperty = RegisterProperty<string>(c => c.FolderPath);
    public static readonly PropertyInfo<PackageRule> PackageRuleProperty = RegisterProperty<PackageRule>(c => c.PackageRule);

    public string FileName
    {
      get { return GetProperty(FileNameProperty); }
      set { SetProperty(FileNameProperty, value); }
    }

    public string FolderPath
    {
      get { return GetProperty(FolderPathProperty); }
      set { SetProperty(FolderPathProperty, value); }
    }

    public PackageRule PackageRule
    {
      get { return GetProperty(PackageRuleProperty); }
      set { SetProperty(PackageRuleProperty, value); }
    }

    /// <summary>
    /// A plain property outside CSLA tracking, so no rules or change notices apply to it. It is the
    /// stem for the three default names.
    /// </summary>
    public string DefaultFileName { get; set; }

    protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
    {
      // This runs before the base call. The FileName assignment inside re-enters this method for
      // FileNameProperty, which raises the IsValid notice.
      if (property == PackageRuleProperty)
        UpdateFileNameByPackageRule();

      base.PropertyHasChanged(property);

      if (property == FileNameProperty || property == FolderPathProperty)
        OnPropertyChanged("IsValid");
    }

    private void UpdateFileNameByPackageRule()
    {
      // Any name not built from DefaultFileName is left untouched. For example, with
      // DefaultFileName "Pkg", "Pkg.fpg" becomes "Pkg_m.fpg" under OnlyMultiModel, while
      // "Mine.fpg" stays as it is.
      if (!FileName.Equals(DefaultFileName + "_s.fpg") && !FileName.Equals(DefaultFileName + "_m.fpg") && !FileName.Equals(DefaultFileName + ".fpg"))
        return;

      switch (PackageRule)
      {
        case PackageRule.OnlyMultiModel:
          this.FileName = DefaultFileName + "_m.fpg";
          break;
        case PackageRule.OnlySameModel:
          this.FileName = DefaultFileName + "_s.fpg";
          break;
        default:
          this.FileName = DefaultFileName + ".fpg";
          break;
      }
    }

    [NotNull]
    public static PackageFileInfo Create()
    {
      return DataPortal.Create<PackageFileInfo>();
    }

    private PackageFileInfo()
    {
    }

    protected override void AddBusinessRules()
    {
      base.AddBusinessRules();

      BusinessRules.AddRule(new Required(FileNameProperty, StringParser.Parse("${res:Build.PackageToDisk.FileNameCanNotEmpty}")));

      var fileNameRule = new PathRule(FileNameProperty, StringParser.Parse("${res:Build.PackageToDisk.FileNameCanNotSensitive}"));
      // Priority 2 orders this check after the Required rule, which keeps the default priority.
      fileNameRule.Priority = 2;
      BusinessRules.AddRule(fileNameRule);
      BusinessRules.AddRule(new Required(FolderPathProperty, StringParser.Parse("${res:Build.PackageToDisk.FolderPathCanNotEmpty}")));
    }
  }
}
