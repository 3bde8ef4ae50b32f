/*
 * Holds the four multi-copy values, an interval and a count for each of X and Y, for the current
 * project. They are stored as MultiCopySettings.xml in the project's Settings folder. The
 * constructor loads that file through MultiCopySettingsDto when a project is open and the file
 * exists. Save writes the current values back through the same DTO.
 */
using System.IO;

using FenviDor.Hmi.Services;
using FenviDor.Utility;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public class MultiCopySettings
    {
        #region Constructors
        public MultiCopySettings()
        {
            MultiCopySettingsDto dto = null;

            string settingsFile = null;
            var project = HmiServices.ProjectService.CurrentProject;
            if (project != null)
            {
                // Save builds this same path, so the two must be kept in step or the settings will
                // be written to one file and read from another.
                settingsFile = Path.Combine((string)project.ProjectInformation.ProjectDirectory, @"Settings\MultiCopySettings.xml");
            }
            if (settingsFile != null && File.Exists(settingsFile))                
            {                
                dto = DataContractSerializerHelper.LoadDto<MultiCopySettingsDto>(settingsFile);
            }
            // dto stays null when no project is open or the file is missing, and then the fixed
            // defaults below are used.
            if (dto != null)            
            {
                MC_XCopyInterval = dto.XCopyInterval;                
                MC_XCopyNum = dto.XCopyNum;
                MC_YCopyInterval = dto.YCopyInterval;
                MC_YCopyNum = dto.YCopyNum;
            }
            else
            {
                // These defaults match the ones in the MultiCopySettingsDto constructor.
                MC_XCopyInterval = 2;
                MC_XCopyNum = 2;
                MC_YCopyInterval = 2;
                MC_YCopyNum = 2;
            }
        }
        #endregion
        #region Public Methods
        public void Save()
        {
            MultiCopySettingsDto dto = new MultiCopySettingsDto()
            {
                XCopyInterval = MC_XCopyInterval,
                XCopyNum = MC_XCopyNum,
                YCopyInterval = MC_YCopyInterval,
                YCopyNum = MC_YCopyNum
            };
            var project = HmiServices.ProjectService.CurrentProject;
            // With no project open, Save does nothing and the values are not kept.
            if (project != null)
            {
                var settingsFile = Path.Combine((string)project.ProjectInformation.ProjectDirectory, @"Settings\MultiCopySettings.xml");
                DataContractSerializerHelper.SaveDto<MultiCopySettingsDto>(dto, settingsFile);
            }
        }
        #endregion
        #region Public Properties
        public int MC_XCopyInterval { get; set; }
        public int MC_XCopyNum { get; set; }
        public int MC_YCopyInterval { get; set; }
        public int MC_YCopyNum { get; set; }
        #endregion        
    }
}
