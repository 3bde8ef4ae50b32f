/*
 * Holds three memory-cleanup flags for the current project and round-trips them through an XML
 * settings file under the project directory. Load and Save each build the same absolute path from
 * the project directory and the static relative name, so both use one file. Load copies values out
 * of a ClearMemorySettingDto, Save copies them into a fresh one, and the helper does the file
 * work. Until Load runs, every flag holds the bool default, false.
 */
using System.IO;
using FenviDor.Project;
using FenviDor.Utility;
namespace FenviDor.Build.Views
{
    public class ClearMemorySetting
    {
        private bool isSystemOptimize;
        private bool isClearUndo;
        private bool isClearWindows;

        private static readonly string relativeConfigFileName;

        public bool IsSystemOptimize
        {
            get
            {
                return isSystemOptimize;
            }
            set
            {
                isSystemOptimize = value;
            }
        }

        public bool IsClearUndo
        {
            get
            {
                return isClearUndo;
            }
            set
            {
                isClearUndo = value;
            }
        }

        public bool IsClearWindows
        {
            get
            {
                return isClearWindows;
            }
            set
            {
                isClearWindows = value;
            }
        }

        static ClearMemorySetting()
        {
            relativeConfigFileName = @"Settings\PerformanceOptimizeSettings.xml";
        }

        public void Load()
        {
            var absolutePathName = Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, relativeConfigFileName);

            // When no file exists yet, only system optimization defaults to on. A saved file
            // overrides all three flags, so it can also turn that one off.
            if (File.Exists(absolutePathName))
            {
                var dto = DataContractSerializerHelper.LoadDto<ClearMemorySettingDto>(absolutePathName);
                IsSystemOptimize = dto.IsSystemOptimize;
                IsClearUndo = dto.IsClearUndo;
                IsClearWindows = dto.IsClearWindows;
            }
            else
            {
                IsSystemOptimize = true;
                IsClearUndo = false;
                IsClearWindows = false;
            }
        }

        public void Save()
        {
            var absoluteConfigFileName = Path.Combine((string)FenviDor.Project.FsProjectService.CurrentProject.ProjectDirectory, relativeConfigFileName);
            var dto = new ClearMemorySettingDto();
            dto.IsSystemOptimize = IsSystemOptimize;
            dto.IsClearUndo = IsClearUndo;
            dto.IsClearWindows = IsClearWindows;
            DataContractSerializerHelper.SaveDto(dto, absoluteConfigFileName);
        }
    }
}
