/*
 * Backs a WPF control for editing publish variables. The constructor loads the XAML and then fills
 * two lookup lists for the markup to bind to. One list maps each AttributeDataType display text to
 * its enum name. The other holds combination types read through IotMqttDAL for the connection id
 * kept in PropertyService. Since these are dependency properties, bindings see the values assigned
 * after InitializeComponent. The handlers below restrict what numeric text boxes accept.
 */
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// PublishComponentsView.xaml 的交互逻辑
    /// </summary>
    public partial class PublishComponentsView : UserControl
    {
        /// <summary>
        /// Defaults to null, so the host has to assign the collection of publish variables.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<ConfigPublishVariableInfo>), typeof(PublishComponentsView), new PropertyMetadata(null));

        public static readonly DependencyProperty AttributeDataTypesProperty =
          DependencyProperty.Register("AttributeDataTypes", typeof(Dictionary<string, string>), typeof(PublishComponentsView), new PropertyMetadata(null));

        public static readonly DependencyProperty CombinationTypesProperty =
          DependencyProperty.Register("CombinationTypes", typeof(ObservableCollection<CombinationTypeInfo>), typeof(PublishComponentsView), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 0. GetData reads its id from PropertyService, not from here, so changing
        /// ConnectId later does not reload CombinationTypes.
        /// </summary>
        public static readonly DependencyProperty ConnectIdProperty =
          DependencyProperty.Register("ConnectId", typeof(int), typeof(PublishComponentsView), new PropertyMetadata(0));

        const string IOTMQTTCONNID = "IOTMQTTCONNID";

        public PublishComponentsView()
        {
            InitializeComponent();
            // Runs once per control; neither lookup list is refreshed afterwards.
            GetData();
        }

        private void GetData()
        {

            // The key is a member's Description, or its name when it has none, and the value is
            // always the name. Dictionary.Add throws ArgumentException if two members produce the
            // same key, which fails the constructor.
            AttributeDataTypes = new Dictionary<string, string>();
            foreach (var item in Enum.GetValues(typeof(AttributeDataType)))
            {
                DescriptionAttribute attribute = (DescriptionAttribute)item.GetType().GetField(item.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();
                string desc = attribute != null ? attribute.Description : item.ToString();
                int value = (int)item;
                AttributeDataTypes.Add(desc, ((AttributeDataType)item).ToString());
            }

            // When the setting is absent this is 0, and 0 is passed to GetBinationType unchanged.
            int connid = PropertyService.Get(IOTMQTTCONNID, 0);
            CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
            foreach (DataRow row in IotMqttDAL.GetBinationType(connid).Rows)
            {
                CombinationTypeInfo info = CombinationTypeInfo.CreateAsChild();
                // Cells go through ToString before Convert, so a DBNull cell becomes "" and throws
                // FormatException. IsSystem must read True or False in any letter case; "1" also
                // throws.
                info.Id = Convert.ToInt32(row["Id"].ToString());
                info.Name = row["Name"].ToString();
                info.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                int connectid = Convert.ToInt32(row["Id"].ToString());

                CombinationTypes.Add(info);
            }
        }

        /// <summary>
        /// ItemsSource
        /// </summary>
        public ObservableCollection<ConfigPublishVariableInfo> ItemsSource
        {
            get
            {
                return (ObservableCollection<ConfigPublishVariableInfo>)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// AttributeDataTypes
        /// </summary>
        public Dictionary<string, string> AttributeDataTypes
        {
            get
            {
                return (Dictionary<string, string>)GetValue(AttributeDataTypesProperty);
            }
            set
            {
                SetValue(AttributeDataTypesProperty, value);
            }
        }

        /// <summary>
        /// CombinationTypes
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> CombinationTypes
        {
            get
            {
                return (ObservableCollection<CombinationTypeInfo>)GetValue(CombinationTypesProperty);
            }
            set
            {
                SetValue(CombinationTypesProperty, value);
            }
        }

        /// <summary>
        /// ConnectId
        /// </summary>
        public int ConnectId
        {
            get
            {
                return (int)GetValue(ConnectIdProperty);
            }
            set
            {
                SetValue(ConnectIdProperty, value);
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled drops the keystroke if its text holds any non-digit, e.g. "7" is
            // kept while "a" or "." is dropped.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void TextBox_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            // Accepts digits, '.' and '-' only; repeated points are dealt with by
            // TextBox_TextChanged.
            Regex re = new Regex(@"[^0-9.-]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void TextBox_PreviewTextInput_3(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex(@"[^0-9.-]+");
            e.Handled = re.IsMatch(e.Text);
        }


        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int count = 0;
            // Must be wired to a TextBox; any other sender leaves box null and the next line
            // throws.
            TextBox box = sender as TextBox;
            string str = box.Text;
            // On the second '.', the whole text becomes "0", e.g. "1.2." turns into "0". That
            // assignment raises TextChanged again, but "0" has no point, so the nested call
            // changes nothing. The break then ends the scan of the old string.
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '.')
                {
                    count++;
                    if (count > 1)
                    {
                        decimal d;
                        decimal.TryParse(box.Text, out d);
                        box.Text = "0";
                        break;

                    }
                }
            }
        }
    }
}
