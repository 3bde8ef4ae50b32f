/*
 * Wraps a DbOperationData record as an editable model made of a flag and two optional child
 * models, one for import settings and one for export settings. Load copies the flag from the data
 * and, only when the flag is set, builds the child models through the resolver. Later changes to
 * the flag are handled in OnPropertyChanged. Turning it off stashes the current children in two
 * private fields and clears them. Turning it back on restores the stash, or creates default
 * children when there is none. Reload reruns Load with the data and services from the last load,
 * so Load must have run at least once before Reload.
 */
using System;
using System.Windows.Controls;
using Csla;
using FenviDor.Hmi.Components.Common.GuiExport;
using FenviDor.Hmi.Components.Common.GuiImport;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.HMI;
using FenviDor.Models.HMI;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using GuiExportDto = FenviDor.Components.Common.GuiExport.GuiExportDto;

namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    public class DbOperationInfo : DataModelBase<DbOperationInfo, DbOperationData>
    {
        #region Constructors

        /// <summary>
        /// The resolver is kept so that child models can be created both in Load and whenever the
        /// flag is switched on later.
        /// </summary>
        public DbOperationInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        #region Fields

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Children stashed when the flag is switched off. They are reused when it is switched on
        /// again, so edits made before disabling come back. Nothing here ever resets these fields.
        /// </summary>
        private GuiImportInfo _preGuiImport;
        private GuiExportInfo _preGuiExport;
        #endregion

        #region Public Properties
        /// <summary>
        /// Set only by Load. Reload and the default children built in OnPropertyChanged reuse these
        /// services.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        #endregion

        #region Constants
        public static readonly PropertyInfo<bool> UseDbOpeartionProperty = RegisterProperty<bool>(c => c.UseDbOpeartion,RelationshipTypes.Child);

        public bool UseDbOpeartion
        {
            get { return GetProperty(UseDbOpeartionProperty); }
            set { SetProperty(UseDbOpeartionProperty, value); }
        }


        public static readonly PropertyInfo<GuiImportInfo> GuiImportProperty = RegisterProperty<GuiImportInfo>(c => c.GuiImport, RelationshipTypes.Child);

        [CanBeNull]
        public GuiImportInfo GuiImport
        {
            get { return GetProperty(GuiImportProperty); }
            set { SetProperty(GuiImportProperty, value); }
        }


        public static readonly PropertyInfo<GuiExportInfo> GuiExportProperty = RegisterProperty<GuiExportInfo>(c => c.GuiExport, RelationshipTypes.Child);

        [CanBeNull]
        public GuiExportInfo GuiExport
        {
            get { return GetProperty(GuiExportProperty); }
            set { SetProperty(GuiExportProperty, value); }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Rebuilds every property from Data, discarding unsaved edits, and then raises a change
        /// for all properties so that bindings reread them.
        /// </summary>
        public void Reload()
        {
            Load(Data, DeviceService, AddressLabelService);
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Returns this so that a caller can resolve and load in one expression, as the child
        /// creation below does.
        /// </summary>
        public DbOperationInfo Load([NotNull] DbOperationData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService =
                addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            // All assignments run inside BypassPropertyChecks, and both children are set
            // explicitly in each branch.
            using (BypassPropertyChecks)
            {
                UseDbOpeartion =  data.UseDbOpeartion;
                if (UseDbOpeartion)
                {
                    // When the flag is set but the data has no import (or export) child, that
                    // property keeps whatever value it already had.
                    if (data.GuiImport != null)
                        GuiImport = _resolver.Resolve<GuiImportInfo>().Load(data.GuiImport, deviceService, addressLabelService);
                    if (data.GuiExport != null)
                        GuiExport = _resolver.Resolve<GuiExportInfo>().Load(data.GuiExport, deviceService, addressLabelService);
                }
                else
                {
                    GuiImport = null;
                    GuiExport = null;
                }
            }
            return this;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Only changes to the flag are handled here. Every change still reaches the base call
            // at the end.
            if (propertyName == nameof(UseDbOpeartion))
            {
                
                if (UseDbOpeartion)
                {
                    var folderName = string.Empty;
                    // This needs Data.Parent to be a HistoryDataSaveInfo with its own Parent. The
                    // type of that grandparent selects the export subfolder. For example, an
                    // AlertAndEventSet grandparent gives "event_db". Any grandparent of another
                    // type leaves the folder name empty.
                    if (((Data.Parent as HistoryDataSaveInfo).Parent is AlertAndEventSet))
                    {
                        folderName = "event_db";
                    }
                    else if (((Data.Parent as HistoryDataSaveInfo).Parent is DataSamplePropertyInfo))
                    {
                        folderName = "sample_db";
                    }
                    else if (((Data.Parent as HistoryDataSaveInfo).Parent is ExtendedPropertyInfo))
                    {
                        folderName = "log_db";
                    }
                    // With no stash, which is the case on the first enable after a load, a fresh
                    // import child is built from empty data. The export default gets the Auto save
                    // method and the chosen subfolder.
                    GuiImport = _preGuiImport ?? _resolver.Resolve<GuiImportInfo>().Load(new GuiImportData(), DeviceService, AddressLabelService);
                    GuiExport = _preGuiExport ?? _resolver.Resolve<GuiExportInfo>().Load(new GuiExportData(new GuiExportDto{ SaveMethod = HistoryDataSaveMethodDto.Auto, SubDir = folderName}), DeviceService, AddressLabelService);
                }
                else
                {
                    // The children are stashed before the properties are cleared, so disabling
                    // keeps the children for a later re-enable.
                    _preGuiImport = GuiImport;
                    _preGuiExport = GuiExport;
                    GuiImport = null;
                    GuiExport = null;
                }
            }
            base.OnPropertyChanged(propertyName);
        }
    }



    #endregion
}
