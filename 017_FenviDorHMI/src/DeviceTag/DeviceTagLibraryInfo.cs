/*
 * Top-level wrapper for a device tag library. Load stores the DeviceTagLibraryData and builds its
 * Categorys list, which in turn loads every category and its tags, so one call fills the whole
 * object graph. Valid raises a change notification for IsValid and then returns its current value.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagLibraryInfo : DataModelBase<DeviceTagLibraryInfo, DeviceTagLibraryData>
    {
        #region Fields

        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<DeviceTagLibraryCategoryInfoList> CategorysProperty = RegisterProperty<DeviceTagLibraryCategoryInfoList>(c => c.Categorys, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置分类
        /// </summary>
        public DeviceTagLibraryCategoryInfoList Categorys
        {
            get { return GetProperty(CategorysProperty); }
            // The setter is private, so Categorys changes only through Load.
            private set { SetProperty(CategorysProperty, value); }
        }

        #endregion

        public DeviceTagLibraryInfo([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        [NotNull]
        public DeviceTagLibraryInfo Load([NotNull]DeviceTagLibraryData data)
        {
            if (data == null) throw new ArgumentNullException("data");

            Data = data;
            using (BypassPropertyChecks)
            {
                // Replaced on every Load, and the new list shares this object's resolver.
                Categorys = new DeviceTagLibraryCategoryInfoList(_resolver).Load(data.Categorys);
            }
            return this;
        }

        public bool Valid()
        {
            // PropertyChanged is raised for IsValid before it is read, so listeners bound to it
            // re-read the value.
            OnPropertyChanged("IsValid");
            return IsValid;
        }
    }
}
