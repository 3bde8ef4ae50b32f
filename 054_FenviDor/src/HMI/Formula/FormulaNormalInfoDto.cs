using System.Runtime.Serialization;
using FenviDor.Components.Common.GuiExport;
using FenviDor.Components.Common.GuiImport;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 普通信息实体类。
    /// <para>
    /// 为方便与 <see cref="TAB_IOLoggerPro.CUnrealizedAdressVariablesExchangeServer"/> 交互而添加了 <see cref="WordAddressRange"/>、 
    /// <see cref="BitAddressRange"/>、<see cref="CurrentFormulaReg"/> 三个属性。
    /// </para>
    /// </summary>
    [DataContract(Name = "FormulaNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class FormulaNormalInfoDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置名称
        /// </summary>
        [DataMember(Name = nameof(Name), EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置参数区字节长度
        /// </summary>
        [DataMember(Name = nameof(FormulaLength), EmitDefaultValue = false)]
        public int FormulaLength { get; set; }

        /// <summary>
        /// 获取或设置参数所占的字寄存器的范围 (v 1.0.11.8398, IOLoggerWin 1.0.0.18 [16012])
        /// </summary>
        [DataMember(Name = nameof(WordAddressRangeId), EmitDefaultValue = false)]
        public uint WordAddressRangeId { get; set; }

        /// <summary>
        /// 获取或设置数据库中参数所占的字寄存器的范围，表示方式（1000-2000）
        /// </summary>
        [System.Obsolete]
        [DataMember(Name = "WordAddressRange", EmitDefaultValue = false)]
        public string WordAddressRange { get; set; }

        /// <summary>
        /// 获取或设置参数所占的位寄存器的范围 (v 1.0.11.8398, IOLoggerWin 1.0.0.18 [16012])
        /// </summary>
        [DataMember(Name = nameof(BitAddressRangeId), EmitDefaultValue = false)]
        public uint BitAddressRangeId { get; set; }

        /// <summary>
        /// 获取或设置数据库中参数所占的位寄存器的范围，表示方式（1000-2000）
        /// </summary>
        [DataMember(Name = "BitAddressRange", EmitDefaultValue = false)]
        [System.Obsolete]
        public string BitAddressRange { get; set; }

        /// <summary>
        /// 获取或设置当前使用的配方区域寄存器的中地址 (v 1.0.11.8398, IOLoggerWin 1.0.0.18 [16012])
        /// </summary>
        [DataMember(Name = nameof(CurrentFormulaRegId), EmitDefaultValue = false)]
        public uint CurrentFormulaRegId { get; set; }

        /// <summary>
        /// 获取或设置当前使用的配方区域寄存器的中地址
        /// </summary>
        [DataMember(Name = "CurrentFormulaReg", EmitDefaultValue = false)]
        [System.Obsolete]
        public string CurrentFormulaReg { get; set; }

        /// <summary>
        /// 获取或设置是否使用外部地址
        /// </summary>
        [DataMember(Name = nameof(IsUseExternalAddress), EmitDefaultValue = false)]
        public bool IsUseExternalAddress { get; set; }

        /// <summary>
        /// 获取或设置外部地址
        /// </summary>
        [DataMember(Name = nameof(ExternalAddress), EmitDefaultValue = false)]
        public AddressInfoDto ExternalAddress { get; set; }

        /// <summary>
        /// 获取或设置是否使用当前地址
        /// </summary>
        [DataMember(Name = nameof(IsClearCurrentFormulaAddress), EmitDefaultValue = false)]
        public bool IsClearCurrentFormulaAddress { get; set; }

        /// <summary>
        /// 获取或设置当前配方清除位地址
        /// </summary>
        [DataMember(Name = nameof(CurrentFormulaAddress), EmitDefaultValue = false)]
        public AddressInfoDto CurrentFormulaAddress { get; set; }

        /// <summary>
        /// 获取或设置是否使用所有配方伴随指令清除位地址 
        /// </summary>
        [DataMember(Name = nameof(IsClearAllFormulaAddress), EmitDefaultValue = false)]
        public bool IsClearAllFormulaAddress { get; set; }

        /// <summary>
        /// 获取或设置所有配方伴随指令清除位地址 原名：AllFormula
        /// </summary>
        [DataMember(Name = nameof(AllFormulaAddress), EmitDefaultValue = false)]
        public AddressInfoDto AllFormulaAddress { get; set; }

        /// <summary>
        /// 获取或设置配方组数量
        /// </summary>
        [DataMember(Name = nameof(GroupCount), EmitDefaultValue = false, Order = 1)]
        public int GroupCount { get; set; }

        /// <summary>
        /// 获取或设置源版本号
        /// </summary>
        [DataMember(Name = nameof(Version), EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 获取或设置是否使用操作地址
        /// </summary>
        [DataMember(Name = nameof(IsUseOperationAddress), EmitDefaultValue = false, Order = 2)]
        public bool IsUseOperationAddress { get; set; }

        /// <summary>
        /// 获取或设置操作地址
        /// </summary>
        [DataMember(Name = nameof(OperationAddress), EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto OperationAddress { get; set; }

        /// <summary>
        /// 获取或设置是否是配方
        /// </summary>
        [DataMember(Name = nameof(IsRecipe), EmitDefaultValue = false, Order = 2)]
        public bool IsRecipe { get; set; }

        /// <summary>
        /// 获取或设置状态地址
        /// </summary>
        [DataMember(Name = nameof(StatusAddress), EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto StatusAddress { get; set; }

        /// <summary>
        /// 获取或设置是否使用状态地址
        /// </summary>
        [DataMember(Name = nameof(IsUseStatusAddress), EmitDefaultValue = false, Order = 2)]
        public bool IsUseStatusAddress { get; set; }

        /// <summary>
        /// 获取或设置是否启用Csv
        /// </summary>
        [DataMember(Name = nameof(IsEnableCsv), EmitDefaultValue = false, Order = 2)]
        public bool IsEnableCsv { get; set; }

        /// <summary>
        /// 配方清楚控制I/O列表导出
        /// </summary>
        [DataMember(Name = nameof(GuiExport), EmitDefaultValue = false)]
        public GuiExportDto GuiExport { get; set; }

        /// <summary>
        /// 配方清楚控制I/O列表导入
        /// </summary>
        [DataMember(Name = nameof(GuiImport), EmitDefaultValue = false)]
        public GuiImportDto GuiImport { get; set; }

        #endregion
    }
}
