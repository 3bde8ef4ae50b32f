/*
 * Address copying tool. The user picks an address on a ReplicatorToolInfo model, and every child
 * change re-serializes that address as indented JSON into Model.JsonContent. CopyJson or Cance
 * then puts that JSON on the clipboard. The view model also has its own JsonContent, Message and
 * AddressInfoData properties. The AddressInfoData setter serializes into the view model's
 * JsonContent, which is separate from the model's copy.
 */
using Caliburn.Micro;
using Csla;
using Torvoto.Core;
using FenviDor.Components.Parts.IOT.MQTT.ToolInfo;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace FenviDor.Components.Parts.IOT.MQTT.ToolView
{
    public class ReplicatorToolViewModel : ScreenBase<ReplicatorToolInfo>
    {
        string jsonContent;
        string message;
        AddressInfo addressInfoData;
        ReplicatorToolView replicatorToolView;
        /// <summary>
        /// JSON内容
        /// </summary>
        public string JsonContent { get => jsonContent;
            set {
                jsonContent = value;
                NotifyOfPropertyChange(() => JsonContent);
            }
        }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get => message;
            set {
                message = value;
                NotifyOfPropertyChange(() => Message);
            } }

        /// <summary>
        /// 地址信息数据
        /// </summary>
        /// <returns></returns>
        public AddressInfo AddressInfoData {
            // Setting this also fills JsonContent from the address's DTO. If Save or serialization
            // throws, the message field gets the failure text and JsonContent is left unchanged.
            get => addressInfoData;
            set {
                addressInfoData = value;
                NotifyOfPropertyChange(() => AddressInfoData);
                try
                {
                    AddressInfoDto info = new AddressInfoDto();
                    addressInfoData.Save(info);
                    JsonContent = JsonConvert.SerializeObject(info, Formatting.Indented);
                    message = "成功";   
                }
                catch (Exception)
                {
                    message = "失败";
                }
            }
        }


        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            replicatorToolView = new ReplicatorToolView();
            return replicatorToolView;
        }

        /// <summary>
        /// 复制转换器构造
        /// </summary>
        public ReplicatorToolViewModel()
        {
            DisplayName = StringParser.Parse("${res:iotmqtt.Convenient.address.copying.tool}");
            // The model is created as a child object and hooked for ChildChanged, so edits to its
            // address reach Model_ChildChanged.
            Model = ReplicatorToolInfo.CreateAsChild();
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;

            
        }

        /// <summary>
        /// 模型孩子改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Re-raises IsOkEnabled, then rebuilds the JSON. An address whose DeviceId is
            // Guid.Empty gives an empty string, and so does any exception while saving or
            // serializing, so each change replaces the previous Model.JsonContent.
            NotifyOfPropertyChange(() => IsOkEnabled);
            try
            {
                if (Model.AddressInfoData.DeviceId == Guid.Empty)
                {
                    Model.JsonContent = "";
                }
                else
                {
                    AddressInfoDto info = new AddressInfoDto();
                    Model.AddressInfoData.Save(info);
                    Model.JsonContent = JsonConvert.SerializeObject(info, Formatting.Indented);
                }
            }
            catch (Exception)
            {
                Model.JsonContent = "";
            }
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
            // OK is available only after a device is chosen, meaning DeviceId is not Guid.Empty.
            if (Model.AddressInfoData.DeviceId == Guid.Empty)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 复制
        /// </summary>
        public void CopyJson()
        {
            Clipboard.SetText(Model.JsonContent);
        }

        /// <summary>
        /// 取消并复制
        /// </summary>
        public void Cance()
        {  
            // Cancelling still copies the current model JSON to the clipboard before closing with
            // a false result.
            Clipboard.SetText(Model.JsonContent);   
            TryClose(false);
        }



    }
}
