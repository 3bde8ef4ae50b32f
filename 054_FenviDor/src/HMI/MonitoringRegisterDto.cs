using System.Runtime.Serialization;
using FenviDor.Models;
using FenviDor.Models.HMI;


namespace FenviDor.HMI
{
    /// <summary>
    /// 监控寄存器
    /// </summary>
    [DataContract(Name = "MonitoringRegister", Namespace = DataContractConstants.Namespace)]
    public class MonitoringRegisterDto
    {
        /// <summary>
        /// 编号【检查引用】
        /// </summary>
        [DataMember(Name = "ID", EmitDefaultValue = false)]
        public int ID { get; set; }

        /// <summary>
        ///  别名
        /// </summary>
        [DataMember(Name = "Alias", EmitDefaultValue = false)]
        public string Alias { get; set; }

        /// <summary>
        /// 寄存器地址
        /// </summary>
        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public AddressInfoDto Address { get; set; }

        /// <summary>
        /// 整数位数
        /// </summary>
        [DataMember(Name = "IntegerNumber", EmitDefaultValue = false)]
        public int IntegerNumber { get; set; }

        /// <summary>
        /// 小数位数
        /// </summary>
        [DataMember(Name = "DecimalNumber", EmitDefaultValue = false)]
        public int DecimalNumber { get; set; }
    }
}
