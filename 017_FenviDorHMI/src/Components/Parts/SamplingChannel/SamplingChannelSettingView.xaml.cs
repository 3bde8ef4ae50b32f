/*
 * Code-behind for the channel configuration view; its constructor only loads the layout defined in
 * the matching XAML and adds no behaviour.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 字段和采样：通道配置
    /// </summary>
    public partial class SamplingChannelSettingView : UserControl
    {
        #region Constructors
        /// <summary>
        ///字段和采样中数据源的通道配置 的构造函数
        /// </summary>
        public SamplingChannelSettingView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
