/*
 * Serializable data shapes for system registers: a group with a name, a description and a list of
 * register models; a register model with id, address and width fields; and an item model with
 * Lang, name and description. All members are plain settable properties with no logic.
 */
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Device.Configurations
{
    [Serializable]
    public class SystemRegisterGroupModel : ModelBaseModel
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// There is no initializer, so this list is null until it is assigned.
        /// </summary>
        public List<SystemRegisterModel> SystemRegisterInfos { get; set; }
    }

    [Serializable]
    public class SystemRegisterItemModel : ModelBaseModel
    {
        public string Lang { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    [Serializable]
    public class SystemRegisterModel : ModelBaseModel
    {
        public UInt32 RealRegId { get; set; }

        public UInt32 RegId { get; set; }

        public UInt32 MainAddress { get; set; }

        public UInt32 SubAddress { get; set; }

        public AddressTypeDto AddressWidth { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
