/*
 * Runs the dialog that chooses where and how a project package is written. The constructor loads
 * saved settings from a file in the current project's directory. OnViewOpened reads those settings
 * to fill the model with a suggested file name, package rule and last folder. Ok writes the
 * folder, build number and rule back to that same file and then closes the dialog, while Cancel
 * closes it without saving.
 */
namespace FenviDor.Build.Views
{
    using ICSharpCode.Core;
    using Torvoto.Annotations;
    using FenviDor.Project;
    using System;
    using System.Globalization;
    using System.IO;
    using FenviDor.View;

    public sealed class PackageToDiskViewModel : ScreenBase<PackageFileInfo>
    {
        private readonly IPackageToDiskSettings settings = new PackageToDiskSettings();

        public PackageToDiskViewModel([NotNull] PackageFileInfo model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            this.Model = model;

            this.DisplayName = StringParser.Parse("${res:XML.Toolbar.Compile.Package}");

            // Ok saves to this same combined path, so the folder and rule chosen now are offered
            // the next time the dialog opens.
            settings.Load(Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, PackageToDiskSettings.RelativeConfigFileName));
        }

        protected override object CreateView() => new PackageToDiskView();

        public void BrowseFolder()
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog()
            {
                SelectedPath = this.Model.FolderPath
            };

            // Only an accepted dialog changes the folder; cancelling keeps the previous path.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Model.FolderPath = dlg.SelectedPath;
            }
        }

        public void Ok()
        {
            this.DialogResult = true;

            this.settings.SetFolderPath(this.Model.FolderPath);

            var buildNumber = this.settings.TryGetBuildNumber();

            this.settings.SetBuildNumer(buildNumber);

            this.settings.SetPackageRule(this.Model.PackageRule);

            this.settings.Save(Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, PackageToDiskSettings.RelativeConfigFileName));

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

            // Build numbers below 10 are padded to two digits: 7 gives "b07", while 12 gives
            // "b12".
            var suffix = this.settings.TryGetBuildNumber() < 10 ?
                "b0" + this.settings.TryGetBuildNumber()
                : "b" + this.settings.TryGetBuildNumber().ToString(CultureInfo.InvariantCulture);

            // For a project named Demo at build 7, this yields Demo_ followed by today's date as
            // yyyyMMdd and then _b07.
            var defaultFileName = FenviDor.Project.FsProjectService.CurrentProject.Name
                + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + suffix;

            var packageRule = this.Model.PackageRule = this.settings.TryGetPackageRule();

            // The saved rule picks the suffix: OnlyMainPage adds "_m", OnlySameModel adds "_s",
            // and any other rule adds none, giving for example a name ending in _b07_m.fpg.
            if (packageRule == PackageRule.OnlyMainPage)
            {
                this.Model.FileName = defaultFileName + "_m.fpg";
            }
            else if (packageRule == PackageRule.OnlySameModel)
            {
                this.Model.FileName = defaultFileName + "_s.fpg";
            }
            else
            {
                this.Model.FileName = defaultFileName + ".fpg";
            }

            this.Model.FolderPath = this.settings.TryGetLastFoderPath();

            // DefaultFileName keeps the base name without the rule suffix or the .fpg extension.
            this.Model.DefaultFileName = defaultFileName;
        }
    }
}
