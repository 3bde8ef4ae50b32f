/*
 * Confirmation dialog for one MQTT connection. It holds the SelectedMqttTagInfo model, loads the
 * combination types stored for that connection, and preselects the first one. Ok and Cance only
 * close the dialog, with true or false; the chosen BinationTypeId and IsChecked values remain on
 * the properties after it closes.
 */
using Caliburn.Micro;
using Csla;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using FenviDor.View;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    public class MqttLibraryPopupViewModel : ScreenBase<SelectedMqttTagInfo>
    {
        MqttLibraryPopupView mqttLibraryPopup;
        ObservableCollection<CombinationTypeInfo> combinationTypes;
        /// <summary>
        /// Id of the selected combination type; it stays 0 when the connection has no types.
        /// </summary>
        int binationTypeId;
        bool isChecked;


        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            mqttLibraryPopup = new MqttLibraryPopupView();
            return mqttLibraryPopup;
        }

        /// <summary>
        /// 组合类型
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> CombinationTypes
        {
            get { return combinationTypes; }
            set { combinationTypes = value; NotifyOfPropertyChange(() => CombinationTypes); }
        }

        /// <summary>
        /// 组合类型Id
        /// </summary>
        public int BinationTypeId
        {
            get { return binationTypeId; }
            set { binationTypeId = value; NotifyOfPropertyChange(() => BinationTypeId); }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; NotifyOfPropertyChange(() => IsChecked); }
        }

        /// <summary>
        /// 连接Id
        /// </summary>
        public int ConnId { get; set; }


        /// <summary>
        /// MQTT库弹窗视图模型构造
        /// </summary>
        /// <param name="selectedMqttTagInfo"></param>
        public MqttLibraryPopupViewModel(SelectedMqttTagInfo selectedMqttTagInfo, int connId)
        {
            // ConnId must be set before GetCombinationTypes, because the query is made with it.
            // IsChecked starts as true.
            this.ConnId = connId;
            Model = selectedMqttTagInfo;
            CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
            GetCombinationTypes();
            DisplayName = "请确认";
            IsChecked = true;
        }

        /// <summary>
        /// 获取组合类型
        /// </summary>
        private void GetCombinationTypes()
        {
            // Replaces the collection the constructor made, and the setter notifies bindings of
            // the new list.
            CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
            foreach (DataRow item in IotMqttDAL.GetBinationType(ConnId).Rows)
            {
                CombinationTypeInfo info = CombinationTypeInfo.CreateAsChild();
                // The Id, Name and IsSystem columns are read as text and converted. An Id that is
                // not numeric, or an IsSystem text other than true or false in any case, throws
                // FormatException.
                info.Id = Convert.ToInt32(item["Id"].ToString());
                info.Name = item["Name"].ToString();
                info.IsSystem = Convert.ToBoolean(item["IsSystem"].ToString());
                CombinationTypes.Add(info);
            }
            // When rows exist, the first row in query order becomes the default selection. With no
            // rows, BinationTypeId keeps its earlier value, which is 0 at construction.
            if (CombinationTypes.Count > 0)
            {
                BinationTypeId = CombinationTypes.FirstOrDefault().Id;
            }

        }


        /// <summary>
        /// 取消
        /// </summary>
        public void Cance()
        {
            TryClose(false);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void Ok()
        {
            // Closes with a true result; Cance above closes with false. Neither one reads or
            // changes the selections.
            TryClose(true);
        }


    }
}
