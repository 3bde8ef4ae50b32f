/*
 * Holds the data sampling settings as a data contract that the DataContractSerializer reads and
 * writes: the addresses sampled, pause and clear control, the sampling cycle, the trigger
 * condition, history saving and CSV header layout. Every member sets EmitDefaultValue to false, so
 * false flags, zero numbers such as a DataSampleCycle of 0, Guid.Empty and null references are
 * left out of the output and come back as those same defaults when read. Members without an Order
 * are written first, then those with Order 1, 2 and 6, and members sharing an Order are sorted
 * alphabetically.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Validation;

namespace FenviDor.HMI
{
    /// <summary>
    /// The Name and Namespace here fix the element name and namespace on the wire, so the class can
    /// be renamed freely, but changing either value stops stored data from being read back into
    /// this type.
    /// </summary>
    [DataContract( Name = "DataSamplePropertyInfo", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class DataSamplePropertyInfoDto
    {

        /// <summary>
        /// A null or unset description is not written, and a stored file without it reads back as
        /// null.
        /// </summary>
        [DataMember( Name = "Description", EmitDefaultValue = false )]
        public string Description { get; set; }

        /// <summary>
        /// 数据采样起始寄存器地址
        /// </summary>
        [DataMember( Name = "StartingAddress", EmitDefaultValue = false )]
        public AddressInfoDto StartingAddress { get; set; }

        /// <summary>
        /// 数据采样结束智能寄存器地址
        /// </summary>
         [DataMember( Name = "WordSmartAddress", EmitDefaultValue = false )]
        public AddressInfoDto WordSmartAddress { get; set; }

        /// <summary>
        /// 数据采样结束智能寄存器地址(指定起始位并指定长度创建智能寄存器)
        /// </summary>
         [DataMember( Name = "BitSmartAddress", EmitDefaultValue = false )]
        public AddressInfoDto BitSmartAddress { get; set; }

        #region 控制方式

        /// <summary>
        /// 暂停控制判断
        /// </summary>
        [DataMember( Name = "IsPauseControl", EmitDefaultValue = false )]
        public bool IsPauseControl { get; set; }

        /// <summary>
        ///清除控制判断
        /// </summary>
        [DataMember( Name = "IsClearControl", EmitDefaultValue = false )]
        public bool IsClearControl { get; set; }

        /// <summary>
        /// 控制采样地址判断
        /// </summary>
        [DataMember( Name = "PauseAddress", EmitDefaultValue = false )]
        public AddressInfoDto PauseAddress { get; set; }

        /// <summary>
        /// As with the other addresses, a null ClearAddress is omitted rather than written as an
        /// empty element, so callers reading a file must expect null here.
        /// </summary>
        [DataMember( Name = "ClearAddress", EmitDefaultValue = false )]
        public AddressInfoDto ClearAddress { get; set; }

        /// <summary>
        /// 窗口打开时数据自动采样
        /// </summary>
        [DataMember( Name = "IsValidOnOpenWindow", EmitDefaultValue = false )]
        public bool IsValidOnOpenWindow { get; set; }

        /// <summary>
        /// An unset id equals Guid.Empty, which is not emitted; after a round trip a missing id
        /// therefore reads back as Guid.Empty, not as null.
        /// </summary>
        [DataMember( Name = "EffectiveWindowsId", EmitDefaultValue = false )]
        public Guid EffectiveWindowsId { get; set; }

        #endregion 控制方式


        #region 数据采样周期

        /// <summary>
        /// 数据采样周期模式
        /// 固定、动态
        /// 数据采样周期间隔模式列表："固定","动态"
        /// </summary>
        [DataMember( Name = "DataSampleMode", EmitDefaultValue = false )]
        public DataSampleModeDto DataSampleMode { get; set; }

        /// <summary>
        /// 数据采样周期
        /// </summary>
        [DataMember( Name = "DataSampleCycle", EmitDefaultValue = false )]
        public UInt32 DataSampleCycle { get; set; }

        /// <summary>
        /// 数据采样周期单位
        /// </summary>
        [DataMember( Name = "DataSampleUnit", EmitDefaultValue = false )]
        public DataSampleUnitDto DataSampleUnit { get; set; }

        #endregion 数据采样周期


        #region 触发条件

        /// <summary>
        /// Left out entirely when null, so a deserialized instance can have no trigger condition
        /// object at all.
        /// </summary>
        [DataMember( Name = "TriggerConditionInfo", EmitDefaultValue = false)]
        public TriggerConditionInfoDto TriggerConditionInfo { get; set; }

        #endregion 触发条件

        /// <summary>
        /// 历史数据保存设置
        /// </summary>
         [DataMember( Name = "HistoryDataSaveInfo", EmitDefaultValue = false)]
        public HistoryDataSaveInfoDto HistoryDataSaveInfo { get; set; }

        /// <summary>
        /// 是否使用串口地址
        /// </summary>
        [DataMember( Name = "UseSerialAddress", EmitDefaultValue = false, Order = 1)]
        public bool UseSerialAddress { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        [DataMember( Name = "Version", EmitDefaultValue = false, Order = 1 )]
        public int Version { get; set; }

        /// <summary>
        /// 是否强制编译
        /// </summary>
        [DataMember( Name = "IsForceBuild", EmitDefaultValue = false, Order = 2 )]
        public bool IsForceBuild { get; set; }

        /// <summary>
        /// CSVV 客制化表头信息      
        /// </summary>
        [DataMember( Name = "CSVVHeaderFormatInfos", EmitDefaultValue = false, Order = 6)]
        public CustomizeHeaderInfoDto CSVVHeaderFormatInfos { get; set; }

 
    }
}
