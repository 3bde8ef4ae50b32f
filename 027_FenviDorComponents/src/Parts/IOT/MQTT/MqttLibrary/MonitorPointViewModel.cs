/*
 * Edits one MQTT monitor point in a dialog and writes it to the database. The constructor takes
 * the MonitorPointInfo model and hooks its change events, so the bound OK state is re-checked
 * after every edit; EnabledCheck decides that state. Ok refuses a tag name the database already
 * has. Otherwise it copies the chosen address into the model's flat fields plus a JSON copy, then
 * inserts or updates the row by Id. The dialog closes only when the write succeeds.
 */
using Caliburn.Micro;
using Csla;
using Csla.Core;
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    public class MonitorPointViewModel : ScreenBase<MonitorPointInfo>
    {
        MonitorPointView monitorPointView;
        protected override object CreateView()
        {
            monitorPointView = new MonitorPointView();
            return monitorPointView;
        }
        public MonitorPointViewModel(MonitorPointInfo monitorPointInfo)
        {
            Model = monitorPointInfo;

            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;

            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            DisplayName = StringParser.Parse("${res:iotmqtt.System.MQTT.monitoring.point}");
        }



        /// <summary>
        /// 模型孩子改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Both model handlers only re-raise IsOkEnabled. Any edit to the model, or to a child
            // object such as its address, makes the bound OK control run EnabledCheck again.
            NotifyOfPropertyChange(() => IsOkEnabled);
        }


        /// <summary>
        /// 模型属性改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// 确定控件可用属性
        /// </summary>
        public bool IsOkEnabled
        {
            get { return EnabledCheck(); }
        }

        /// <summary>
        /// 检查可用性
        /// </summary>
        /// <returns></returns>
        private bool EnabledCheck()
        {
            // Three things are required: a TagName that is not blank, an address whose DeviceId is
            // not Guid.Empty, and a GroupName that is not blank. Whitespace-only names count as
            // blank, so a TagName of "  " returns false before the device is checked.
            if (string.IsNullOrWhiteSpace(Model.TagName))
            {
                return false;
            }
            if (Model.AddressInfo.DeviceId == System.Guid.Empty)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(Model.GroupName))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 确定
        /// </summary>
        public void Ok()
        {
            // Raises the change first so the view shows the current state, then repeats the check
            // itself. A click that arrives while the control is stale does nothing when a field is
            // missing.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (IsOkEnabled)
            {
                //判断数据库是否有相同的名称
                if (IotMqttDAL.GetMqttLibraryMonitorPointByTagName(Model.TagName, Model.Id).Rows.Count >= 1)
                {
                    // Reached when the lookup by TagName, which is also given the model's own Id,
                    // returns any row. The message includes the tag name, and the method returns
                    // without saving.
                    string res = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(string.Format(StringParser.Parse("${res:ImportTagName}"), Model.TagName), res);
                    return;
                }

                // Copies the selected address into the model's flat fields. Station number and
                // main address are stored as strings, and AnotherName takes the device's name.
                Model.DeviceID = Model.AddressInfo.DeviceId;
                Model.AnotherName = Model.AddressInfo.DeviceInfo.Name;
                Model.StationNumber = Model.AddressInfo.StationNO.ToString();
                Model.AddressType = Model.AddressInfo.AddressType;
                Model.RegInfoName = Model.AddressInfo.RegInfo.Name;
                Model.AddressMain = Model.AddressInfo.MainAddress.ToString();

                // AddressInfo.Save fills the DTO, which is serialized to JSON and sent along with
                // the flat fields, so the full address is stored next to its summary columns.
                AddressInfoDto addrInfoDto = new AddressInfoDto();
                Model.AddressInfo.Save(addrInfoDto);
                //组合地址                
                string addressInfoJson = JsonConvert.SerializeObject(addrInfoDto);
                //执行数据库操作
                var addOrUpdateRes = false;
                // Id 0 marks a point not yet stored, so it is inserted; any other Id updates that
                // row.
                if (Model.Id == 0)
                {
                    addOrUpdateRes = IotMqttDAL.AddMonitorPoint(Model.DeviceID, Model.AnotherName,
                        Model.StationNumber, Model.AddressType, Model.RegInfoName, Model.AddressMain, Model.GroupName,
                        Model.TagName, Model.Describe, addressInfoJson);
                }
                else
                {
                    addOrUpdateRes = IotMqttDAL.UpdMonitorPoint(Model.Id, Model.DeviceID, Model.AnotherName,
                        Model.StationNumber, Model.AddressType, Model.RegInfoName, Model.AddressMain, Model.GroupName,
                        Model.TagName, Model.Describe, addressInfoJson);
                }

                // Only a successful write closes the dialog with a true result. On failure the
                // dialog stays open and the model keeps the values copied above.
                if (addOrUpdateRes)
                {
                    string res = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), res);
                    TryClose(true);
                }
                else
                {
                    string res = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.failed}"), res);
                }


            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cance()
        {
            // Closes with a false result and writes nothing.
            TryClose(false);
        }


    }
}
