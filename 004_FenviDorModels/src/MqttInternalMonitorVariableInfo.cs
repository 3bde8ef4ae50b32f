/*
 * Describes one internal variable monitored over MQTT as a CSLA child object: a tag id, its
 * monitoring type, a display name, a data type, and integer and decimal place counts.
 * CreateAsChild goes through the data portal, which calls the private Child_Create to fill
 * defaults before the object is returned. Every property is a registered CSLA managed property, so
 * assignments made after creation go through SetProperty and its change tracking.
 */
namespace FenviDor.Models
{
    using System.Reflection;
    using Csla;
    using Torvoto.Annotations;
    using FenviDor.Components;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models;
    using FenviDor.Model;

    /// <summary>
    /// TagInfo。
    /// </summary>
    public class MqttInternalMonitorVariableInfo : XmlModelBase<MqttInternalMonitorVariableInfo>
    {
        #region PropertyInfo
        /// <summary>
        /// Tag 識別碼
        /// </summary>
        public static readonly PropertyInfo<string> TagIdProperty =
            RegisterProperty<string>(c => c.TagId);

        /// <summary>
        /// Tag 識別碼
        /// </summary>
        public string TagId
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

        /// <summary>
        /// 監控變數類型
        /// </summary>
        public static readonly PropertyInfo<MqttMonitorInternalTypeInfo> MonitorInternalTagTypeProperty =
          RegisterProperty<MqttMonitorInternalTypeInfo>(c => c.MonitorInternalTagType);

        /// <summary>
        /// 監控變數類型
        /// </summary>
        public MqttMonitorInternalTypeInfo MonitorInternalTagType
        {
            get { return GetProperty(MonitorInternalTagTypeProperty); }
            set { SetProperty(MonitorInternalTagTypeProperty, value); }
        }

        /// <summary>
        /// Tag名稱
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// Tag名稱
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// 資料類型
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypesProperty =
            RegisterProperty<DataType>(c => c.DataTypes);

        /// <summary>
        /// 資料類型
        /// </summary>
        public DataType DataTypes
        {
            get { return GetProperty(DataTypesProperty); }
            set { SetProperty(DataTypesProperty, value); }
        }

        /// <summary>
        /// 小數位數
        /// </summary> 
        public static readonly PropertyInfo<int> DecimalPlaceProperty =
            RegisterProperty<int>(c => c.DecimalPlace);

        /// <summary>
        /// 小數位數
        /// </summary>
        public int DecimalPlace
        {
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty, value); }
        }
        
        /// <summary>
        /// 整數位數
        /// </summary>
        public static readonly PropertyInfo<int> IntergerPlaceProperty =
           RegisterProperty<int>(c => c.IntergerPlace);

        /// <summary>
        /// 整數位數
        /// </summary>
        public int IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }
        #endregion

        #region 工廠方法

        /// <summary>
        /// 創建為不被追蹤的監控變數資訊。
        /// </summary>
        /// <returns>
        /// The <see cref="MqttInternalMonitorVariableInfo"/>.
        /// </returns>
        public static MqttInternalMonitorVariableInfo CreateAsChild()
        {
            // The data portal invokes Child_Create and returns the object flagged as a child.
            return DataPortal.CreateChild<MqttInternalMonitorVariableInfo>();
        }

        #endregion
        #region 伺服器操作
        /// <summary>
        /// Reached only through the data portal by reflection, which is why it can stay private
        /// with no direct callers.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // Defaults are loaded with property checks bypassed, so no rules run for each
            // assignment.
            using (BypassPropertyChecks)
            {
                // Id and name start as empty strings rather than null. DataTypes is not set here,
                // so it keeps its registered default.
                TagId = string.Empty;
                MonitorInternalTagType = MqttMonitorInternalTypeInfo.Internal;
                Name = string.Empty;
                // A new variable starts with 4 integer places and no decimal places.
                IntergerPlace = 4;
                DecimalPlace = 0;
            }

            // Base creation runs after the defaults are set, so it sees the populated values.
            base.Child_Create();
        }
        #endregion
    }
}
