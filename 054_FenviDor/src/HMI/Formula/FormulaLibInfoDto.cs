using System.Runtime.Serialization;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 配方库(集合)实体类
    /// </summary>
    [DataContract(Name = "FormulaLibInfo", Namespace = DataContractConstants.Namespace)]
    public class FormulaLibInfoDto 
    {
        #region Properties

        /// <summary>
        /// 获取或设置下一个Index值
        /// </summary>
        [DataMember(Name = nameof(NextIndex), EmitDefaultValue = false)]
        public int NextIndex { get; set; }
        #endregion
    }
}
