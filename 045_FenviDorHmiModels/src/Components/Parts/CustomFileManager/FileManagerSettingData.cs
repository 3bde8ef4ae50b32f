/*
 * Holds the file manager's trigger and file-naming configuration as a CSLA business object. The
 * DTO constructor and SaveTo convert both ways. Both treat FileNameAddress as present only when
 * UseVariableFileName is true. The two AddressData properties are registered as CSLA children and
 * as NewAddress reference relations. The explicit IFileManagerSetting members return them as
 * INewAddress for the provider and location manager to wrap.
 */
using System;
using System.Collections.Generic;

using Csla;

using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     FileManagerSettingData
    /// </summary>
    [Serializable]
    public class FileManagerSettingData : ReversableBusinessBase<FileManagerSettingData>, IFileManagerSetting
    {
        #region Dependency propertys

        /// <summary>
        ///     TriggerAddressProperty
        /// </summary>
        public static readonly PropertyInfo<AddressData> TriggerAddressProperty =
            RegisterProperty<AddressData>(c => c.TriggerAddress, RelationshipTypes.Child);

        /// <summary>
        ///     TriggerType
        /// </summary>
        public static readonly PropertyInfo<TriggerType> TriggerTypeProperty =
            RegisterProperty<TriggerType>(c => c.TriggerType);

        /// <summary>
        ///     IsAutoReset
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoResetProperty =
            RegisterProperty<bool>(c => c.IsAutoReset);

        /// <summary>
        ///     UseVariableFileName
        /// </summary>
        public static readonly PropertyInfo<bool> UseVariableFileNameProperty =
            RegisterProperty<bool>(c => c.UseVariableFileName);

        /// <summary>
        ///     FileFormatStrProperty
        /// </summary>
        public static readonly PropertyInfo<string> FileFormatStrProperty =
            RegisterProperty<string>(c => c.FileFormatStr);

        /// <summary>
        ///     File name address.
        /// </summary>
        public static readonly PropertyInfo<AddressData> FileNameAddressProperty =
            RegisterProperty<AddressData>(c => c.FileNameAddress, RelationshipTypes.Child);

        /// <summary>
        ///     TriggerAddress.
        /// </summary>
        public AddressData TriggerAddress
        {
            // A child property, so under CSLA the address object's dirty and valid state count
            // toward this object's.
            get { return GetProperty(TriggerAddressProperty); }
            set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        ///     TriggerType
        /// </summary>
        public TriggerType TriggerType
        {
            // Stored as the model enum; the DTO conversion happens only in the constructor and
            // SaveTo.
            get { return GetProperty(TriggerTypeProperty); }
            set { SetProperty(TriggerTypeProperty, value); }
        }

        /// <summary>
        ///     IsAutoReset.
        /// </summary>
        public bool IsAutoReset
        {
            get { return GetProperty(IsAutoResetProperty); }
            set { SetProperty(IsAutoResetProperty, value); }
        }

        /// <summary>
        ///     UseVariableFileName
        /// </summary>
        public bool UseVariableFileName
        {
            // Controls whether FileNameAddress is loaded, saved and offered for addressing;
            // turning it off does not clear FileNameAddress.
            get { return GetProperty(UseVariableFileNameProperty); }
            set { SetProperty(UseVariableFileNameProperty, value); }
        }

        /// <summary>
        ///     FileNameAddress
        /// </summary>
        public AddressData FileNameAddress
        {
            // Left unassigned after loading a DTO whose UseVariableFileName is false.
            get { return GetProperty(FileNameAddressProperty); }
            set { SetProperty(FileNameAddressProperty, value); }
        }

        /// <summary>
        ///     FileFormatStr
        /// </summary>
        public string FileFormatStr
        {
            // Copied to and from the DTO as is; nothing here validates or interprets the format
            // string.
            get { return GetProperty(FileFormatStrProperty); }
            set { SetProperty(FileFormatStrProperty, value); }
        }

        #endregion

        #region Implementation of IFileManagerSetting

        /// <summary>
        ///     TriggerAddress
        /// </summary>
        INewAddress IFileManagerSetting.TriggerAddress
        {
            // Returns the concrete AddressData as INewAddress, which is the type
            // NewAddressToWriteableAddressAdapter is built from.
            get { return TriggerAddress; }
        }

        /// <summary>
        /// This member has the same shape as the trigger member, so it can yield null in the same
        /// load case as FileNameAddress.
        /// </summary>
        INewAddress IFileManagerSetting.FileNameAddress
        {
            get { return FileNameAddress; }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initialize instance.
        /// </summary>
        public FileManagerSettingData()
        {
        }

        /// <summary>
        ///     Initialize instance.
        /// </summary>
        public FileManagerSettingData(FileManagerSettingDto settingDto)
        {
            // A null DTO throws before any property is touched.
            if (settingDto == null) throw new ArgumentNullException("settingDto");
            // Property checks are bypassed so that loading does not run rules or authorization for
            // each assignment.
            using (BypassPropertyChecks)
            {
                // TriggerAddress is always built from the DTO, unlike FileNameAddress.
                TriggerAddress = new AddressData(settingDto.TriggerAddress);
                // FromDto maps the DTO trigger type to the model enum; SaveTo uses ToDto for the
                // reverse.
                TriggerType = settingDto.TriggerType.FromDto();
                IsAutoReset = settingDto.IsAutoReset;
                UseVariableFileName = settingDto.UseVariableFileName;
                // This tests the value just assigned, so FileNameAddress is built only when the
                // DTO enables variable file names; otherwise settingDto.FileNameAddress is not
                // read.
                if (UseVariableFileName)
                {
                    FileNameAddress = new AddressData(settingDto.FileNameAddress);
                }
                // The format string is copied whatever UseVariableFileName is.
                FileFormatStr = settingDto.FileFormatStr;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Save to dto
        /// </summary>
        public FileManagerSettingDto SaveTo()
        {
            var dto = new FileManagerSettingDto();
            // TriggerAddress must be set here; the DTO constructor always sets it.
            dto.TriggerAddress = TriggerAddress.SaveTo();
            dto.TriggerType = TriggerType.ToDto();
            dto.IsAutoReset = IsAutoReset;
            dto.UseVariableFileName = UseVariableFileName;
            // This uses the same switch as the constructor, so a load then save keeps
            // FileNameAddress absent when variable names are off.
            if (UseVariableFileName)
            {
                dto.FileNameAddress = FileNameAddress.SaveTo();
            }
            // Unlike FileNameAddress, the format string is saved whether or not variable file
            // names are on.
            dto.FileFormatStr = FileFormatStr;
            return dto;
        }

        /// <summary>
        ///     Initializes the reference relations.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Base relations are added first; both address properties are then added as NewAddress
            // references, the file-name one regardless of UseVariableFileName.
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(
                new
                    ReferenceRelationInfo(TriggerAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(
                new
                    ReferenceRelationInfo(FileNameAddressProperty,
                    ReferenceTypes.NewAddress));
        }

        #endregion
    }
}
