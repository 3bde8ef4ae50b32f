/*
 * Loads the stored MQTT configuration from the database into a new MqttConfigCenterInfo and shows
 * it in a modal MQTT dialog. Only the first row of the config management table is used. Its
 * connections are deserialized from JSON columns, and its data configurations are numbered from 1
 * and paired with their connection's name and their publish plus subscribe variable counts. With
 * no config rows the dialog opens on the empty info. Any exception from the database, the JSON or
 * the parsing is swallowed, and then the dialog does not open.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.DAL;
using Caliburn.Micro;
using FenviDor.IotMqtt;
using FenviDor.View;
using ICSharpCode.Core;
using ConnectionConfigDto = FenviDor.IotMqtt.ConnectionConfigDto;
using DataConfigDto = FenviDor.IotMqtt.DataConfigDto;

namespace FenviDor.AddIn.Commands.StudioIot
{
    public class CreateIotMqttCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                // Created before any query, so the dialog still has an object when the database
                // holds no configuration.
                var mqttCenterInfo = MqttConfigCenterInfo.CreateAsChild();
                DataTable configMag = IotMqttDAL.GetIotMqttConfigManage();
                if (configMag.Rows.Count > 0)
                {
                    // Connections are looked up by the first config row's ConfigId; any further
                    // config rows are ignored.
                    DataTable connectionDataTable = IotMqttDAL.GetIotMqttConfigConnection(configMag.Rows[0]["ConfigId"].ToString());
                    //快速开关控制内容

                    mqttCenterInfo.IsEnableMqtt = Convert.ToBoolean(configMag.Rows[0]["IsEnableMqtt"].ToString());
                    // ConfigId is kept as a string here and parsed as a Guid for each connection,
                    // so a non-Guid value throws inside the loop and ends the whole command.
                    mqttCenterInfo.ConfigId = configMag.Rows[0]["ConfigId"].ToString();
                    if (connectionDataTable.Rows.Count > 0)
                    {
                        //加载连接信息
                        foreach (DataRow row in connectionDataTable.Rows)
                        {
                            // Id comes from the text of the Id column, so a missing or non-numeric
                            // value throws.
                            var connInfo = new ConfigureConnectionDto
                            {
                                Id = Convert.ToInt32(row["Id"].ToString()),
                                ConfigId = Guid.Parse(mqttCenterInfo.ConfigId),
                                ConnectionConfigNormalDto =
                                    JsonConvert
                                        .DeserializeObject<ConnectionConfigDto.ConnectionConfigNormalDto>(row["ConfigNormal"]
                                            .ToString()),
                                ConnectionConfigTimeFormatDto =
                                    JsonConvert
                                        .DeserializeObject<ConnectionConfigDto.ConnectionConfigTimeFormatDto>(
                                            row["ConfigTimeFormat"].ToString())
                            };
                            // Null parts are replaced with defaults so the dialog always has both
                            // sections to bind to.
                            if (connInfo.ConnectionConfigNormalDto == null)
                            {
                                connInfo.ConnectionConfigNormalDto = new ConnectionConfigDto.ConnectionConfigNormalDto();
                            }
                            if (connInfo.ConnectionConfigTimeFormatDto == null)
                            {
                                connInfo.ConnectionConfigTimeFormatDto = new ConnectionConfigDto.ConnectionConfigTimeFormatDto();
                            }
                            // Each DTO becomes a child business object, appended to the center's
                            // connection list in table order.
                            ConfigureConnectionInfo configureConnectionInfo = ConfigureConnectionInfo.FetchAsChild(connInfo);
                            mqttCenterInfo.ConfigureConnection.Add(configureConnectionInfo);
                        }

                        //查看是否有数据配置信息
                        DataTable dataTableConFigSet = IotMqttDAL.GetDataConfiguration(mqttCenterInfo.ConfigId, "");
                        // Data configurations are read for the same ConfigId with an empty second
                        // filter, and only once at least one connection exists.
                        if (dataTableConFigSet.Rows.Count > 0)
                        {
                            // index counts only rows whose connection was found, so a row with a
                            // missing connection leaves no gap. For example, rows whose
                            // connections are found, missing and found get indexes 1 and 2.
                            int index = 0;
                            foreach (DataRow row in dataTableConFigSet.Rows)
                            {
                                // Each row runs its own connection lookup by ConnectId, plus the
                                // publish and subscribe queries below.
                                DataTable connNameTable = IotMqttDAL.GetIotMqttConfigConnectionById(Convert.ToInt32(row["ConnectId"].ToString()));
                                if (connNameTable.Rows.Count > 0)
                                {
                                    var connNormal = JsonConvert
                                        .DeserializeObject<ConnectionConfigDto.ConnectionConfigNormalDto>(connNameTable.Rows[0]["ConfigNormal"]
                                            .ToString());
                                    index++;
                                    var pex = new DataConfigureDto
                                    {
                                        Id = Convert.ToInt32(row["Id"].ToString()),
                                        ConfigId = Guid.Parse(row["ConfigId"].ToString()),
                                        ConnId = Convert.ToInt32(row["ConnectId"].ToString()),
                                        DataConfigureNormalDto = JsonConvert
                                            .DeserializeObject<DataConfigDto.DataConfigureNormalDto>(row["DataConfigNormal"]
                                                .ToString()),
                                    };
                                    DataConfigureInfo dataConfig = DataConfigureInfo.FetchAsChild(pex, index);
                                    // ConnName starts blank and is overwritten with FileName from
                                    // the connection's normal settings when that JSON parses to an
                                    // object.
                                    dataConfig.DataConfigureNormalInfo.ConnName = "";//默认值
                                    //获取名字
                                    if (connNormal != null)
                                    {
                                        dataConfig.DataConfigureNormalInfo.ConnName = connNormal.FileName;
                                    }

                                    // A data config with no publish or subscribe row counts 0 for
                                    // that side, and only the first row of each is read. For
                                    // example, 3 published and 2 subscribed variables give
                                    // VariablesCount 5.
                                    int publishVariablesCount = 0;
                                    int subscribeVariablesCount = 0;
                                    DataTable publishConfig = IotMqttDAL.GetPublishByDataConfigId(pex.Id);
                                    //提取发送变量个数
                                    if (publishConfig.Rows.Count > 0)
                                    {
                                        publishVariablesCount = Convert.ToInt32(publishConfig.Rows[0]["VariablesCount"]);
                                    }
                                    DataTable subscribeConfig = IotMqttDAL.GetSubscribeByDataConfigId(pex.Id);
                                    //提取订阅变量个数
                                    if (subscribeConfig.Rows.Count > 0)
                                    {
                                        subscribeVariablesCount = Convert.ToInt32(subscribeConfig.Rows[0]["VariablesCount"]);
                                    }

                                    //设置当前数据配置的发布订阅变量总个数
                                    dataConfig.VariablesCount = publishVariablesCount + subscribeVariablesCount;

                                    mqttCenterInfo.DataConfigure.Add(dataConfig);

                                }
                            }
                        }
                    }
                }

                // The window manager is resolved from Caliburn's container, and the dialog blocks
                // until it is closed.
                IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                var viewModel = new MqttViewModel(mqttCenterInfo);
                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            }
            catch (Exception)
            {

            }
        }
    }
}
