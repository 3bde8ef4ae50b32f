using System;
using System.Runtime.Serialization;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方/参数区 文件类型实体类
    /// 新增配方属性，当前文件信息，如果是配方则配方地址读取当前配方数据信息，废弃当前配方地址，当前配方地址是遗留数据
    /// </summary>
    [DataContract(Name = "FormulaInfo", Namespace = DataContractConstants.Namespace)]
    public class FormulaInfoDto : FenviDor.Model.XmlFileModelBaseDto
    {
        #region Properties

        /// <summary>
        /// 获取或设置配方ID
        /// </summary>
        [DataMember(Name = nameof(Id), EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// 获取或设置普通信息
        /// </summary>
        [DataMember(Name = nameof(NormalInfo), EmitDefaultValue = false)]
        public FormulaNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// 获取或设置配方数据信息 
        /// </summary>
        [DataMember(Name = nameof(FormulaDataInfo), EmitDefaultValue = false)]
        public FormulaDataPropertyInfoDto FormulaDataInfo { get; set; }

        /// <summary>
        /// 配方使用次数
        /// </summary>
        [DataMember(Name = nameof(ReferenceCount), EmitDefaultValue = false)]
        public int ReferenceCount { get; set; }

        /// <summary>
        /// 获取或设置索引：用于运营中心EXE排序使用，其次是UDTTemplate.xml排序。
        /// </summary>
        [DataMember(Name = nameof(Index), EmitDefaultValue = false, Order = 1)]
        public int Index { get; set; }

        /// <summary>
        /// 源版本号
        /// </summary>
        [DataMember(Name = nameof(Version), EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 是否独立配方
        /// </summary>
        [DataMember(Name = nameof(IsRecipe), EmitDefaultValue = false, Order = 1)]
        public bool IsRecipe { get; set; }

        #endregion
    }
}
