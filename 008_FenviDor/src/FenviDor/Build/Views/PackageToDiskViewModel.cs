/*
 * Drives the dialog that packages the current project to disk; the model holds the chosen folder,
 * file name and package rule. The constructor loads saved settings from a config file in the
 * project directory, and OnViewOpened fills the model from them and builds a default file name. Ok
 * writes folder, build number and rule back to that same file and closes with true; Cancel closes
 * with false and saves nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Torvoto.Annotations;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Build.Views
{
  public sealed class PackageToDiskViewModel : ScreenBase<PackageFileInfo>
  {
    private readonly IPackageToDiskSettings settingDto;

    /// <summary>
    /// A current project must exist, since the settings path is built from its directory.
    /// </summary>
    public PackageToDiskViewModel([NotNull] PackageFileInfo model)
    {
      if (model == null) throw new ArgumentNullException("model");
      this.Model = model;
      this.DisplayName = StringParser.Parse("${res:XML.Toolbar.Compile.Package}");
      this.settingDto = new PackageToDiskSettings();
      this.settingDto.Load(Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, PackageToDiskSettings.RelativeConfigFileName));
    }

    protected override object CreateView()
    {
      return new PackageToDiskView();
    }

    public void BrowseFolder()
    {
      // The dialog opens at the current folder; any result other than OK leaves the path
      // unchanged.
      var folderBrowserDialog = new FolderBrowserDialog() { SelectedPath = Model.FolderPath };
      if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        return;
      this.Model.FolderPath = folderBrowserDialog.SelectedPath;
    }

    public void Ok()
    {
      this.DialogResult = true;
      this.settingDto.SetFolderPath(Model.FolderPath);
      // The build number is read and stored back as is, so the saved file keeps its current value.
      int buildNumber = this.settingDto.TryGetBuildNumber();
      this.settingDto.SetBuildNumer(buildNumber);
      var packageRule = this.Model.PackageRule;
      this.settingDto.SetPackageRule(packageRule);
      var configFilePath = Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, PackageToDiskSettings.RelativeConfigFileName);
      this.settingDto.Save(configFilePath);
      this.TryClose(this.DialogResult);
    }

    public void Cancel()
    {
      this.DialogResult = false;
      this.TryClose(this.DialogResult);
    }

    protected override void OnViewOpened()
    {
      base.OnViewOpened();
      int buildNumber = settingDto.TryGetBuildNumber();
      // Numbers below 10 get a leading zero: 7 gives "b07", while 12 gives "b12".
      string defaultValue = "b" + buildNumber.ToString(CultureInfo.InvariantCulture).ToString();
      if (buildNumber < 10)
        defaultValue = "b0" + this.settingDto.TryGetBuildNumber().ToString();
      var fileName = FsProjectService.CurrentProject.Name + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + defaultValue;
      var packageRule = this.settingDto.TryGetPackageRule();
      this.Model.PackageRule = packageRule;
      packageRule = this.Model.PackageRule;
      // The rule is read back from the model. The default rule adds "_m", OnlySameModel adds "_s",
      // and any other rule adds nothing, so build 7 with the default rule gives
      // Name_yyyyMMdd_b07_m.fpg.
      if (packageRule == default(PackageRule))
        this.Model.FileName = fileName + "_m.fpg";
      else if (packageRule == PackageRule.OnlySameModel)
        this.Model.FileName = fileName + "_s.fpg";
      else
        this.Model.FileName = fileName + ".fpg";
      var folderPath = this.settingDto.TryGetLastFoderPath();
      this.Model.FolderPath = folderPath;
      this.Model.DefaultFileName = fileName;
    }
  }
}
