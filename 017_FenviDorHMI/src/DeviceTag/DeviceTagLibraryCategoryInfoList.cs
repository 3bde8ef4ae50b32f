/*
 * Turns a list of category records into a list of category infos and answers whether a device type
 * already has a category. Load stores the source list, then resolves and loads one info per record
 * and adds them in source order inside SuppressSyncData.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;
using System.Linq;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagLibraryCategoryInfoList : DataModelListBase<DeviceTagLibraryCategoryInfoList, DeviceTagLibraryCategoryInfo, DeviceTagLibraryCategoryDataList>
    {
        #region Fields

        private readonly IDependencyResolver _resolver;

        #endregion

        public DeviceTagLibraryCategoryInfoList([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        [NotNull]
        public DeviceTagLibraryCategoryInfoList Load([NotNull]DeviceTagLibraryCategoryDataList data)
        {
            if (data == null) throw new ArgumentNullException("data");

            Data = data;
            using (SuppressSyncData)
            {
                foreach (var d in data)
                {
                    // Items come from the resolver instead of new, so each one receives its own
                    // injected resolver.
                    Add(_resolver.Resolve<DeviceTagLibraryCategoryInfo>().Load(d));
                }
            }
            return this;
        }

        /// <summary>
        /// 是否已经存在指定的设备类型
        /// </summary>
        public bool IsExists(HmiDeviceType deviceType)
        {
            // Linear scan: false for an empty list, true as soon as any item matches.
            return Items.Any(t => t.DeviceType == deviceType);
        }
    }
}
