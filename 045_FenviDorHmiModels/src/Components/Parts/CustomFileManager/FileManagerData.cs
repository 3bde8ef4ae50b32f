/*
 * Holds the file manager's on/off switch and its settings as a CSLA business object, loaded from
 * and saved to a FileManagerDto. FileManagerSetting is a child property that is created only when
 * the DTO enables the file manager, so it stays null when the feature is off. SaveTo follows the
 * same rule. The explicit IFileManager member exposes the same child to the address provider,
 * checker and location manager.
 */
using System;

using Csla;

using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     FileManagerData
    /// </summary>
    [Serializable]
    public class FileManagerData : ReversableBusinessBase<FileManagerData>, IFileManager
    {
        #region Dependency propertys

        /// <summary>
        ///     UseFileManagerProperty
        /// </summary>
        public static readonly PropertyInfo<bool> UseFileManagerProperty = RegisterProperty<bool>(c => c.UseFileManager);

        /// <summary>
        ///     FileManagerSetting
        /// </summary>
        public static readonly PropertyInfo<FileManagerSettingData> FileManagerSettingProperty =
            RegisterProperty<FileManagerSettingData>(c => c.FileManagerSetting, RelationshipTypes.Child);

        /// <summary>
        ///     UseFileManager
        /// </summary>
        public bool UseFileManager
        {
            // Turning this on after loading a disabled DTO does not create FileManagerSetting;
            // only the constructor builds it.
            get { return GetProperty(UseFileManagerProperty); }
            set { SetProperty(UseFileManagerProperty, value); }
        }

        /// <summary>
        ///     FileManager settings.
        /// </summary>
        public FileManagerSettingData FileManagerSetting
        {
            // Registered as a child, so under CSLA the settings object's dirty and valid state
            // count toward this object.
            get { return GetProperty(FileManagerSettingProperty); }
            set { SetProperty(FileManagerSettingProperty, value); }
        }

        #endregion

        #region Implementation of IFileManager

        /// <summary>
        /// The explicit interface member returns the concrete settings object typed as
        /// IFileManagerSetting.
        /// </summary>
        IFileManagerSetting IFileManager.FileManagerSetting
        {
            get { return FileManagerSetting; }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Initialize instance.
        /// </summary>
        public FileManagerData(FileManagerDto settingDto)
        {
            if (settingDto == null)
            {
                throw new ArgumentNullException("settingDto");
            }
            // Bypassing property checks lets the constructor assign values without running CSLA
            // authorization or business rules for each assignment.
            using (BypassPropertyChecks)
            {
                UseFileManager = settingDto.UseFileManager;
                // This reads back the value just assigned, so settings are built only when the DTO
                // enables the file manager; otherwise settingDto.FileManagerSetting is not read.
                if (UseFileManager)
                {
                    FileManagerSetting = new FileManagerSettingData(settingDto.FileManagerSetting);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Save to dto
        /// </summary>
        public FileManagerDto SaveTo()
        {
            var dto = new FileManagerDto();
            dto.UseFileManager = UseFileManager;
            // The DTO's settings stay unassigned when the file manager is off, which matches the
            // constructor's load rule so a load and save round trip keeps the same shape.
            if (UseFileManager)
            {
                dto.FileManagerSetting = FileManagerSetting.SaveTo();
            }

            return dto;
        }

        #endregion
    }
}
