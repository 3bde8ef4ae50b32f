using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Model;

using System;

using System.Reflection;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// SelectedMqttTagInfo (editable child object).
    /// </summary>
    public class SelectedMqttTagInfo : XmlModelBase<SelectedMqttTagInfo>
    {
        #region Business Properties

        /// <summary>
        /// Maintains metadata about <see cref="TagId"/> property.
        /// </summary>
        public static readonly PropertyInfo<String> TagIdProperty = RegisterProperty<String>(c => c.TagId);
        /// <summary>
        /// 获取或设置是TagId，地址类型为变量时是DeviceId，地址类型为内部变量时是数据点.Id。
        /// </summary>
        public String TagId
        {
            // Stored as a string because it holds either a device id or a data point id, depending
            // on MonitorInternalTagType.
            get { return GetProperty<String>(TagIdProperty); }
            set { SetProperty<String>(TagIdProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="MonitorInternalTagType"/> property.
        /// </summary>
        public static readonly PropertyInfo<MonitorInternalType> MonitorInternalTagTypeProperty = RegisterProperty<MonitorInternalType>(c => c.MonitorInternalTagType);
        /// <summary>
        /// 获取或设置变量类型。
        /// </summary>
        public MonitorInternalType MonitorInternalTagType
        {
            // Decides how TagId is to be read; change the two together.
            get { return GetProperty<MonitorInternalType>(MonitorInternalTagTypeProperty); }
            set { SetProperty<MonitorInternalType>(MonitorInternalTagTypeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Name"/> property.
        /// </summary>
        public static readonly PropertyInfo<String> NameProperty = RegisterProperty<String>(c => c.Name);
        /// <summary>
        /// 获取或设置变量名称。
        /// </summary>
        public String Name
        {
            get { return GetProperty<String>(NameProperty); }
            set { SetProperty<String>(NameProperty, value); }
        }



        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="SelectedMqttTagInfo"/> object.
        /// </summary>
        public SelectedMqttTagInfo()
        {
        }

        #endregion
    }
}
