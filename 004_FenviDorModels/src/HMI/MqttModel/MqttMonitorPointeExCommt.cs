/*
 * A model base holding the two properties shared by MQTT monitor points: a selection flag and an
 * integer tag id. Both are stored through registered PropertyInfo fields, so SetProperty gives
 * them CSLA's change notification and dirty tracking.
 */
using System;
using Csla;
using FenviDor.Model;

namespace FenviDor.Models.HMI.MqttModel
{
    /// <summary>
    /// Derived models inherit these two managed properties. TagId is 0 until something sets it.
    /// </summary>
    public class MqttMonitorPointeExCommt : XmlModelBase<MqttMonitorPointeExCommt>
    {
        #region Property Definitions

        /// <summary>
        /// 选择
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty =
            RegisterProperty<bool>(c => c.IsSelected);

        /// <summary>
        /// 选择
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return GetProperty(IsSelectedProperty);
            }
            set
            {
                SetProperty(IsSelectedProperty, value);
            }
        }


        /// <summary>
        /// 标签Id属性
        /// </summary>
        public static readonly PropertyInfo<Int32> TagIdProperty =
            RegisterProperty<Int32>(c => c.TagId);

        /// <summary>
        /// 标签Id属性
        /// </summary>
        public int TagId
        {
            get
            {
                return GetProperty(TagIdProperty);
            }
            set
            {
                SetProperty(TagIdProperty, value);
            }
        }


        #endregion
    }
}
