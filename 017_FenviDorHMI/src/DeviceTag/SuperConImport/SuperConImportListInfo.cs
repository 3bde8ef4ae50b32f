/*
 * Describes one entry of an import list as a CSLA model: an id, a file name, a file path and a
 * selection flag. Id, FileName and FilePath are assigned through LoadProperty, so setting them
 * runs no business rules and raises no change notification. IsSelected goes through SetProperty,
 * so changing it does run rules and notify listeners.
 */
using System;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;


namespace FenviDor.Hmi.DeviceTag.SuperConImport
{
    /// <summary>
    /// SuperConImportListInfo
    /// </summary>
    public class SuperConImportListInfo : XmlModelBase<SuperConImportListInfo>
    {
        /// <summary>
        /// Id属性；
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            // LoadProperty stores the value directly, skipping rules and notification.
            set { LoadProperty(IdProperty, value); }
        }

        /// <summary>
        /// FileName属性；
        /// </summary>
        public static readonly PropertyInfo<string> FileNameProperty = RegisterProperty<string>(c => c.FileName);
        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { LoadProperty(FileNameProperty, value); }
        }

        /// <summary>
        /// FilePath属性；
        /// </summary>
        public static readonly PropertyInfo<string> FilePathProperty = RegisterProperty<string>(c => c.FilePath);
        public string FilePath
        {
            get { return GetProperty(FilePathProperty); }
            set { LoadProperty(FilePathProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            // Unlike the other setters, this goes through SetProperty, so a change is reported to
            // bindings.
            set { SetProperty(IsSelectedProperty, value); }
        }
    }       
}
