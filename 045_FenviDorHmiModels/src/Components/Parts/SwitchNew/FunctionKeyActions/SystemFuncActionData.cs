/*
 * Holds the settings of a switch's system function as flat bindable properties and converts them
 * to and from SystemFuncActionDto. The constructor copies every DTO field into a property, and
 * SaveTo builds a fresh DTO from the same seven properties. A field added to one side must be
 * added to the other, or it is lost on a round trip. FunctionKeySwitchActionData creates this
 * object only when the DTO's function is System and writes it back through SaveTo.
 */
using System;
using Csla;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions
{
    /// <summary>
    ///     此类用于绑定系统功能的数据。
    /// </summary>
    [Serializable]
    public class SystemFuncActionData : ReversableBusinessBase<SystemFuncActionData>
    {
        /// <summary>
        /// Each static PropertyInfo registers one managed property through a lambda, and the
        /// matching accessors read and write through that registration, so the two must stay
        /// paired.
        /// </summary>
        public static readonly PropertyInfo<SwitchFKeySystemType> SwitchFKeySystemTypeProperty = RegisterProperty<SwitchFKeySystemType>(
            c => c.SwitchFKeySystemType);

        public SwitchFKeySystemType SwitchFKeySystemType
        {
            get { return GetProperty(SwitchFKeySystemTypeProperty); }
            set { SetProperty(SwitchFKeySystemTypeProperty, value); }
        }

        public static readonly PropertyInfo<SwitchImportExportType> ImportExportTypeProperty = RegisterProperty<SwitchImportExportType>(
            c => c.ImportExportType);

        public SwitchImportExportType ImportExportType
        {
            get { return GetProperty(ImportExportTypeProperty); }
            set { SetProperty(ImportExportTypeProperty, value); }
        }

        public static readonly PropertyInfo<SwitchExtendedMemoryType> ExtendedMemoryPathProperty = RegisterProperty<SwitchExtendedMemoryType>(
            c => c.ExtendedMemoryPath);

        public SwitchExtendedMemoryType ExtendedMemoryPath
        {
            get { return GetProperty(ExtendedMemoryPathProperty); }
            set { SetProperty(ExtendedMemoryPathProperty, value); }
        }

        public static readonly PropertyInfo<int> GroupBeginProperty = RegisterProperty<int>(
            c => c.GroupBegin);

        /// <summary>
        /// GroupBegin and GroupEnd are plain ints with no ordering or range enforced here; a begin
        /// greater than the end is stored as given.
        /// </summary>
        public int GroupBegin
        {
            get { return GetProperty(GroupBeginProperty); }
            set { SetProperty(GroupBeginProperty, value); }
        }

        public static readonly PropertyInfo<int> GroupEndProperty = RegisterProperty<int>(
            c => c.GroupEnd);

        public int GroupEnd
        {
            get { return GetProperty(GroupEndProperty); }
            set { SetProperty(GroupEndProperty, value); }
        }

        public static readonly PropertyInfo<SwitchSpecifiedFileType> SpecifiedFilePathProperty = RegisterProperty<SwitchSpecifiedFileType>(
            c => c.SpecifiedFilePath);

        public SwitchSpecifiedFileType SpecifiedFilePath
        {
            get { return GetProperty(SpecifiedFilePathProperty); }
            set { SetProperty(SpecifiedFilePathProperty, value); }
        }

        public static readonly PropertyInfo<string> SpecifiedFileNameProperty = RegisterProperty<string>(
            c => c.SpecifiedFileName);

        /// <summary>
        /// SpecifiedFileName is the only string and passes through unchanged in both directions,
        /// with no conversion step.
        /// </summary>
        public string SpecifiedFileName
        {
            get { return GetProperty(SpecifiedFileNameProperty); }
            set { SetProperty(SpecifiedFileNameProperty, value); }
        }

        /// <summary>
        ///     初始化一个 <see cref="SystemFuncActionData"/> 类实例。
        /// </summary>
        /// <param name="dto">
        ///     某一 <see cref="SwitchNew.SystemFuncActionDto" /> 实例。
        /// </param>
        public SystemFuncActionData(SystemFuncActionDto dto)
        {
            // Assignments go through the property setters. The enum-typed fields are converted
            // with FromDto, while the two ints and the file name are copied as they are.
            SwitchFKeySystemType = dto.SwitchFKeySystemType.FromDto();
            ImportExportType = dto.ImportExportType.FromDto();
            ExtendedMemoryPath = dto.ExtendedMemoryPath.FromDto();
            GroupBegin = dto.GroupBegin;
            GroupEnd = dto.GroupEnd;
            SpecifiedFilePath = dto.SpecifiedFilePath.FromDto();
            SpecifiedFileName = dto.SpecifiedFileName;
        }

        /// <summary>
        ///     将该对象实例保存到一个 <see cref="SwitchNew.SystemFuncActionDto" /> 对象实例中。
        /// </summary>
        /// <returns>
        ///     存储了该对象实例数据的 <see cref="SwitchNew.SystemFuncActionDto" /> 对象实例。
        /// </returns>
        public SystemFuncActionDto SaveTo()
        {
            // Mirrors the constructor field by field, using ToDto for the four enum-typed
            // properties.
            return new SystemFuncActionDto
            {
                SwitchFKeySystemType = SwitchFKeySystemType.ToDto(),
                ImportExportType = ImportExportType.ToDto(),
                ExtendedMemoryPath = ExtendedMemoryPath.ToDto(),
                GroupBegin = GroupBegin,
                GroupEnd = GroupEnd,
                SpecifiedFilePath = SpecifiedFilePath.ToDto(),
                SpecifiedFileName = SpecifiedFileName
            };
        }
    }
}
