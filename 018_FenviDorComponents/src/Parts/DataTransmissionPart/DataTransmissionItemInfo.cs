/*
 * Represents one data transmission entry: an index plus three children for trigger-and-break
 * timing, transfer settings and notice settings. Read-only members derive display values from the
 * transfer settings, picking bit or word addresses by data type and turning the register number
 * into text. Init subscribes to the timing and settings children and re-raises their changes as
 * property changes on this object, so anything bound to the derived members refreshes. Init runs
 * after creation, fetch and deserialization, and each time it needs both subscribed children
 * already assigned. Save and Child_Fetch copy the index and each present child to or from a DTO.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.DataTransmissionPart {
    [Serializable]
    public class DataTransmissionItemInfo : XmlModelBase<DataTransmissionItemInfo>, IDataTransmissionItemModel {
        /// <summary>
        /// Index is copied unchanged in both directions; nothing here keeps it unique or in order.
        /// </summary>
        public static readonly PropertyInfo<Int32> IndexProperty =
                RegisterProperty<Int32>(c => c.Index);

        public Int32 Index {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        public static readonly PropertyInfo<TimerTriggerAndBreakInfo> TriggerAndBreakInfoProperty =
            RegisterProperty<TimerTriggerAndBreakInfo>(c => c.TriggerAndBreakInfo, RelationshipTypes.Child);

        public TimerTriggerAndBreakInfo TriggerAndBreakInfo {
            get { return GetProperty(TriggerAndBreakInfoProperty); }
            private set { SetProperty(TriggerAndBreakInfoProperty, value); }
        }

        public static readonly PropertyInfo<DataTransmissionSetInfo> DataTransmissionSetInfoProperty =
                RegisterProperty<DataTransmissionSetInfo>(c => c.DataTransmissionSetInfo, RelationshipTypes.Child);

        public DataTransmissionSetInfo DataTransmissionSetInfo {
            get { return GetProperty(DataTransmissionSetInfoProperty); }
            // ColumnRegisterNumber is derived from this child, so replacing the child also
            // announces that property.
            private set {
                SetProperty(DataTransmissionSetInfoProperty, value);
                OnPropertyChanged("ColumnRegisterNumber");
            }
        }

        public static readonly PropertyInfo<DataTransmissionNoticeInfo> DataTransmissionNoticeInfoProperty =
                RegisterProperty<DataTransmissionNoticeInfo>(c => c.DataTransmissionNoticeInfo, RelationshipTypes.Child);

        public DataTransmissionNoticeInfo DataTransmissionNoticeInfo {
            get { return GetProperty(DataTransmissionNoticeInfoProperty); }
            private set { SetProperty(DataTransmissionNoticeInfoProperty, value); }
        }

        /// <summary>
        /// A constant register number is shown as its value, so 8 becomes "8". Otherwise the
        /// variable address's abbreviation is shown, computed on first read if it is null or empty,
        /// so this getter can change the address object.
        /// </summary>
        public String ColumnRegisterNumber {
            get {
                if (DataTransmissionSetInfo.RegisterNumberType == DataTransmissionRegisterNumberType.Constant) {
                    return DataTransmissionSetInfo.NumberConstant.ToString();
                }
                if (String.IsNullOrEmpty(DataTransmissionSetInfo.NumberVariableAddress.Abbreviation)) {
                    DataTransmissionSetInfo.NumberVariableAddress.UpdateAbbreviation();
                }
                return DataTransmissionSetInfo.NumberVariableAddress.Abbreviation;
            }
        }

        /// <summary>
        /// Bit data uses the bit addresses, and any other data type uses the word addresses;
        /// TargetAddress follows the same rule.
        /// </summary>
        public AddressInfo SourceAddress {
            get {
                return DataTransmissionSetInfo.DataType == DataTransmissionDataType.Bit ? DataTransmissionSetInfo.SourceBitAddress : DataTransmissionSetInfo.SourceWordAddress;
            }
        }

        public AddressInfo TargetAddress {
            get {
                return DataTransmissionSetInfo.DataType == DataTransmissionDataType.Bit ? DataTransmissionSetInfo.TargetBitAddress : DataTransmissionSetInfo.TargetWordAddress;
            }
        }

        /// <summary>
        /// Private so that instances come only from the data portal factories.
        /// </summary>
        private  DataTransmissionItemInfo() {
            /* Require use of factory method */
        }

        public static DataTransmissionItemInfo CreateAsChild() {
            return DataPortal.CreateChild<DataTransmissionItemInfo>();
        }

        /// <summary>
        /// Init runs after all three children are assigned because it subscribes to two of them.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                TriggerAndBreakInfo = TimerTriggerAndBreakInfo.CreateAsChild();
                DataTransmissionSetInfo = DataTransmissionSetInfo.CreateAsChild();
                DataTransmissionNoticeInfo = DataTransmissionNoticeInfo.CreateAsChild();
                Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this itself at its end, which is how fetched objects get their
        /// subscriptions.
        /// </summary>
        protected override void OnFetched() {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Handlers are hooked again on the deserialized copy so that derived-property
        /// notifications keep working.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context) {
            base.OnDeserialized(context);
            Init();
        }

        /// <summary>
        /// Dereferences both children, so it must run only once they are assigned; each call adds
        /// another subscription.
        /// </summary>
        private void Init() {
            TriggerAndBreakInfo.PropertyChanged += TriggerAndBreakInfo_PropertyChanged;
            DataTransmissionSetInfo.PropertyChanged += DataTransmissionSetInfo_PropertyChanged;
            DataTransmissionSetInfo.ChildChanged += DataTransmissionSetInfo_ChildChanged;
        }

        /// <summary>
        /// Only a change to EnableHighSpeedTimer is forwarded, reported as a change of
        /// TriggerAndBreakInfo as a whole.
        /// </summary>
        private void TriggerAndBreakInfo_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "EnableHighSpeedTimer") {
                OnPropertyChanged("TriggerAndBreakInfo");
            }
        }

        /// <summary>
        /// Any property change on the settings may alter the register number text, so both the
        /// child and ColumnRegisterNumber are announced.
        /// </summary>
        private void DataTransmissionSetInfo_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            OnPropertyChanged("DataTransmissionSetInfo");
            OnPropertyChanged("ColumnRegisterNumber");
        }

        /// <summary>
        /// Changes raised by the settings' own children are announced the same way as its direct
        /// property changes.
        /// </summary>
        private void DataTransmissionSetInfo_ChildChanged(object sender, ChildChangedEventArgs e) {
            OnPropertyChanged("ColumnRegisterNumber");
            OnPropertyChanged("DataTransmissionSetInfo");
        }

        /// <summary>
        /// Resolved from resources on each read.
        /// </summary>
        public String Location {
            get { return StringParser.Parse("${res:数据传输条目}"); }
        }

        /// <summary>
        /// These explicit interface members expose the same three children through their model
        /// interfaces.
        /// </summary>
        ITimerTriggerAndBreakModel IDataTransmissionItemModel.TriggerAndBreakInfo {
            get { return TriggerAndBreakInfo; }
        }

        IDataTransmissionSetModel IDataTransmissionItemModel.DataTransmissionSetInfo {
            get { return DataTransmissionSetInfo; }
        }

        IDataTransmissionNoticeModel IDataTransmissionItemModel.DataTransmissionNoticeInfo {
            get { return DataTransmissionNoticeInfo; }
        }

        public static DataTransmissionItemInfo FetchAsChild(DataTransmissionItemInfoDto dataTransmissionItemInfoDto) {
            return DataPortal.FetchChild<DataTransmissionItemInfo>(dataTransmissionItemInfoDto);
        }

        /// <summary>
        /// The data portal calls this from FetchAsChild by matching its parameter type.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(DataTransmissionItemInfoDto dataTransmissionItemInfoDto) {
            if (dataTransmissionItemInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionItemInfoDto");
            }

            using (BypassPropertyChecks) {
                // Index is always copied; each child is fetched only when its DTO section exists.
                Index = dataTransmissionItemInfoDto.Index;

                if (dataTransmissionItemInfoDto.TriggerAndBreakInfo != null) {
                    TriggerAndBreakInfo = TimerTriggerAndBreakInfo.FetchAsChild(dataTransmissionItemInfoDto.TriggerAndBreakInfo);
                }

                if (dataTransmissionItemInfoDto.DataTransmissionSetInfo != null) {
                    DataTransmissionSetInfo = DataTransmissionSetInfo.FetchAsChild(dataTransmissionItemInfoDto.DataTransmissionSetInfo);
                }

                if (dataTransmissionItemInfoDto.DataTransmissionNoticeInfo != null) {
                    DataTransmissionNoticeInfo = DataTransmissionNoticeInfo.FetchAsChild(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo);
                }
            }

            // Hooks up change forwarding now that the children are loaded.
            OnFetched();
        }

        /// <summary>
        /// Fills the given DTO in place: Index always, and each present child into its nested DTO,
        /// which is created only when missing.
        /// </summary>
        public void Save(DataTransmissionItemInfoDto dataTransmissionItemInfoDto) {
            if (dataTransmissionItemInfoDto == null) {
                throw new ArgumentNullException("dataTransmissionItemInfoDto");
            }

            dataTransmissionItemInfoDto.Index = Index;

            if (TriggerAndBreakInfo != null) {
                if (dataTransmissionItemInfoDto.TriggerAndBreakInfo == null) {
                    dataTransmissionItemInfoDto.TriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }

                TriggerAndBreakInfo.Save(dataTransmissionItemInfoDto.TriggerAndBreakInfo);
            }

            if (DataTransmissionSetInfo != null) {
                if (dataTransmissionItemInfoDto.DataTransmissionSetInfo == null) {
                    dataTransmissionItemInfoDto.DataTransmissionSetInfo = new DataTransmissionSetInfoDto();
                }

                DataTransmissionSetInfo.Save(dataTransmissionItemInfoDto.DataTransmissionSetInfo);
            }

            if (DataTransmissionNoticeInfo != null) {
                if (dataTransmissionItemInfoDto.DataTransmissionNoticeInfo == null) {
                    dataTransmissionItemInfoDto.DataTransmissionNoticeInfo = new DataTransmissionNoticeInfoDto();
                }

                DataTransmissionNoticeInfo.Save(dataTransmissionItemInfoDto.DataTransmissionNoticeInfo);
            }
        }
    }
}
