using System;
using FenviDor.Components.Parts.IOT.MQTT.Common;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// Plain per-variable message record with no validation.
    /// </summary>
    public class IotPublishMessage
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 二进制类型[当数据类型为文本字符串或二进制时将会有的属性]
        /// </summary>
        public int BinationTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是常规或数据子数据      PublishConfigType.0：不是子数据，父数据  1：常规子数据 2：数组子数据
        /// </summary>
        public int PubSub
        {
            // Per its comment: 0 marks a parent entry, 1 a regular child, and 2 an array child.
            get;
            set;
        }       
    }
}
