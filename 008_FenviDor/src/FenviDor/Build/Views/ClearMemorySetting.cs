/*
 * Loads and saves three memory-clearing flags as XML under the current project's directory,
 * copying them through ClearMemorySettingDto. Load falls back to fixed defaults when the file is
 * absent, so call it before reading the properties. Save overwrites the file with whatever values
 * the properties hold.
 */
namespace FenviDor.Build.Views
{
    using FenviDor.Project;
    using FenviDor.Utility;
    using System.IO;

    public class ClearMemorySetting
    {
        public void Load()
        {
            // Load and Save each rebuild the path from the current project on every call, so
            // switching projects between them reads and writes different files.
            var relativeConfigFileName = (string)FsProjectService.CurrentProject.ProjectDirectory;
            var configFileName = Path.Combine(relativeConfigFileName, RelativeConfigFileName);
            if (!File.Exists(configFileName))
            {
                // These are the defaults when no file exists: only system optimization is on.
                IsSystemOptimize = true;
                IsClearUndo = false;
                IsClearWindows = false;
                return;
            }

            var dto = DataContractSerializerHelper.LoadDto<ClearMemorySettingDto>(configFileName);
            IsSystemOptimize = dto.IsSystemOptimize;
            IsClearUndo = dto.IsClearUndo;
            IsClearWindows = dto.IsClearWindows;
        }

        public void Save()
        {
            var relativeConfigFileName = (string)FsProjectService.CurrentProject.ProjectDirectory;
            var configFileName = Path.Combine(relativeConfigFileName, RelativeConfigFileName);

            var dto = new ClearMemorySettingDto();
            dto.IsSystemOptimize = IsSystemOptimize;
            dto.IsClearUndo = IsClearUndo;
            dto.IsClearWindows = IsClearWindows;
            DataContractSerializerHelper.SaveDto(dto, configFileName);
        }

        public bool IsSystemOptimize { get; set; }

        public bool IsClearUndo { get; set; }

        public bool IsClearWindows { get; set; }

        private static readonly string RelativeConfigFileName = @"Settings\PerformanceOptimizeSettings.xml";
    }
}
