using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 字符集 NumericChar
    /// 实现NumericChar的字符集
    /// </summary>
    [DataContract(Name = Consts.FSSchema.NumericCharCharSetInfo, Namespace = DataContractConstants.Namespace)]
    public class NumericCharCharSetInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 是否使用字符集
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsEnabled, EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TotalRowCount, EmitDefaultValue = false)]
        public int TotalRowCount { get; set; }

        /// <summary>
        /// 可视行数
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ShowRowCount, EmitDefaultValue = false)]
        public int ShowRowCount { get; set; }

        /// <summary>
        /// 字符数
        /// </summary>
        [DataMember(Name = Consts.FSSchema.CharCount, EmitDefaultValue = false)]
        public int CharCount { get; set; }
        #endregion
    }
}
