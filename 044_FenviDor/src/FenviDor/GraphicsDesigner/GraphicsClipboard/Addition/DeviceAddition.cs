/*
 * Records the devices that copied graphics refer to, so that on paste a device id can be mapped
 * back to the device type and PLC id it had when copying began. The constructors chain from four
 * arguments to two to one, so the local-id check always runs first. GetDeviceType checks the local
 * id, then the recipe id, then the type dictionary. GetPlcId reads only the register dictionary
 * and falls back to a fixed value.
 */
namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;
    using System.Collections.Generic;
    using Torvoto;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Services;

    /// <summary>
    /// 将要拷贝的元件所需要的设备
    /// </summary>
    [Serializable]
    public partial class DeviceAddition : IDeviceAddition
    {
        /// <summary>
        /// 当前项目(Designer)的本地设备
        /// </summary>
        public Guid LocalDeviceId { get; private set; }

        /// <summary>
        /// 当前配方DeviceId
        /// </summary>
        public Guid RecipeDeviceId { get; private set; }

        /// <summary>
        /// 通讯口配置字典key为DeviceId，value为DeviceType
        /// </summary>
        public IDictionary<Guid, DeviceType> DeviceTypeDic { get; private set; }

        /// <summary>
        /// 通讯口配置中的plcid（目前只有pcc有,proxy所在目标端会增加unpcc的plc id）
        /// </summary>
        public IDictionary<Guid, int> DeviceRegisterDic { get; private set; }

        /// <summary>
        /// 初始化<see cref="DeviceAddition"/>类的新实例
        /// </summary>
        /// <param name="localDeviceId">当前项目(Designer)的本地设备</param>
        public DeviceAddition(Guid localDeviceId)
        {
            // Every constructor chains through here, so no instance is ever built with an empty
            // local device id.
            if (localDeviceId.IsEmpty())
                throw new ArgumentException(@"localDeviceId can not be empty.", "localDeviceId");

            this.LocalDeviceId = localDeviceId;
        }

        /// <summary>
        /// 初始化<see cref="DeviceAddition"/>类的新实例
        /// </summary>
        /// <param name="localDeviceId">当前项目(Designer)的本地设备</param>
        /// <param name="recipeDeviceId">当前配方</param>
        public DeviceAddition(Guid localDeviceId, Guid recipeDeviceId)
            : this(localDeviceId)
        {
            // With the single-argument constructor, RecipeDeviceId keeps its default value and
            // both dictionaries stay null.
            this.RecipeDeviceId = recipeDeviceId;
        }

        /// <summary>
        /// 初始化<see cref="DeviceAddition"/>类的新实例
        /// </summary>
        /// <param name="localDeviceId">当前项目(Designer)的本地设备</param>
        /// <param name="recipeDeviceId">当前配方</param>
        /// <param name="deviceTypeDic">通讯口配置字典key为DeviceId，value为DeviceType</param>
        /// <param name="deviceRegisterDic">通讯口配置中的plcid（目前只有pcc有,proxy所在目标端会增加unpcc的plc id）</param>
        public DeviceAddition(Guid localDeviceId, Guid recipeDeviceId, IDictionary<Guid, DeviceType> deviceTypeDic, IDictionary<Guid, int> deviceRegisterDic)
            : this(localDeviceId, recipeDeviceId)
        {
            if (deviceTypeDic == null)
                throw new ArgumentNullException("deviceTypeDic");

            this.DeviceTypeDic = deviceTypeDic;
            // Both dictionaries are stored by reference, so later changes made through the
            // caller's instances show up in lookups here.
            this.DeviceRegisterDic = deviceRegisterDic;
        }

        /// <summary>
        /// 获取开始拷贝时的DeviceType用于根据拷贝时的设备获取正确的寄存器（当切换为其他设备时的变更）
        /// </summary>
        /// <param name="deviceId">所查找的deviceId</param>
        /// <returns>拷贝开始时的设备类型</returns>
        public DeviceType GetDeviceType(Guid deviceId)
        {
            if (deviceId.IsEmpty())
                throw new ArgumentException(@"deviceId can not be empty.", "deviceId");

            // Local and recipe ids are matched before the dictionary, so they always give Local
            // and Recipe even if the dictionary lists them.
            if (deviceId == this.LocalDeviceId)
                return DeviceType.Local;

            if (deviceId == this.RecipeDeviceId)
                return DeviceType.Recipe;

            DeviceType deviceType;
            // A device that is neither local nor recipe gets the type recorded at copy time. For
            // example, an id mapped to a PLC type in DeviceTypeDic returns that type even if the
            // project has since switched devices.
            if (this.DeviceTypeDic.TryGetValue(deviceId, out deviceType))
                return deviceType;

            // An id that matches none of the three sources ends in DeviceNotFoundException, with
            // its message built from a resource reference.
            throw new
                DeviceNotFoundException(Fs.StringParser.Parse("${res:FenviDor.GraphicsDesigner.Paste}"));
        }

        /// <summary>
        /// Returns the PLC id stored for the device, or 254 when DeviceRegisterDic has no entry.
        /// Unlike GetDeviceType, it does not reject empty ids and gives local or recipe ids no
        /// special case.
        /// </summary>
        public int GetPlcId(Guid deviceId)
        {
            int plcId;
            if (this.DeviceRegisterDic.TryGetValue(deviceId, out plcId))
            {
                return plcId;
            }

            return 254;
        }
    }
}
