/*
 * A templated editor for a GraphicsVisibilityConditionInfo. Once the template is applied, DataBind
 * looks up the named parts and binds each one to a path under GraphicsVisibilityConditionInfo. The
 * range, bit-offset and logic parts are shown only when the ISSELECTRANGE setting is true, and the
 * bit offset is capped by the bit width of the word address's data type. A new condition value
 * moves the control into the BitMode visual state once it is loaded, if the bit-mode button is
 * checked. Locate hands the two address selectors and the word condition box to locating.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Xceed.Wpf.Toolkit;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Hmi.Models.Components.Graphicses;
using System.Threading.Tasks;
using System.Threading;
using ICSharpCode.Core;
using Caliburn.Micro;


namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 2013-5-10 组态王图形可见条件设置
    /// </summary>
    public class GraphicsConditionSetting : Control,ILocator
    {
        /// <summary>
        /// These template parts are kept in fields because the offset handler and Locate use them
        /// after DataBind. They stay null until the template is applied.
        /// </summary>
        private SmartAddressSelector wordConditionAddress;
        private SmartAddressSelector bitConditionAddress;
        private WordConditionBox wordCondition;


        /// <summary>
        /// The bit-offset spinner. RangeBitOffset_ValueChanged adjusts its Maximum and Value.
        /// </summary>
        private IntegerUpDown rangeBitOffset;

        /// <summary>
        /// The PropertyService key whose string value decides whether the range, offset and logic
        /// parts are shown.
        /// </summary>
        private const string ISSELECTRANGE = "ISSELECTRANGE";

        static GraphicsConditionSetting()
        {
            // Defaults to Hidden, and RangeBitOffset_ValueChanged sets it back to Hidden on every
            // offset change.
            IsVisibiltyProperty = DependencyProperty.Register("IsVisibilty",
                                                              typeof(System.Windows.Visibility),
                                                              typeof(GraphicsConditionSetting),
                                                              new PropertyMetadata(System.Windows.Visibility.Hidden));
            // Every new condition object goes through UpdateStates, which picks the visual state.
            GraphicsVisibilityConditionInfoProperty = DependencyProperty.Register("GraphicsVisibilityConditionInfo",
                                                                                  typeof(GraphicsVisibilityConditionInfo),
                                                                                  typeof(GraphicsConditionSetting),
                                                                                  new PropertyMetadata(new PropertyChangedCallback(
                                                                                                           (sender, e) =>
                                                      {
                                                          var c = sender as GraphicsConditionSetting;
                                                          if (c != null)
                                                              c.UpdateStates();
                                                      })));
            // The control takes its template from the style keyed by its own type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsConditionSetting), new FrameworkPropertyMetadata(typeof(GraphicsConditionSetting)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // DataBind needs the template parts, so it runs only after the base call has applied
            // the template.
            DataBind();
           
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void DataBind()
        {
            var addressTypeConverter = new AddressTypeToRaidoButtonCheckedConverter();
            var radBitMode = GetTemplateChild("radBitMode") as RadioButton;
            // radBitMode and radWordMode bind the same ConditionModel path and differ only in the
            // converter parameter, Bit or Word.
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.ConditionModel", radBitMode, RadioButton.IsCheckedProperty, BindingMode.TwoWay, addressTypeConverter, "Bit");

            var radWordMode = GetTemplateChild("radWordMode") as RadioButton;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.ConditionModel", radWordMode, RadioButton.IsCheckedProperty, BindingMode.TwoWay, addressTypeConverter, "Word");

            bitConditionAddress = GetTemplateChild("bitConditionAddress") as SmartAddressSelector;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.BitAddressInfo", bitConditionAddress, SmartAddressSelector.AddressProperty);

            wordConditionAddress = GetTemplateChild("wordConditionAddress") as SmartAddressSelector;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.WordAddressInfo", wordConditionAddress, SmartAddressSelector.AddressProperty);

            wordCondition = GetTemplateChild("wordCondition") as WordConditionBox;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.ConditionValue", wordCondition, WordConditionBox.WordConditionInfoProperty, BindingMode.TwoWay); 

            // Only conditionOn's binding writes IsConditionOn back. conditionOff is bound one way
            // and only shows the value through conditionOffConverter.
            var conditionOn = GetTemplateChild("conditionOn") as RadioButton;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.IsConditionOn", conditionOn, RadioButton.IsCheckedProperty, BindingMode.TwoWay);

            var conditionOffConverter = new BitModeConditionOffToRadioButtonCheckedConverter();
            var conditionOff = GetTemplateChild("conditionOff") as RadioButton;
            
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.IsConditionOn", conditionOff, RadioButton.IsCheckedProperty, BindingMode.OneWay, conditionOffConverter);

            var addressRangeConverter = new AddressRangeRaidoButtonCheckedConverter();
            var rbRangeRange = GetTemplateChild("rbRangeRange") as RadioButton;
            // rbRangeRange and rbBitRange share the ConditionType path and are told apart by the
            // parameter, Range or Bit.
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.ConditionType", rbRangeRange, RadioButton.IsCheckedProperty, BindingMode.TwoWay, addressRangeConverter, "Range");

            var rbBitRange = GetTemplateChild("rbBitRange") as RadioButton;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.ConditionType", rbBitRange, RadioButton.IsCheckedProperty, BindingMode.TwoWay, addressRangeConverter, "Bit");

            rangeBitOffset = GetTemplateChild("RangeBitOffset") as IntegerUpDown;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.BitOffset", rangeBitOffset, IntegerUpDown.ValueProperty, BindingMode.TwoWay);
            

            var inverseConverter = new InverseBooleanConverter();
            var posLogic = GetTemplateChild("posLogic") as RadioButton;
            // In the same way, posLogic only shows the inverse of IsNegativeLogic one way, while
            // negLogic writes the value back.
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.IsNegativeLogic", posLogic, RadioButton.IsCheckedProperty, BindingMode.OneWay, inverseConverter);

            var negLogic = GetTemplateChild("negLogic") as RadioButton;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionInfo.IsNegativeLogic", negLogic, RadioButton.IsCheckedProperty, BindingMode.TwoWay);

            var isShowRangeBitOffset =0;
            // A missing or empty setting leaves the parts hidden. A non-empty value goes through
            // Convert.ToBoolean, which accepts true or false in any letter case and throws
            // FormatException for anything else.
            if (!string.IsNullOrEmpty(PropertyService.Get(ISSELECTRANGE)))
                isShowRangeBitOffset = Convert.ToBoolean(PropertyService.Get(ISSELECTRANGE)) ? 1 : 0;
            // Hidden rather than Collapsed keeps the parts' layout space, so showing them does not
            // shift the surrounding layout.
            rbRangeRange.Visibility = System.Windows.Visibility.Hidden;
            rbBitRange.Visibility = System.Windows.Visibility.Hidden;
            rangeBitOffset.Visibility = System.Windows.Visibility.Hidden;
            posLogic.Visibility = System.Windows.Visibility.Hidden;
            negLogic.Visibility = System.Windows.Visibility.Hidden;
            if (isShowRangeBitOffset!=0)
            {
                rbRangeRange.Visibility = System.Windows.Visibility.Visible;
                rbBitRange.Visibility = System.Windows.Visibility.Visible;
                rangeBitOffset.Visibility = System.Windows.Visibility.Visible;
                posLogic.Visibility = System.Windows.Visibility.Visible;
                negLogic.Visibility = System.Windows.Visibility.Visible;
            }

            // Removing the handler before adding it keeps a single subscription if OnApplyTemplate
            // runs again on the same spinner instance.
            rangeBitOffset.ValueChanged -= RangeBitOffset_ValueChanged;
            rangeBitOffset.ValueChanged += RangeBitOffset_ValueChanged;
        }

        /// <summary>
        /// 得到位长度
        /// </summary>
        private int GetBit(DataType dataType)
        {
            // Groups the data types by the width used as the offset cap; Bool, Byte and SByte
            // share Word's 16.
            switch (dataType)
            {
                case DataType.Bool:
                case DataType.Byte:
                case DataType.SByte:
                case DataType.Word:
                    return 16;

                case DataType.Int:
                case DataType.UInt:
                case DataType.Int32:
                case DataType.DWord:
                    return 32;

                case DataType.Int64:
                case DataType.LWord:
                case DataType.UInt64:
                    return 64;
                case DataType.Reversible:
                    return 2;
                // Any other data type throws InvalidEnumArgumentException, and that exception
                // escapes from RangeBitOffset_ValueChanged.
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        private void RangeBitOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {            
            // Every offset change hides IsVisibilty, whatever the address is.
            IsVisibilty = System.Windows.Visibility.Hidden;
            // With no word address, or with an address type other than Bit, the offset is left
            // uncapped.
            if (wordConditionAddress.Address != null)
            {
                if (wordConditionAddress.Address.AddressType == AddressType.Bit)
                {
                    var bit = GetBit(wordConditionAddress.Address.DataType);

                    // Example: a Word address gives 16, so Maximum becomes 16 and an entered 20 is
                    // set back to 16. That assignment raises ValueChanged once more. The same 16
                    // is then written again, which raises no further change.
                    rangeBitOffset.Maximum = bit;
                    if (rangeBitOffset.Value >= bit)
                    {
                        rangeBitOffset.Value = bit;
                    }
                }
            }
        }

        public Visibility IsVisibilty
        {
            get { return (Visibility) GetValue(IsVisibiltyProperty); }
            set { SetValue(IsVisibiltyProperty, value); }
        }

        public static readonly DependencyProperty IsVisibiltyProperty;

        public static readonly DependencyProperty GraphicsVisibilityConditionInfoProperty;

        /// <summary>
        /// 组态王图形显示条件
        /// </summary>
        public GraphicsVisibilityConditionInfo GraphicsVisibilityConditionInfo
        {
            get { return (GraphicsVisibilityConditionInfo) GetValue(GraphicsVisibilityConditionInfoProperty); }
            set { SetValue(GraphicsVisibilityConditionInfoProperty, value); }
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        private void UpdateStates()
        {
            // ExecuteOnLoad defers the callback until the control is loaded, so GetTemplateChild
            // can find radBitMode; if the part is missing, nothing happens.
            Caliburn.Micro.View.ExecuteOnLoad(this, (sender, args) =>
                                         {
                                             var radBitMode = GetTemplateChild("radBitMode") as RadioButton;
                                             // Only the BitMode state is entered here. When
                                             // radBitMode is unchecked, the current visual state
                                             // is left as it was.
                                             if (radBitMode != null && radBitMode.IsChecked.Value)
                                                 VisualStateManager.GoToState(this, "BitMode", false);
                                         });
        }

        #region ILocator implementation

        public Task Locate(LocatingContext locatingContext,
                           CancellationToken token,
                           Action<Error> errorCallback)
        {
            // The location map is built inside a lambda, so the three fields are read when the
            // helper calls it, not when Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext,
                                                     token,
                                                     errorCallback,
                                                     this,
                                                     () =>
                                                     new System.Collections.Generic.Dictionary
                                                         <IdentityLocationFrame,
                                                         FrameworkElement>
                                                         {
                                                            {
                                                                FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.GraphicsConditionLocationTable.BitConditionAddress   ,bitConditionAddress
                                                            },

                                                            {
                                                                FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.GraphicsConditionLocationTable.WordConditionAddress,wordConditionAddress
                                                            },
                                                            {
                                                                FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.GraphicsConditionLocationTable.WordCondition,wordCondition
                                                            }
                                                         });
        }

        #endregion
    }
}
