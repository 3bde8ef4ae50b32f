/*
 * Business object for a function key that performs a system operation. It holds the operation
 * type, import/export type, extended memory location, a group range given by begin and end, and a
 * file location and name. Load copies the seven values from SystemFuncActionData with property
 * checks bypassed and returns this. No rules are added, and Load does not call CheckRules, so
 * loaded values are kept exactly as given.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class SystemFuncActionInfo : DataModelBase<SystemFuncActionInfo, SystemFuncActionData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<SwitchFKeySystemType> SwitchFKeySystemTypeProperty = RegisterProperty<SwitchFKeySystemType>(c => c.SwitchFKeySystemType);

        public SwitchFKeySystemType SwitchFKeySystemType
        {
            get { return GetProperty(SwitchFKeySystemTypeProperty); }
            set { SetProperty(SwitchFKeySystemTypeProperty, value); }
        }

        public static readonly PropertyInfo<SwitchImportExportType> ImportExportTypeProperty = RegisterProperty<SwitchImportExportType>(c => c.ImportExportType);

        public SwitchImportExportType ImportExportType
        {
            get { return GetProperty(ImportExportTypeProperty); }
            set { SetProperty(ImportExportTypeProperty, value); }
        }

        public static readonly PropertyInfo<SwitchExtendedMemoryType> ExtendedMemoryPathProperty = RegisterProperty<SwitchExtendedMemoryType>(c => c.ExtendedMemoryPath);

        public SwitchExtendedMemoryType ExtendedMemoryPath
        {
            get { return GetProperty(ExtendedMemoryPathProperty); }
            set { SetProperty(ExtendedMemoryPathProperty, value); }
        }

        /// <summary>
        /// A plain int. No rule in this class relates it to GroupEnd or limits its range.
        /// </summary>
        public static readonly PropertyInfo<int> GroupBeginProperty = RegisterProperty<int>(c => c.GroupBegin);

        public int GroupBegin
        {
            get { return GetProperty(GroupBeginProperty); }
            set { SetProperty(GroupBeginProperty, value); }
        }

        public static readonly PropertyInfo<int> GroupEndProperty = RegisterProperty<int>(c => c.GroupEnd);

        public int GroupEnd
        {
            get { return GetProperty(GroupEndProperty); }
            set { SetProperty(GroupEndProperty, value); }
        }

        /// <summary>
        /// Uses the SwitchSpecifiedFileType enum, whose offered values
        /// SwitchSpecifiedFileTypeCollection builds from the HMI's USB and SD hardware.
        /// </summary>
        public static readonly PropertyInfo<SwitchSpecifiedFileType> SpecifiedFilePathProperty = RegisterProperty<SwitchSpecifiedFileType>(c => c.SpecifiedFilePath);

        public SwitchSpecifiedFileType SpecifiedFilePath
        {
            get { return GetProperty(SpecifiedFilePathProperty); }
            set { SetProperty(SpecifiedFilePathProperty, value); }
        }

        public static readonly PropertyInfo<string> SpecifiedFileNameProperty = RegisterProperty<string>(c => c.SpecifiedFileName);

        public string SpecifiedFileName
        {
            get { return GetProperty(SpecifiedFileNameProperty); }
            set { SetProperty(SpecifiedFileNameProperty, value); }
        }

        /// <summary>
        /// A null resolver throws ArgumentNullException.
        /// </summary>
        public SystemFuncActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// A null record throws before Data or any property changes.
        /// </summary>
        public SystemFuncActionInfo Load([NotNull]SystemFuncActionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // All seven values are copied inside one bypass scope, so no property checks run
            // between assignments.
            using (BypassPropertyChecks)
            {
                SwitchFKeySystemType = data.SwitchFKeySystemType;
                ImportExportType = data.ImportExportType;
                ExtendedMemoryPath = data.ExtendedMemoryPath;
                GroupBegin = data.GroupBegin;
                GroupEnd = data.GroupEnd;
                SpecifiedFilePath = data.SpecifiedFilePath;
                SpecifiedFileName = data.SpecifiedFileName;
            }
            return this;
        }
    }
}
