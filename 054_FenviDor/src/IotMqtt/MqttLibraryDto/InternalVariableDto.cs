using System;
using System.Runtime.Serialization;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Model;

namespace FenviDor.IotMqtt.MqttLibraryDto
{
    /// <summary>
    /// 中间变量
    /// </summary>
    [DataContract(Name = "InternalVariableDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class InternalVariableDto
    {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DataType")]
        public string DataType { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Describe")]
        public string Describe { get; set; }

        /// <summary>
        /// 函数
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "FunctionDto")]
        public FunctionTypeDto FunctionDto { get; set; }
    }
}
