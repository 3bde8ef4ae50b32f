/*
 * Holds context stored with copied graphics so device references and language settings can be
 * resolved again later. DeviceAddition maps a device id to a DeviceType and a register number.
 * LanguageConfigurationAddition captures the project's language configurations. DesignerAddition
 * carries a file name. Every class is marked Serializable, so instances can be serialized together
 * with the copied data.
 */
namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Torvoto.Core;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Project;

    [Serializable]
    public class DesignerAddition
    {
        public string FileName { get; set; }

        public DesignerAddition() { }
    }

    /// <summary>
    /// Device相关的附加属性类
    /// </summary>
    [Serializable]
    public partial class DeviceAddition : IDeviceAddition
    {
        /// <summary>
        /// 当前Device的ID
        /// </summary>
        public Guid LocalDeviceId { get; private set; }

        public Guid RecipeDeviceId { get; private set; }

        /// <summary>
        /// device type dictionary, key is deviceId, value is device type
        /// </summary>
        public IDictionary<Guid, DeviceType> DeviceTypeDic { get; private set; }

        public IDictionary<Guid, int> DeviceRegisterDic { get; private set; }

        /// <summary>
        /// Sets only LocalDeviceId. RecipeDeviceId stays Guid.Empty and both dictionaries stay
        /// null, so GetPlcId returns 254 for every id.
        /// </summary>
        public DeviceAddition(Guid localDeviceId)
        {
            if (localDeviceId.IsEmpty())
            {
                throw new ArgumentException("localDeviceId can not be empty.", "localDeviceId");
            }

            LocalDeviceId = localDeviceId;
        }

        /// <summary>
        /// deviceTypeDic is required, but deviceRegisterDic may be null because GetPlcId checks for
        /// null before looking anything up.
        /// </summary>
        public DeviceAddition(Guid localDeviceId, Guid recipeDeviceId, IDictionary<Guid, DeviceType> deviceTypeDic, IDictionary<Guid, int> deviceRegisterDic)
            : this(localDeviceId, recipeDeviceId)
        {
            if (deviceTypeDic == null)
            {
                throw new ArgumentNullException("deviceTypeDic");
            }

            this.DeviceTypeDic = deviceTypeDic;
            this.DeviceRegisterDic = deviceRegisterDic;
        }

        /// <summary>
        /// Get deivce type according to device id.
        /// </summary>
        public DeviceType GetDeviceType(Guid deviceId)
        {
            if (deviceId.IsEmpty())
            {
                throw new ArgumentException("deviceId can not be empty.", "deviceId");
            }

            DeviceType deviceType;

            // The lookup order is local id, then recipe id, then the dictionary. A dictionary
            // entry for either of the first two ids is never reached: passing LocalDeviceId
            // returns Default even if DeviceTypeDic maps it to another type.
            if (deviceId == this.LocalDeviceId)
            {
                return DeviceType.Default;
            }

            if (deviceId == this.RecipeDeviceId)
            {
                return DeviceType.Recipe;
            }

            if (this.DeviceTypeDic.TryGetValue(deviceId, out deviceType))
            {
                return deviceType;
            }

            // An id that matches none of the three sources ends here, with a message taken from a
            // localized resource through the string parser.
            throw new DeviceNotFoundException(Services.Fs.StringParser.Parse("${res:FenviDor.GraphicsDesigner.Paste}"));
        }

        /// <summary>
        /// 获取PlcId
        /// </summary>
        public int GetPlcId(Guid deviceId)
        {
            int plcId;
            // Falls back to 0xff - 1 (254) both when no register dictionary was supplied and when
            // the id has no entry. Unlike GetDeviceType, it does not reject an empty id.
            if (this.DeviceRegisterDic != null && this.DeviceRegisterDic.TryGetValue(deviceId, out plcId))
            {
                return plcId;
            }

            return 0xff - 1;
        }
    }

    [Serializable]
    public class LanguageConfigurationAddition : ILanguageConfigurationAddition
    {
        public IEnumerable<ILanguageConfigItem> Configurations { get; private set; }

        public LanguageConfigurationAddition(IHmiProject projectContext)
        {
            // Reads the configurations from the project's language configuration service and
            // passes them through AsSerializable, so the stored sequence can be serialized with
            // the rest of the instance.
            this.Configurations = projectContext.Services.LanguageConfigurationService.Configurations.AsSerializable();
        }
    }
}
