/*
 * Keeps the build number, last folder and package rule in memory. Load fills them from an XML
 * settings file and Save writes them back through DataContractSerializerHelper. Until Load runs,
 * the getters return 0, null and the enum default.
 */
using System.IO;
using FenviDor.Project;
using FenviDor.Utility;

namespace FenviDor.Build.Views
{
  public class PackageToDiskSettings : IPackageToDiskSettings
  {
    public static readonly string RelativeConfigFileName = @"Settings\PackageToDiskSettings.xml";

    private int BuildNumber;
    private string FolderPath;
    private PackageRule PackageRule;

    public int TryGetBuildNumber()
    {
      return BuildNumber;
    }

    public void SetBuildNumer(int buildNumber)
    {
      BuildNumber = buildNumber;
    }

    public string TryGetLastFoderPath()
    {
      return FolderPath;
    }

    public void SetFolderPath(string folderPath)
    {
      FolderPath = folderPath;
    }

    public PackageRule TryGetPackageRule()
    {
      return PackageRule;
    }

    public void SetPackageRule(PackageRule packageRule)
    {
      PackageRule = packageRule;
    }

    public void Load(string settingsFileName)
    {
      PackageToDiskSettingsDto dto;

      if (!File.Exists(settingsFileName))
      {
        // With no settings file yet, it starts at build 1 in the current project's directory with
        // the SameSeries rule.
        BuildNumber = 1;
        FolderPath = (string)FsProjectService.CurrentProject.ProjectDirectory;
        PackageRule = PackageRule.SameSeries;
        return;
      }

      dto = DataContractSerializerHelper.LoadDto<PackageToDiskSettingsDto>(settingsFileName);
      BuildNumber = dto.BuildNumber;
      // Falls back to the project directory when the saved folder no longer exists.
      FolderPath = Directory.Exists(dto.FolderPath) ? dto.FolderPath : (string)FsProjectService.CurrentProject.ProjectDirectory;
      PackageRule = dto.PackageRule;
    }

    public void Save(string settingsFileName)
    {
      PackageToDiskSettingsDto dto = new PackageToDiskSettingsDto();
      // Save writes the next build number, so a file saved after loading 5 loads as 6, while the
      // in-memory value stays 5.
      dto.BuildNumber = BuildNumber + 1;
      dto.FolderPath = FolderPath;
      dto.PackageRule = PackageRule;

      DataContractSerializerHelper.SaveDto(dto, settingsFileName);
    }
  }
}
