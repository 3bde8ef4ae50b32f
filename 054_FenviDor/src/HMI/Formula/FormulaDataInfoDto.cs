using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Encoding;
using FenviDor.Hmi.Formula;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方数据信息实体类
    /// </summary>
    [DataContract(Name = "FormulaDataInfo", Namespace = DataContractConstants.Namespace)]
    public class FormulaDataInfoDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置配方变量的Id 
        /// </summary>
        [DataMember(Name = nameof(Id), EmitDefaultValue = false, Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// 获取或设置名称
        /// </summary>
        [DataMember(Name = nameof(Name), EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置源版本号
        /// </summary>
        [DataMember(Name = nameof(Version), EmitDefaultValue = false, Order = 2)]
        public int Version { get; set; }

        /// <summary>
        /// 获取或设置多地址
        /// </summary>
        [DataMember(Name = nameof(Address), EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto Address { get; set; }

        /// <summary>
        /// 获取或设置地址名称
        /// </summary>
        [DataMember(Name = nameof(AddressName), EmitDefaultValue = false, Order = 2)]
        public string AddressName { get; set; }

        /// <summary>
        /// 获取或设置变址地址
        /// </summary>
        [DataMember(Name = nameof(IndexAddress), EmitDefaultValue = false, Order = 2)]
        public string IndexAddress { get; set; }

        /// <summary>
        /// 获取或设置地址编号
        /// </summary>
        [DataMember(Name = nameof(AdressNum), EmitDefaultValue = false)]
        public int AdressNum { get; set; }

        /// <summary>
        /// 获取或设置整数数位
        /// </summary>
        [DataMember(Name = nameof(IntergerPlace), EmitDefaultValue = false)]
        public int IntergerPlace { get; set; }

        /// <summary>
        /// 获取或设置小数数位
        /// </summary>
        [DataMember(Name = nameof(DecimalPlace), EmitDefaultValue = false)]
        public int DecimalPlace { get; set; }

        /// <summary>
        /// 获取或设置数据类型
        /// </summary>
        [DataMember(Name = nameof(DataType), EmitDefaultValue = false)]
        public DataTypeDto DataType { get; set; }

        /// <summary>
        /// 获取或设置字符长度
        /// </summary>
        [DataMember(Name = nameof(StringLength), EmitDefaultValue = false)]
        public int StringLength { get; set; }

        /// <summary>
        /// 获取或设置是否是前导零
        /// </summary>
        [DataMember(Name = nameof(IsLeadZero), EmitDefaultValue = false)]
        public bool IsLeadZero { get; set; }

        /// <summary>
        /// 获取或设置不连续个数
        /// </summary>
        [DataMember(Name = nameof(DisContinNumber), EmitDefaultValue = false)]
        public int DisContinNumber { get; set; }

        /// <summary>
        /// 获取或设置是否是录入地址
        /// </summary>
        [DataMember(Name = nameof(IsEnterAddress), EmitDefaultValue = false)]
        public bool IsEnterAddress { get; set; }

        /// <summary>
        /// 获取或设置数据最小值限值
        /// </summary>
        [DataMember(Name = nameof(MinLimit), EmitDefaultValue = false)]
        public VariableDto MinLimit { get; set; }

        /// <summary>
        /// 获取或设置数据最大值限值
        /// </summary>
        [DataMember(Name = nameof(MaxLimit), EmitDefaultValue = false)]
        public VariableDto MaxLimit { get; set; }

        /// <summary>
        /// 获取或设置录入最小值
        /// </summary>
        [DataMember(Name = nameof(InputMinValue), EmitDefaultValue = false)]
        public string InputMinValue { get; set; }

        /// <summary>
        /// 获取或设置录入最大值
        /// </summary>
        [DataMember(Name = nameof(InputMaxValue), EmitDefaultValue = false)]
        public string InputMaxValue { get; set; }

        /// <summary>
        /// 获取或设置序列号
        /// </summary>
        [DataMember(Name = nameof(SerialNumber), EmitDefaultValue = false)]
        public int SerialNumber { get; set; }

        /// <summary>
        /// 获取或设置联合关键字
        /// </summary>
        [DataMember(Name = nameof(UnionKey), EmitDefaultValue = false)]
        public string UnionKey { get; set; }

        /// <summary>
        /// 获取或设置主地址
        /// </summary>
        [DataMember(Name = nameof(MainAddress), EmitDefaultValue = false)]
        public uint MainAddress { get; set; }

        /// <summary>
        /// 获取或设置配方地址
        /// </summary>
        [DataMember(Name = nameof(RecipeAddress), EmitDefaultValue = false)]
        public string RecipeAddress { get; set; }

        /// <summary>
        /// 获取或设置工程中的多地址数量
        /// </summary>
        [DataMember(Name = nameof(AddressRawNumber), EmitDefaultValue = false)]
        public int AddressRawNumber { get; set; }

        /// <summary>
        /// 原代码编码类型
        /// PS：所有为针对iologggerWin所做的扩展
        /// </summary>
        [DataMember(Name = nameof(Encoding), EmitDefaultValue = false)]
        public EncodingDto Encoding { get; set; }

        /// <summary>
        /// 获取或设置配方路径
        /// </summary>
        [DataMember(Name = nameof(RecipePath), EmitDefaultValue = false)]
        public string RecipePath { get; set; }

        /// <summary>
        /// 配方参数布局集合
        /// </summary>
        [DataMember(Name = nameof(GroupFormulaData), EmitDefaultValue = false)]
        public List<ReciptGroupDataInfoDto> GroupFormulaData { get; set; }

        /// <summary>
        /// 是否配方组的配方参数
        /// </summary>
        [DataMember(Name = nameof(IsDataGroup), EmitDefaultValue = false)]
        public bool IsDataGroup { get; set; }

        /// <summary>
        /// 配方组长度
        /// </summary>
        [DataMember(Name = nameof(GroupLength), EmitDefaultValue = false)]
        public int GroupLength { get; set; }

        /// <summary>
        /// 编辑界面中的扩展状态
        /// </summary>
        [DataMember(Name = nameof(IsExpanded), EmitDefaultValue = false)]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// 是否配置数值上下限
        /// </summary>
        [DataMember(Name = nameof(IsNumericalLimit), EmitDefaultValue = false)]
        public bool IsNumericalLimit { get; set; }

        #endregion
    }
}
