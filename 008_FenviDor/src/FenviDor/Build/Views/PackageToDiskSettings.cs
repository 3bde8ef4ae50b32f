/*
 * Keeps the last build number, output folder and package rule for packaging to disk, reading and
 * writing them as an XML settings file through DataContractSerializerHelper. Load fills the fields
 * from the file or from defaults, the getters and setters touch only memory, and Save writes the
 * values back with the build number advanced by one.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ICSharpCode.Core;
using FenviDor.Project;
using FenviDor.Utility;

namespace FenviDor.Build.Views
{
    public class PackageToDiskSettings : IPackageToDiskSettings
    {
        public static readonly string RelativeConfigFileName = @"Settings\PackageToDiskSettings.xml";
        private int _buildNumber;
        private string _folderPath;
        private PackageRule _packageRule;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TryGetBuildNumber()
        {
            return _buildNumber;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBuildNumer(int buildNumber)
        {
            _buildNumber = buildNumber;    
        }
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TryGetLastFoderPath()
        {
            return _folderPath;    
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFolderPath(string folderPath)
        {
            _folderPath = folderPath;    
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PackageRule TryGetPackageRule()
        {
            return _packageRule;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPackageRule(PackageRule packageRule)
        {
            _packageRule = packageRule;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load(string settingsFileName)
        {
            // The fallbacks in this method read the current project's directory, so a project must
            // be open when Load reaches them.
            if (File.Exists(settingsFileName))
            {
                var dto = DataContractSerializerHelper.LoadDto<PackageToDiskSettingsDto>(settingsFileName);
                _buildNumber = dto.BuildNumber;
                // A stored folder is used only if it is non-null and still exists; otherwise the
                // project directory is used.
                _folderPath = dto.FolderPath != null && Directory.Exists(dto.FolderPath) ? dto.FolderPath : (string)FsProjectService.CurrentProject.ProjectDirectory;
                _packageRule = dto.PackageRule;
            }
            else
            {
                _buildNumber = 1;
                _folderPath = (string)FsProjectService.CurrentProject.ProjectDirectory;
                _packageRule = PackageRule.SameSeries;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save(string settingsFileName)
        {
            PackageToDiskSettingsDto dto = new PackageToDiskSettingsDto();
            // The stored number is one ahead of memory, so the next Load returns the next build
            // number: after loading 5, Save writes 6, while the in-memory value stays 5.
            dto.BuildNumber = _buildNumber + 1;
            dto.FolderPath = _folderPath;
            dto.PackageRule = _packageRule;
            DataContractSerializerHelper.SaveDto(dto, settingsFileName);
        }
    }
}
