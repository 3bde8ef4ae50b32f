/*
 * Conductor for the data block editor. The constructor builds four tabs (general, channels, scale
 * and display) over parts of the DataBlockInfo model, and keeps the scale tab in ScaleVM so it can
 * feed values to it. The scale limits come from the block's size, the current display size and the
 * block's direction. The scale tab's channel list and copied channel range follow the channel tab.
 * Both are computed once in the constructor and then recomputed from model events, which are
 * subscribed only while the view is open.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using Caliburn.Micro;
using Csla.Core;
using Torvoto;
using Torvoto.Core;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    ///   DataBlock 编辑视图模型
    /// </summary>
    [ImmutableKey("DataBlockView")]
    public class DataBlockViewModel : ComponentConductorBase<DataBlockInfo>
    {
        /// <summary>
        /// 刻度卡
        /// </summary>
        private readonly DataBlockScaleViewModel ScaleVM;

        /// <summary>
        ///   构造
        /// </summary>
        /// <param name="item"> DataBlockInfo </param>
        public DataBlockViewModel(DataBlockInfo item)
            : base(item)
        {          
            // The order of these Add calls sets the tab indexes 0 to 3 that LocateItem returns.
            // DataBlockScaleViewModel finds the channel tab by type through its Parent.
            Items.Add(new DataBlockNormalViewModel(Model.DataBlockNormalInfo));
            Items.Add(new DataBlockChannelViewModel(Model.DataBlockChannelInfo));
            ScaleVM = new DataBlockScaleViewModel(Model.DataBlockScaleInfo);
            Items.Add(ScaleVM);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings,true));                   
            
            // These run before any event subscription exists, so the scale tab has limits and a
            // channel list even before the view opens.
            ScaleViewScaleInfo();
            ScaleViewChannelCollection();
        }




        /// <summary>
        ///   方向改变刻度尺更新
        /// </summary>
        private void DataBlockNormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a direction change is handled here; this handler does not watch size changes in
            // DisplaySettings.
            if (e.PropertyName == DataBlockNormalInfo.DirectionProperty.Name)
            {
                ScaleViewScaleInfo();
            }
        }
        /// <summary>
        ///   通道改变数量改变更新
        /// </summary>
        private void DataBlockChannelInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // ChildChanged reports a change inside the channel list; events without property
            // arguments are ignored.
            if (e.PropertyChangedArgs != null)
            {                                
                // A "Count" change means channels were added or removed, so the 1-based list and
                // ChannelId are rebuilt first.
                if (e.PropertyChangedArgs.PropertyName == "Count")
                {                     
                    ScaleViewChannelCollection();
                }
                //更新最大值最小值
                if (ScaleVM.ChannelCollection.Count > 0)
                {
                    // Any other child change, such as an edited channel limit, also re-copies the
                    // selected channel's range into the scale model. The channel is picked by its
                    // position, SelectedIndex.
                    var channelItemInfo = Model.DataBlockChannelInfo.ChannelItemInfoCollection[ScaleVM.SelectedIndex];
                    ScaleVM.Model.ChannelMaxValue = Convert.ToDouble(channelItemInfo.Maximum.Constant);
                    ScaleVM.Model.ChannelMaxValueType = channelItemInfo.Maximum.Type;
                    ScaleVM.Model.ChannelDataType = channelItemInfo.DataType;
                    ScaleVM.Model.ChannelMinValue = Convert.ToDouble(channelItemInfo.Minimum.Constant);
                    ScaleVM.Model.ChannelMinValueType = channelItemInfo.Minimum.Type;
                }
            }
        }
        /// <summary>
        ///   方向改变刻度尺显示内容
        /// </summary>
        private void ScaleViewScaleInfo()
        {
            //调整整方向刻度尺,经测试的WPF的Y轴正方向和DGS的Y轴正方相反故在此处进行调整见DataBlockScaleView.xaml
            //经测试的WPF的Y轴正方向和DGS的Y轴正方相反故在此处进行调整见DataBlockScaleView.xaml
            if (Model.DataBlockNormalInfo.Direction == DataBlockDirectionType.DownToUp || Model.DataBlockNormalInfo.Direction == DataBlockDirectionType.UpToDown)
            {
                // For vertical layouts, the bisection limits are half the block's width and
                // height, and the length limits come from the current display's X and Y through
                // AppService.
                ScaleVM.XAxisMainMaxBisection = Convert.ToInt32(Model.DisplaySettings.Position.Width/2);
                ScaleVM.YAxisMainMaxBisection = Convert.ToInt32(Model.DisplaySettings.Position.Height/2);
                ScaleVM.XAxisMainMaxLength = AppService.Invoke<int>("GetCurrentDisplayX");
                ScaleVM.YAxisMainMaxLength = AppService.Invoke<int>("GetCurrentDisplayY");
            }
            //调整布置方向刻度尺
            if (Model.DataBlockNormalInfo.Direction == DataBlockDirectionType.RightToLeft || Model.DataBlockNormalInfo.Direction == DataBlockDirectionType.LeftToRight)
            {
                // Horizontal layouts swap the axes. With a width of 200 and a height of 100,
                // YAxisMainMaxBisection becomes 100, XAxisMainMaxBisection becomes 50, and the
                // display's Y bounds the X length. Any other Direction value leaves the limits
                // unchanged.
                ScaleVM.YAxisMainMaxBisection = Convert.ToInt32(Model.DisplaySettings.Position.Width / 2);
                ScaleVM.XAxisMainMaxBisection = Convert.ToInt32(Model.DisplaySettings.Position.Height / 2);
                ScaleVM.XAxisMainMaxLength = AppService.Invoke<int>("GetCurrentDisplayY");
                ScaleVM.YAxisMainMaxLength = AppService.Invoke<int>("GetCurrentDisplayX");
            }              
        }
        /// <summary>
        ///   通道改变刻度尺显示内容   
        /// </summary>
        private void ScaleViewChannelCollection()
        {
            // A new collection is assigned rather than the old one cleared, so the setter raises a
            // ChannelCollection change.
            ScaleVM.ChannelCollection = new ObservableCollection<int>();
            for (int i = 0; i < Model.DataBlockChannelInfo.ChannelItemInfoCollection.Count; i++)
            {
                ScaleVM.ChannelCollection.Add(i + 1);
            }
            // A ChannelId past the end of the list is reset to 1. With 3 channels, ChannelId 5
            // becomes 1 and SelectedIndex becomes 0.
            Model.DataBlockScaleInfo.ChannelId = Model.DataBlockScaleInfo.ChannelId >
                                                 ScaleVM.ChannelCollection.Count
                                                     ? 1
                                                     : Model.DataBlockScaleInfo.ChannelId;
            ScaleVM.SelectedIndex = Model.DataBlockScaleInfo.ChannelId - 1;
            //更新最大值最小值
            if (ScaleVM.ChannelCollection.Count > 0)
            {
                // With no channels the copy is skipped, and the previous range stays in the scale
                // model.
                var channelItemInfo = Model.DataBlockChannelInfo.ChannelItemInfoCollection[ScaleVM.SelectedIndex];                            
                ScaleVM.Model.ChannelMaxValue = Convert.ToDouble(channelItemInfo.Maximum.Constant);
                ScaleVM.Model.ChannelMaxValueType = channelItemInfo.Maximum.Type;
                ScaleVM.Model.ChannelDataType = channelItemInfo.DataType;
                ScaleVM.Model.ChannelMinValue = Convert.ToDouble(channelItemInfo.Minimum.Constant);
                ScaleVM.Model.ChannelMinValueType = channelItemInfo.Minimum.Type;
            }
            
        }

        /// <summary>
        ///   获取标题名称
        /// </summary>
        /// <returns> 探视图名称 </returns>
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.Name}");
        }

        /// <summary>
        ///   重载视图打开事件
        /// </summary>
        protected override void OnViewOpened()
        {
            // Model changes made while the view is closed are not applied to the scale tab.
            base.OnViewOpened();
            Model.DataBlockNormalInfo.PropertyChanged+=DataBlockNormalInfo_PropertyChanged;
            Model.DataBlockChannelInfo.ChildChanged += DataBlockChannelInfo_ChildChanged;
        }
        /// <summary>
        ///   重载视图关闭事件
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // This must remove exactly the handlers OnViewOpened added; otherwise each reopen adds
            // another set.
            Model.DataBlockNormalInfo.PropertyChanged -= DataBlockNormalInfo_PropertyChanged;
            Model.DataBlockChannelInfo.ChildChanged -= DataBlockChannelInfo_ChildChanged;
        }

		/// <summary>
		///   获取视图
        /// </summary>
        /// <returns> 视图 </returns>
        protected override object CreateView()
        {
            return new ConductorBaseView(false, new Thickness(8), null, false);
        }

        /// <summary>
        ///   重载定位
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Returns tabs by index, so it depends on the constructor's Add order: 0 general, 1
            // channels, 2 scale and 3 display.
            if (locationFrame == DataBlockLocationTable.DataBlockNormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == DataBlockLocationTable.DataBlockChannelInfo)
            {
                return Items[1];
            }
            if (locationFrame == DataBlockLocationTable.DataBlockScaleInfo)
            {
                return Items[2];
            }
            if (locationFrame == DataBlockLocationTable.DisplaySettings)
            {
                return Items[3];
            }     
            // All other frames go to the base class.
            return base.LocateItem(locationFrame);
        }
    }
}
