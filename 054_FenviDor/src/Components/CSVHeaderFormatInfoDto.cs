using System;
using System.Runtime.Serialization;

namespace FenviDor.Components
{
    /// <summary>
    /// CSV列标题信息
    /// </summary>
    [DataContract(Name = "CSVHeaderFormatInfoDto", Namespace = DataContractConstants.Namespace)]
    public class CSVHeaderFormatInfoDto
    {
        /// <summary>
        /// 数据项唯一编号
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// CSV列所属通道
        /// </summary>
        [DataMember(Name = "ChannelId", EmitDefaultValue = false)]
        public int ChannelId { get; set; }


        /// <summary>
        /// CSV列号
        /// </summary>
        [DataMember(Name = "ColumnNumber", EmitDefaultValue = false)]
        public int ColumnNumber { get; set; }

        /// <summary>
        /// CSV列名称
        /// </summary>
        [DataMember(Name = "ColumnName", EmitDefaultValue = false)]
        public string ColumnName { get; set; }


        /// <summary>
        /// CSV列数据类型
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public string DataType { get; set; }


        /// <summary>
        /// CSV列整数部分
        /// </summary>
        [DataMember(Name = "IntergerPlace", EmitDefaultValue = false)]
        public int IntergerPlace { get; set; }


        /// <summary>
        /// CSV列小数部分
        /// </summary>
        [DataMember(Name = "DecimalPlace", EmitDefaultValue = false)]
        public int DecimalPlace { get; set; }


        /// <summary>
        /// 整数部分是否以零显示
        /// </summary>
        [DataMember(Name = "IsLeadZero", EmitDefaultValue = false)]
        public bool IsLeadZero { get; set; }





    }
}
