using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using System;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// The root object for export and import; every section starts non-null, so an import that
    /// lacks a section keeps an empty default.
    /// </summary>
    public class MqttInfoExport
    {
        /// <summary>
        /// primary key
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Guid,  primary key
        /// </summary>
        public Guid ConfigId { get; set; }
        /// <summary>
        /// connection basic configuration
        /// </summary>
        public ConnectionConfigNormalDto ConnectionConfigNormal { get; set; } = new ConnectionConfigNormalDto();
        /// <summary>
        /// connection basic time format configuration
        /// </summary>
        public ConnectionConfigTimeFormatDto ConnectionConfigTimeFormat { get; set; } = new ConnectionConfigTimeFormatDto();
        /// <summary>
        /// connection basic data configuration
        /// </summary>
        public DataConfigExportDto ConnectionConfigData { get; set; } = new DataConfigExportDto();
    }
}
