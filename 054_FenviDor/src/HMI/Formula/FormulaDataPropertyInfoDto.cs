using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方数据实体类
    /// </summary>
    [DataContract(Name = "FormulaDataPropertyInfo", Namespace = DataContractConstants.Namespace)]
    public class FormulaDataPropertyInfoDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置源版本号
        /// </summary>
        [DataMember(Name = nameof(Version), EmitDefaultValue = false)]
        public Int32 Version { get; set; }

        /// <summary>
        /// 获取或设置配方数据集合
        /// </summary>
        [DataMember(Name = nameof(FormulaDataInfos), EmitDefaultValue = false)]
        public List<FormulaDataInfoDto> FormulaDataInfos { get; set; }

        /// <summary>
        /// 获取或设置配方名称
        /// </summary>
        [DataMember(Name = nameof(FormulaName), EmitDefaultValue = false)]
        public string FormulaName { get; set; }

        /// <summary>
        /// 获取或设置是否是配方
        /// </summary>
        [DataMember(Name = nameof(IsRecipe), EmitDefaultValue = false, Order = 2)]
        public bool IsRecipe { get; set; }

        /// <summary>
        /// 获取或设置是否使用旧的数据可见性(老的工程中存在自定义窗口幅面大小的情况下出现的记录XML中不存在该关键字的情况，没有该关键字时将该值设置为false)
        /// </summary>
        [DataMember(Name = nameof(OldDataVisiblity), EmitDefaultValue = false, Order = 2)]
        public bool OldDataVisiblity { get; set; }

        /// <summary>
        /// 获取或设置不连续个数
        /// </summary>
        [DataMember(Name = nameof(DisContinNumber), EmitDefaultValue = false, Order = 2)]
        public int DisContinNumber { get; set; }

        /// <summary>
        /// 获取或设置操作地址
        /// 只用于单配方/独立配方中
        /// </summary>
        [DataMember(Name = nameof(CommandOperationAddress), EmitDefaultValue = false)]
        public AddressInfoDto CommandOperationAddress { get; set; }

        /// <summary>
        /// 获取或设置是否在HMI主机中选择配方名称
        /// 只用于单配方/独立配方中
        /// </summary>
        [DataMember(Name = nameof(IsSetRecipeName), EmitDefaultValue = false)]
        public bool IsSetRecipeName { get; set; }

        /// <summary>
        /// 是否能开启开机初始化
        /// </summary>
        [DataMember(Name = nameof(IsInitEnabled), EmitDefaultValue = false)]
        public bool IsInitEnabled { get; set; }

        /// <summary>
        /// 初始化验证结果
        /// </summary>
        [DataMember(Name = nameof(InitValidation), EmitDefaultValue = false)]
        public Tuple<bool, string> InitValidation { get; set; }

        #endregion
    }
}
