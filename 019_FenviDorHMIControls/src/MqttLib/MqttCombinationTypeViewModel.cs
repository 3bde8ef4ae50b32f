/*
 * View model for the dialog that adds or edits an MQTT combination type, a named JSON payload
 * template kept per connection. IsOkEnabled is recomputed from the model on every read. The
 * model's PropertyChanged events re-raise IsOkEnabled so the OK button follows the edits. Ok
 * validates the input, rejects duplicate names and system entries, saves through IotMqttDAL, and
 * closes the dialog with true. Preview fills sample values into the template's placeholders for
 * display.
 */
using FenviDor.Models.HMI.MqttModel;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;

namespace FenviDor.HMI.Controls.MqttLib
{
    /// <summary>
    /// 组合类型VM
    /// </summary>
    public class MqttCombinationTypeViewModel : ScreenBase<CombinationTypeInfo>
    {
        /// <summary>
        /// 配置说明
        /// </summary>
        private string configDescription;
        /// <summary>
        /// 预览说明
        /// </summary>
        private string previewDescription;
        /// <summary>
        /// 视图
        /// </summary>
        private MqttCombinationTypeView combinationTypeView;

        /// <summary>
        /// 配置说明
        /// </summary>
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
        /// 预览说明
        /// </summary>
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
        /// OK按钮状态
        /// </summary>
        public bool IsOkEnabled
        {
            get
            {
                // Not cached. Each read runs EnabledCheck against the current Model, so bindings
                // need the explicit change notifications raised elsewhere.
                return EnabledCheck();
            }
        }

        /// <summary>
        /// OK按钮状态变化检查
        /// </summary>
        /// <returns></returns>
        private bool EnabledCheck()
        {
            // The rules are a non-empty Name of at most 32 characters, a Describe of at most 200
            // characters, and a non-empty Format that parses as JSON.
            if (String.IsNullOrEmpty(Model.Name)) { return false; }
            if (Model.Name.Length > 32) { return false; }
            if (Model.Describe.Length > 200) { return false; }
            if (string.IsNullOrEmpty(Model.Format)) { return false; }
            try
            {
                // JToken accepts either a JSON object or an array at the top level, so "[1,2]"
                // enables OK here.
                JToken.Parse(Model.Format);//此方法支持[]定义节点
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 连接ID
        /// </summary>
        public int ConnId { get; set; }

        public MqttCombinationTypeViewModel(CombinationTypeInfo combinationTypeInfo, int connId)
        {
            ConfigDescription = StringParser.Parse("${res:iotmqtt.Substitution: nMonitoring.Point.Name}");
            Model = combinationTypeInfo;
            // Removing before adding means the handler is attached only once to this model, even
            // if it was already subscribed.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            ConnId = connId;
            DisplayName = StringParser.Parse("${res:iotmqtt.data.configuration.Combination.Type}");
        }
        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// 创建View
        /// </summary>
        /// <returns>UserControl</returns>
        protected override object CreateView()
        {
            combinationTypeView = new MqttCombinationTypeView();
            return combinationTypeView;
        }

        /// <summary>
        /// The OK handler. If IsOkEnabled is false, or the DAL call returns false, nothing is shown
        /// and the dialog stays open.
        /// </summary>
        public void Ok()
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
            bool res = false;
            if (IsOkEnabled)
            {
                // The duplicate-name lookup is scoped to ConnId and also receives the model's own
                // Id. If any row comes back, the save is stopped with a message.
                if (FenviDor.DAL.IotMqttDAL.GetMqttBinationTypeByName(Model.Name, ConnId, Model.Id).Rows.Count > 0)
                {
                    var wtitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.The.combination.type.name.Model.Name.already.exists}"), Model.Name), wtitle);
                    return;
                }

                // An Id of 0 marks a new record, which is added with the system flag set to false.
                // Any other Id updates the existing record.
                if (Model.Id == 0)
                {
                    res = FenviDor.DAL.IotMqttDAL.AddBinationType(ConnId, Model.Name, Model.Format, Model.Describe, false);
                }
                else
                {
                    // System entries can be opened but not saved. The check comes after the name
                    // lookup, so a duplicate-name message takes priority.
                    if (Model.IsSystem)
                    {
                        var wtitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.System.System.default.settings.cannot.be.modified}"), wtitle);
                        return;
                    }
                    res = FenviDor.DAL.IotMqttDAL.UpdateBinationType(Model.Id, Model.Name, Model.Format, Model.Describe);
                }
            }
            if (res)
            {
                var wtitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), wtitle);
                TryClose(true);
            }
        }

        /// <summary>
        /// Closes the dialog with a false result and saves nothing.
        /// </summary>
        public void Cance()
        {
            TryClose(false);
        }

        /// <summary>
        /// 预览
        /// </summary>
        public void Preview()
        {
            // Cleared first, so any failed validation below leaves the preview empty.
            PreviewDescription = "";
            if (string.IsNullOrEmpty(Model.Format))
            {
                var wtitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Configuration.format.cannot.be.empty}"), wtitle);
                return;
            }
            try
            {
                JToken.Parse(Model.Format);
            }
            catch
            {
                var wtitle = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"), wtitle);
                return;
            }
            if (string.IsNullOrEmpty(Model.Format)) { return; }
            try
            {
                // Set to the raw template before the stricter JObject.Parse. If the format is a
                // JSON array, that parse throws, the empty catch swallows it, and the preview
                // shows the unreplaced template.
                PreviewDescription = Model.Format;
                JObject.Parse(Model.Format);//验证并转换为JToken
                // Each placeholder is escaped into a literal regex, and only its first occurrence
                // is replaced (count 1). For example, {"n":"%name%","v":"%value%"} becomes
                // {"n":<temperature text>,"v":"25.6℃"}.
                Regex regex = new Regex(Regex.Escape("%name%"));
                if (regex.Match(PreviewDescription).Success)
                {
                    PreviewDescription = regex.Replace(PreviewDescription, StringParser.Parse("${res:iotmqtt.System.temperature}"), 1);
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
                // Unlike the others, this test runs against Model.Format. The earlier
                // substitutions add no "%quality%", so the outcome is the same as testing the
                // preview text.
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
