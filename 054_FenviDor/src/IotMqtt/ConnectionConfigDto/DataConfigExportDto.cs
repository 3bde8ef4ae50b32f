using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using System.Collections.Generic;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// Groups the data configurations that belong to one connection.
    /// </summary>
    public class DataConfigExportDto
    {
        public DataConfigExportDto()
        {
            // Starts with an empty list, so export code can add items without a null check.
            DataConfig = new List<DataConfigAttributeDatatDto>();
        }

        /// <summary>
        /// connection ID
        /// </summary>
        public int ConnId { get; set; }
        /// <summary>
        /// all the data configuration
        /// </summary>
        public List<DataConfigAttributeDatatDto> DataConfig { get; set; }
    }

    /// <summary>
    /// One data configuration with its base settings, combination types, publish topic and
    /// subscribe topic.
    /// </summary>
    public class DataConfigAttributeDatatDto
    {
        public DataConfigAttributeDatatDto()
        {
            // Every part is built up front, so consumers can dereference any section without null
            // checks unless an import sets it to null.
            ConfigNormal = new DataConfigureNormalDto();
            CombinationType = new List<CombinationTypeDto>();
            Publish = new PublishModel();
            Subscribe = new SubscribeModel();
        }

        /// <summary>
        /// primary key
        /// </summary>
        public int NormalId { get; set; }
        /// <summary>
        /// data configuration basic define
        /// </summary>
        public DataConfigureNormalDto ConfigNormal { get; set; }
        /// <summary>
        /// combination define
        /// </summary>
        public List<CombinationTypeDto> CombinationType { get; set; }
        /// <summary>
        /// publish topic
        /// </summary>
        public PublishModel Publish { get; set; }
        /// <summary>
        /// subscribe topic
        /// </summary>
        public SubscribeModel Subscribe { get; set; }
    }
}
