/*
 * Scale tab of the data block editor. It exposes limits for the X and Y scale settings of a
 * DataBlockScaleInfo model. The parent DataBlockViewModel pushes some of these limits in, and the
 * others are computed from the model each time they are read. While the view is open it listens to
 * the model and re-raises change notifications for the dependent limits. When the selected channel
 * changes, it copies that channel's maximum, minimum and data type from the channel tab into the
 * model. Reading DataLength also clamps the model's Maximum and Minimum to the range the
 * configured digits allow.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Csla.Core;
using FenviDor.Components.Converter;
using ICSharpCode.Core;
using FenviDor.View;


namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    ///   DataBlockScaleInfo 编辑视图模型
    /// </summary>
    public class DataBlockScaleViewModel : ScreenBase<DataBlockScaleInfo>
    {
        /// <summary>
        /// The Main*MaxBisection and Main*MaxLength fields are set from outside. The other fields
        /// are overwritten by their own getters on every read.
        /// </summary>
        private int xAxisMainMaxBisection;
        private int xAxisMainMaxLength;
        private int xAxisMainMinLength;
        private int xAxisSubMaxBisection;
        private int xAxisSubMaxLength;
        private int yAxisMainMaxBisection;
        private int yAxisMainMaxLength;
        private int yAxisSubMaxBisection;
        private int yAxisSubMaxLength;
        private int yAxisMainMinLength;

        /// <summary>
        /// Holds 1-based channel numbers; DataBlockViewModel rebuilds it whenever the channel count
        /// changes.
        /// </summary>
        private ObservableCollection<int> channelCollection;
        private int selectedIndex;

        /// <summary>
        ///   构造
        /// </summary>
        /// <param name="info"> DataBlockScaleInfo </param>
        public DataBlockScaleViewModel(DataBlockScaleInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockScaleView.Name}");
            Model = info;
        }


        /// <summary>
        /// Maps each model property change to the view-model limits derived from it, so the view
        /// re-reads them. A main length change refreshes the sub maximum length, a sub length
        /// change refreshes the main minimum length, and a main bisection change refreshes the sub
        /// maximum count.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DataBlockScaleInfo.XMainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisSubMaxLength);
            }
            if (e.PropertyName == DataBlockScaleInfo.XSubScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisMainMinLength);
            }

            if (e.PropertyName == DataBlockScaleInfo.YMainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxLength);
            }

            if (e.PropertyName == DataBlockScaleInfo.YSubScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisMainMinLength);
            }

            if (e.PropertyName == DataBlockScaleInfo.XMainScaleBisectionProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisSubMaxBisection);
            }

            if (e.PropertyName == DataBlockScaleInfo.YMainScaleBisectionProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);
            }


            if (e.PropertyName == DataBlockScaleInfo.XMainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => XAxisSubMaxLength);
            }

            // The Y digit counts feed DataLength, whose getter also clamps the model's range, as
            // well as the Y sub limits.
            if (e.PropertyName == DataBlockScaleInfo.YIntegerProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);                
                NotifyOfPropertyChange(() => DataLength);
            }
            if (e.PropertyName == DataBlockScaleInfo.YDecimalProperty.Name)
            {
                NotifyOfPropertyChange(() => YAxisSubMaxLength);
                NotifyOfPropertyChange(() => DataLength);
            }

            //设置通道选中显示最大值和最小值
            if(e.PropertyName==DataBlockScaleInfo.ChannelIdProperty.Name)
            {
                // Reaches the sibling channel tab through the parent conductor. If the parent is
                // not a DataBlockViewModel or has no channel tab, nothing is copied.
                var vm = Parent as DataBlockViewModel;
                if (vm != null)
                {
                    var childconductor = vm.Items.FirstOrDefault(t => t is DataBlockChannelViewModel) as
                        DataBlockChannelViewModel;
                    if (childconductor != null)
                    {
                        // Matches on ChannelNumber, so a ChannelId with no matching channel leaves
                        // the copied limits as they were.
                        var channelItemInfo = childconductor.Model.ChannelItemInfoCollection.FirstOrDefault(c => c.ChannelNumber == Model.ChannelId);
                        if (channelItemInfo != null)
                        {                            
                            // The limit constants are converted to double for the scale model; the
                            // limit types and the data type are copied as they are.
                            Model.ChannelMaxValue = Convert.ToDouble(channelItemInfo.Maximum.Constant);
                            Model.ChannelMaxValueType = channelItemInfo.Maximum.Type;
                            Model.ChannelDataType = channelItemInfo.DataType;
                            Model.ChannelMinValue = Convert.ToDouble(channelItemInfo.Minimum.Constant);
                            Model.ChannelMinValueType = channelItemInfo.Minimum.Type;
                        }                                          
                    }
                }
            }         
        }

		/// <summary>
		///  获取视图
        /// </summary>
        /// <returns> 视图 </returns>
        protected override object CreateView()
        {
            return new DataBlockScaleView();
        }


        /// <summary>
        ///   重载视图打开事件
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached only while the view is open, so the model's event does not
            // keep referencing this view model after it closes.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        ///   重载视图关闭事件
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // This must mirror the subscription in OnViewOpened; otherwise each reopen attaches
            // one more handler.
            Model.PropertyChanged -= Model_PropertyChanged;
        }


        /// <summary>
        ///   X轴主刻度最大个数(刻度尺长度/刻度尺等分数)
        /// </summary>  
        public int XAxisMainMaxBisection
        {
            get { return xAxisMainMaxBisection; }
            set
            {
                xAxisMainMaxBisection = value;
                
                NotifyOfPropertyChange(() => XAxisMainMaxBisection);
            }
        }

        /// <summary>
        ///   X轴主刻度尺最大长度
        /// </summary>
        public int XAxisMainMaxLength
        {
            get { return xAxisMainMaxLength; }
            set
            {
                xAxisMainMaxLength = value;
                NotifyOfPropertyChange(() => XAxisMainMaxLength);
            }
        }

        /// <summary>
        ///   X轴主刻度尺最小长度
        /// </summary>
        public int XAxisMainMinLength
        {
            get
            {
                // The main length must exceed the sub length: an XSubScaleLength of 5 gives a
                // minimum of 6. Any value set through the setter is replaced on the next read.
                xAxisMainMinLength = Model.XSubScaleLength + 1;
                return xAxisMainMinLength;
            }
            set
            {
                xAxisMainMinLength = value;             
            }
        }

        /// <summary>
        ///   X轴副刻度最大个数
        /// </summary>
        public int XAxisSubMaxBisection
        {
            get
            {
                // Integer division truncates after each step, so doubling first changes the
                // result. For example, a main maximum of 100 with XMainScaleBisection 3 gives
                // 200/3 = 66 and then 66/2 = 33, whereas 100/3/2 gives 16. XMainScaleBisection
                // must be nonzero.
                xAxisSubMaxBisection = (XAxisMainMaxBisection*2)/Model.XMainScaleBisection/2;
                return xAxisSubMaxBisection;
            }
            set
            {
                xAxisSubMaxBisection = value;
                NotifyOfPropertyChange(() => XAxisSubMaxBisection);
            }
        }

        /// <summary>
        ///   X轴副刻度尺最大长度
        /// </summary>
        public int XAxisSubMaxLength
        {
            get
            {
                // The sub length stays below the main length: an XMainScaleLength of 10 gives 9.
                // The setter raises no notification; Model_PropertyChanged raises one when
                // XMainScaleLength changes.
                xAxisSubMaxLength = Model.XMainScaleLength - 1;
                return xAxisSubMaxLength;
            }
            set
            {
                xAxisSubMaxLength = value;

            }
        }

        /// <summary>
        ///   Y轴主刻度最大个数(刻度尺长度/刻度尺等分数)
        /// </summary>
        public int YAxisMainMaxBisection
        {
            get { return yAxisMainMaxBisection; }
            set
            {
                yAxisMainMaxBisection = value;
                NotifyOfPropertyChange(() => YAxisMainMaxBisection);
            }
        }

        /// <summary>
        ///   Y轴主刻度尺最大长度
        /// </summary>
        public int YAxisMainMaxLength
        {
            get { return yAxisMainMaxLength; }
            set
            {
                yAxisMainMaxLength = value;
                NotifyOfPropertyChange(() => YAxisMainMaxLength);
            }
        }

        /// <summary>
        ///   Y轴副刻度最大个数
        /// </summary>
        public int YAxisSubMaxBisection
        {
            get
            {
                // Uses the same truncating arithmetic as the X axis; YMainScaleBisection must be
                // nonzero.
                yAxisSubMaxBisection = (YAxisMainMaxBisection*2)/Model.YMainScaleBisection/2;
                return yAxisSubMaxBisection;
            }
            set
            {
                yAxisSubMaxBisection = value;
                NotifyOfPropertyChange(() => YAxisSubMaxBisection);
            }
        }

        /// <summary>
        ///   Y轴副刻度尺最大长度
        /// </summary>
        public int YAxisSubMaxLength
        {
            get
            {
                // Y counterpart of XAxisSubMaxLength: a YMainScaleLength of 10 gives 9.
                yAxisSubMaxLength = Model.YMainScaleLength - 1;
                return yAxisSubMaxLength;
            }
            set
            {
                yAxisSubMaxLength = value;               
            }
        }

        /// <summary>
        ///   Y轴主刻度尺最小长度
        /// </summary>
        public int YAxisMainMinLength
        {
            get
            {
                // A YSubScaleLength of 4 gives a minimum main length of 5.
                yAxisMainMinLength = Model.YSubScaleLength + 1;
                return yAxisMainMinLength;
            }
            set
            {
                yAxisMainMinLength = value;               
            }
        }

        /// <summary>
        ///   通道号列表
        /// </summary>
        public ObservableCollection<int> ChannelCollection
        {
            get { return channelCollection; }
            set
            {
                channelCollection = value;
                NotifyOfPropertyChange(() => ChannelCollection);
            }
        }

        /// <summary>
        ///   选中索引
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // A 0-based index that DataBlockViewModel sets to ChannelId minus one.
                selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        private int _dataLength;
        /// <summary>
        /// 曲线总位数
        /// </summary>
        public int DataLength
        {
            get 
            { 
                // The total digit count is the integer digits plus the decimal digits; for
                // example, 3 + 2 gives 5.
                _dataLength = Model.YInteger + Model.YDecimal;
                // The converter turns the digit count into the largest and smallest values it
                // allows. A model range outside those bounds is pulled in, so reading this
                // property can change the model.
                int maxValue = ScaleMinMaxLimitConverter.GetMaxValueByBits(_dataLength),
                    minValue = ScaleMinMaxLimitConverter.GetMinValueByBits(_dataLength);
                if (Model.Maximum.Constant > maxValue)
                {
                    Model.Maximum.Constant = maxValue;
                }
                if (Model.Minimum.Constant < minValue)
                {
                    Model.Minimum.Constant = minValue;
                }
                return _dataLength;
            }
            set
            {
                // The getter replaces the stored value with its sum on the next read.
                _dataLength = value;
                NotifyOfPropertyChange(() => DataLength);
            }
        }

        /// <summary>
        /// 帮助
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                // A fixed help key that does not depend on the model.
                return "LineChartScale";
            }
        }
    }
}
