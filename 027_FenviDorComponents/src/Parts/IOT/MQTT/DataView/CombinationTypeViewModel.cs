/*
 * Backs a dialog that creates or edits one combination type for an MQTT connection id: a name, a
 * JSON format template and a description. Every property change on the model re-raises
 * IsOkEnabled, so the OK state follows whether Name is set and Format parses as JSON. Ok checks
 * the name against the database. It then adds a new record when Id is 0, or updates an existing
 * record that is not a system one, and closes the dialog with true on success. Preview fills the
 * template's placeholders with sample values for display.
 */
using System;
using System.Data;
using System.Windows;
using System.ComponentModel;
using FenviDor.DAL;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Csla.Xaml;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    public class CombinationTypeViewModel : FenviDor.View.ScreenBase<CombinationTypeInfo>
    {
        /// <summary>
        /// Help text for the format field, set once in the constructor from a localized resource.
        /// </summary>
        string configDescription;
        public string ConfigDescription
        {
            get { return configDescription; }
            set
            {
                configDescription = value;
                NotifyOfPropertyChange(() => ConfigDescription);
            }
        }
        /// <summary>
        /// Result of Preview: the format text with the first occurrence of each known placeholder
        /// swapped for a sample value. It is cleared at the start of every Preview call.
        /// </summary>
        string previewDescription;
        public string PreviewDescription
        {
            get { return previewDescription; }
            set
            {
                previewDescription = value;
                NotifyOfPropertyChange(() => PreviewDescription);
            }
        }
        /// <summary>
        /// Recomputed on every read rather than stored, so the view only learns of changes through
        /// the notifications raised in Model_PropertyChanged and Ok.
        /// </summary>
        public bool IsOkEnabled
        {
            get
            {
                return EnabledCheck();
            }
        }
        /// <summary>
        /// Requires a non-empty Name and a Format that parses as any JSON token, so an array like
        /// [1,2] passes while plain text such as abc fails; Describe is not checked.
        /// </summary>
        bool EnabledCheck()
        {
            if (string.IsNullOrEmpty(Model.Name))
                return false;
            if (string.IsNullOrEmpty(Model.Format))
                return false;
            try
            {
                var jsonObj = JToken.Parse(Model.Format);
            }
            catch
            {
                return false;
            }
            return true;
        }
        public int ConnId { get; set; }
        public CombinationTypeViewModel(CombinationTypeInfo combinationTypeInfo, int connId)
        {

            ConfigDescription = StringParser.Parse("${res:iotmqtt.Substitution: nMonitoring.Point.Name}");
            Model = combinationTypeInfo;
            // Removing before adding keeps this handler attached at most once to the model's
            // event.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            ConnId = connId;

            DisplayName = StringParser.Parse("${res:iotmqtt.data.configuration.Combination.Type}");
        }

        /// <summary>
        /// Any model property change, whatever its name, may alter the OK state, so the event name
        /// is not inspected.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }
        protected override object CreateView()
        {
            _combinationTypeView = new CombinationTypeView();
            return _combinationTypeView;
        }

        CombinationTypeView _combinationTypeView;
        public void Ok()
        {
            // Raised before the check so bound controls refresh even if the model reported no
            // change.
            NotifyOfPropertyChange(() => IsOkEnabled);
            // Stays false when validation fails, so no message is shown and the dialog remains
            // open.
            bool result = false;
            if (IsOkEnabled)
            {
                // Any row returned for this name, connection and id counts as a name clash; the
                // save is abandoned and the dialog stays open.
                DataTable combinationTable = IotMqttDAL.GetMqttBinationTypeByName(Model.Name, ConnId, Model.Id);
                if (combinationTable.Rows.Count > 0)
                {
                    string message = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.The.combination.type.name.Model.Name.already.exists}"), Model.Name), message);
                    return;
                }

                // Id 0 marks a record that has not been stored yet.
                if (Model.Id == 0)
                //新增
                {
                    result = IotMqttDAL.AddBinationType(ConnId, Model.Name, Model.Format, Model.Describe);
                }
                else
                //修改
                {
                    // System entries cannot be saved over: the message is shown and nothing is
                    // written.
                    if (Model.IsSystem)
                    {
                        string message = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.System.System.default.settings.cannot.be.modified}"), message);
                        return;
                    }
                    result = IotMqttDAL.UpdateBinationType(Model.Id, Model.Name, Model.Format, Model.Describe);
                }
            }

            // A DAL call that returns false leaves the dialog open without any message.
            if (result)
            {
                string message = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), message);
                TryClose(true);
            }

        }
        /// <summary>
        /// Closes the dialog with false, so the caller sees it as cancelled.
        /// </summary>
        public void Cance()
        {
            TryClose(false);
        }

        /// <summary>
        /// Repeats EnabledCheck's empty and JSON tests, but tells the user about each failure
        /// instead of only disabling OK.
        /// </summary>
        public void Preview()
        {
            PreviewDescription = "";
            if (string.IsNullOrEmpty(Model.Format))
            {
                string message = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Configuration.format.cannot.be.empty}"), message);
                return;
            }
            try
            {
                // Parse the JSON string
                var jsonObj = JToken.Parse(Model.Format);
            }
            catch
            {
                string message = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"), message);
                return;
            }
            if (string.IsNullOrEmpty(Model.Format))
                return;
            try
            {
                var input = Model.Format;
                PreviewDescription = input;
                // Stricter than the earlier parse: valid JSON that is not an object, such as an
                // array, throws here. The empty catch then leaves the preview as the unreplaced
                // input.
                var parsedJson = JObject.Parse(Model.Format);
                
                // Each placeholder is escaped so it matches literally. Replace with a count of 1
                // changes only its first occurrence, so a format containing %name% twice keeps the
                // second one as written.
                Regex regex = new Regex(Regex.Escape("%name%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    string name = StringParser.Parse("${res:iotmqtt.System.temperature}");
                    PreviewDescription = regex.Replace(PreviewDescription, name, 1);
                }
                regex = new Regex(Regex.Escape("%value%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "25.6℃", 1);
                }
                regex = new Regex(Regex.Escape("%timestamp%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "20230627", 1);
                }
                regex = new Regex(Regex.Escape("%quality%"));
                if (regex.Match(Model.Format).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "1", 1);
                }
                regex = new Regex(Regex.Escape("%unit%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "℃", 1);
                }
                regex = new Regex(Regex.Escape("%id%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "0000001", 1);
                }
                regex = new Regex(Regex.Escape("%alarmContent%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, "alarm trigger.", 1);
                }

            }
            catch
            {
            }
        }
    }
}
