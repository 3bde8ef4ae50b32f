namespace FenviDor.Build.Views
{
    /// <summary>
    /// The settings the package-to-disk dialog keeps between runs: build number, last folder and
    /// package rule, loaded from and saved to a settings file.
    /// </summary>
    public interface IPackageToDiskSettings
    {
        int TryGetBuildNumber();

        void SetBuildNumer(int buildNumber);

        string TryGetLastFoderPath();

        void SetFolderPath(string folderPath);

        PackageRule TryGetPackageRule();

        void SetPackageRule(PackageRule packageRule);

        void Load(string settingsFileName);

        void Save(string settingsFileName);
    }
}
