/*
 * Wraps one tag library category record as a CSLA business object that exposes its device type and
 * a child list of tag infos. Callers construct it with a resolver and then call Load. Load stores
 * the record, copies its device type and builds the Tags list from the record's tags inside
 * BypassPropertyChecks, passing on the same resolver.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagLibraryCategoryInfo : DataModelBase<DeviceTagLibraryCategoryInfo, DeviceTagLibraryCategoryData>
    {
        #region Fields

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// The registered name comes from the DeviceType lambda, not from this field's plural name;
        /// both accessors go through this field.
        /// </summary>
        public static readonly PropertyInfo<HmiDeviceType> DeviceTypesProperty = RegisterProperty<HmiDeviceType>(c => c.DeviceType);

        /// <summary>
        /// 获取或设置设备类型
        /// </summary>
        public HmiDeviceType DeviceType
        {
            get { return GetProperty(DeviceTypesProperty); }
            set { SetProperty(DeviceTypesProperty, value); }
        }

        /// <summary>
        /// Registered as a Child relationship, so CSLA treats the tag list as part of this object's
        /// graph.
        /// </summary>
        public static readonly PropertyInfo<DeviceTagInfoList> TagsProperty = RegisterProperty<DeviceTagInfoList>(c => c.Tags, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置点一级标签集合
        /// </summary>
        public DeviceTagInfoList Tags
        {
            get { return GetProperty(TagsProperty); }
            set { SetProperty(TagsProperty, value); }
        }

        #endregion

        public DeviceTagLibraryCategoryInfo([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        [NotNull]
        public DeviceTagLibraryCategoryInfo Load([NotNull]DeviceTagLibraryCategoryData data)
        {
            if (data == null) throw new ArgumentNullException("data");

            Data = data;
            using (BypassPropertyChecks)
            {
                DeviceType = data.DeviceType;

                // Each Load builds a new list, replacing any earlier one, and gives it this
                // object's resolver.
                Tags = new DeviceTagInfoList(_resolver).Load(data.Tags);
            }
            // Returning this lets callers chain construction and loading, as the category list
            // does.
            return this;
        }
    }
}
