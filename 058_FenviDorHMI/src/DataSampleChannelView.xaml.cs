/*
 * Code-behind for the channel editor view. It loads the XAML content and answers locate requests
 * through the shared locating helper, pairing the address location frame with the channels grid.
 */
namespace FenviDor.HMI
{
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using FenviDor.Locating;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// DataSampleChannelView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSampleChannelView : ILocator
    {
        #region Ctor

        public DataSampleChannelView()
        {
            InitializeComponent();
        }

        #endregion

        #region ILocator

        /// <summary>
        /// 执行定位
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="token">用来抛出取消的令牌</param>
        /// <param name="errorCallback">出现错误时的回调函数处理程序</param>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The frame-to-element map is passed as a factory, so it is built only when the helper
            // calls it. Any new locatable control needs its own entry here.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                               {
                                   { DataSampleConfigLocationTable.Address,  channelsGrid }
                               });
        }
        #endregion
    }
}
