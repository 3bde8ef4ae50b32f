/*
 * Backs a confirmation popup for an MQTT tag selection on one connection. On construction it loads
 * that connection's address combination types from IotMqttDAL into CombinationTypes and preselects
 * one through BinationTypeId, which the view binds to along with IsChecked. The dialog ends
 * through Ok, which closes with a true result, or through Cance, which closes with a null result.
 */
using Caliburn.Micro;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ICSharpCode.Core;
using System.Data;

namespace FenviDor.HMI.Controls
{
    public class MqttLibraryBitWordViewModel : FenviDor.View.ScreenBase<AddressSelectedMqttTagInfo>
    {
        private MqttLibraryBitWordView mqttLibraryPopup = null;


        private ObservableCollection<AddressCombinationTypeInfo> combinationTypes;
        /// <summary>
        /// Id of the selected combination type; it is set from the loaded rows when there are any.
        /// </summary>
        private int binationTypeId;
        private bool isChecked;

        /// <summary>
        /// The screen base calls this to build the view, and the created view is also kept in
        /// mqttLibraryPopup.
        /// </summary>
        protected override object CreateView()
        {
            this.mqttLibraryPopup = new MqttLibraryBitWordView();
            return this.mqttLibraryPopup;
        }

        public ObservableCollection<AddressCombinationTypeInfo> CombinationTypes
        {
            get
            {
                return this.combinationTypes;
            }
            set
            {
                this.combinationTypes = value;
                this.NotifyOfPropertyChange(() => this.CombinationTypes);
            }
        }

        public int BinationTypeId
        {
            get
            {
                return this.binationTypeId;
            }
            set
            {
                this.binationTypeId = value;
                this.NotifyOfPropertyChange(() => this.BinationTypeId);
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
                this.NotifyOfPropertyChange(() => this.IsChecked);
            }
        }

        public int ConnId { get; set; }
        public MqttLibraryBitWordViewModel(FenviDor.Models.HMI.AddressSelectedMqttTagInfo selectedMqttTagInfo,int connId)
        {
            // Assigned first because GetCombinationTypes reads ConnId for its database query.
            this.ConnId = connId;
            this.Model = selectedMqttTagInfo;
            this.CombinationTypes = new ObservableCollection<AddressCombinationTypeInfo>();
            this.GetCombinationTypes();
            // The title comes from a resource key that StringParser resolves.
            this.DisplayName = StringParser.Parse("${res:FenviDor.iotmqtt.Generate.MQTT.Please_confirm.ok}");
            this.IsChecked = true;
        }

        /// <summary>
        /// Rebuilds CombinationTypes from the DataTable returned for ConnId, converting each row's
        /// Id, Name and IsSystem columns through their string form, then picks a default.
        /// </summary>
        private void GetCombinationTypes()
        {
            this.CombinationTypes = new ObservableCollection<AddressCombinationTypeInfo>();
            var dt = IotMqttDAL.GetBinationType(ConnId);
            foreach (DataRow dr in dt.Rows)
            {
                AddressCombinationTypeInfo add = new AddressCombinationTypeInfo();
                add.Id = Convert.ToInt32(dr["Id"].ToString());
                add.Name = dr["Name"].ToString();
                add.IsSystem = Convert.ToBoolean(dr["IsSystem"].ToString());
                this.CombinationTypes.Add(add);
            }
            // With no rows, BinationTypeId keeps its previous value, which is zero for a new
            // instance.
            if (this.CombinationTypes.Count > 0)
            {
                // The default is the system entry named KV; for example, rows (1, KV, true) and
                // (2, Custom, false) give BinationTypeId 1.
                this.BinationTypeId = this.CombinationTypes.FirstOrDefault(x => x.IsSystem == true && x.Name == "KV").Id;
            }
        }

        /// <summary>
        /// Closes with a null result, so the caller gets no confirmation.
        /// </summary>
        public void Cance()
        {
            this.TryClose(null);
        }

        /// <summary>
        /// Closes with a result of true, which tells the caller the user confirmed.
        /// </summary>
        public void Ok()
        {
            this.TryClose(new bool?(true));
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
        }
    }
}
