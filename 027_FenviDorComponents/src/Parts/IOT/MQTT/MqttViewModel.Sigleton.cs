/*
 * Selects the active MQTT connection configuration and loads the time-format and combination-type
 * lookup lists from the data layer. RestoreInitial sets ConnectionConfigNormal from
 * Model.ConfigureConnection, matching the Id in a saved JSON DTO or else taking the last entry.
 * Each loader builds a new collection from its DataTable, so calling it again drops the earlier
 * items.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.IotMqtt;
using Newtonsoft.Json;
using ICSharpCode.SharpDevelop;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel
    {
        /// <summary>
        /// 恢复初始值
        /// </summary>
        /// <param name="formulaNormalInfoJson"></param>
        private void RestoreInitial(String formulaNormalInfoJson)
        {
            if (!string.IsNullOrEmpty(formulaNormalInfoJson))
            {
                ConfigureConnectionDto formulaNormalDto = new ConfigureConnectionDto();
                formulaNormalDto = JsonConvert.DeserializeObject<ConfigureConnectionDto>(formulaNormalInfoJson);
                // FindIndex compares only Id; when no entry matches and the index is -1, the last
                // entry in the list is selected instead.
                int index = Model.ConfigureConnection.FindIndex(x => x.Id == formulaNormalDto.Id);
                if (index == -1)
                    ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                else
                    ConnectionConfigNormal = Model.ConfigureConnection[index];
            }
            else
            {
                // With no saved JSON and an empty list, ConnectionConfigNormal keeps its current
                // value.
                if (Model.ConfigureConnection.Count > 0)
                {
                    ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                    NotifyOfPropertyChange(() => ConnectionConfigNormal);
                }
            }
        }

        private ObservableCollection<TimeFormatInfo> TimeFormatInfoCollection { get; set; }

        private ObservableCollection<CombinationTypeInfo> CombinationTypeDatas { get; set; }

        private void GetTimeFormatInit()
        {
            var resultDataTable = IotMqttDAL.GetMqttTimeFormatInfo();
            // A new collection is assigned before the loop, so a throwing row leaves it holding
            // only the rows added before that one.
            TimeFormatInfoCollection = new ObservableCollection<TimeFormatInfo>();
            foreach (DataRow row in resultDataTable.Rows)
            {
                var timeFormat = TimeFormatInfo.CreateAsChild();
                // TimeId goes through the cell's text, so non-numeric or empty text throws
                // FormatException.
                timeFormat.TimeId = Convert.ToInt32(row["TimeId"].ToString());
                // Guid.Parse throws on text that is not a valid GUID.
                timeFormat.Id = Guid.Parse(row["Id"].ToString());
                timeFormat.Name = row["Name"].ToString();
                timeFormat.TimeFormat = row["TimeFormat"].ToString();
                // Only the exact text "UTC" maps to UTC; any other value, including an empty one,
                // is treated as the Shanghai zone.
                if (row["TimeZone"].ToString() == "UTC")
                    timeFormat.TimeZone = TimeZoneType.UTC;
                else
                    timeFormat.TimeZone = TimeZoneType.Shanghai;
                timeFormat.Describe = row["Describe"].ToString();
                // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case, so
                // text such as "1" throws FormatException.
                timeFormat.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());

                TimeFormatInfoCollection.Add(timeFormat);
            }
        }

        private void GetCombinationTypeInit()
        {
            var resultDataTable = IotMqttDAL.GetBinationType(0);
            CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
            foreach (DataRow row in resultDataTable.Rows)
            {
                var combination = CombinationTypeInfo.CreateAsChild();
                // Unlike TimeFormatInfo, whose Id is a Guid, this Id is an integer parsed from the
                // cell's text.
                combination.Id = Convert.ToInt32(row["Id"].ToString());
                combination.Name = row["Name"].ToString();
                combination.Describe = row["Describe"].ToString();
                combination.Format = row["Format"].ToString();
                combination.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());

                CombinationTypeDatas.Add(combination);
            }
        }
    }
}
